/*
 * Holds the achievement identifiers that SocialHandler passes to Social.ReportProgress, each kept
 * as a public static string and read by name when a report is made.
 */
using UnityEngine;

public class Achievements
{
	/// <summary>
	/// SoftBoiled through CantTouchThis are unlocked at sign-in as the classic top score reaches
	/// 25, 50, 75, 100, 125, 150, 175 and 200 in turn, so a top score of 130 unlocks the first
	/// five.
	/// </summary>
	public static string SoftBoiled = "YOUR_SOFT_BOILED_ACHIEVEMENT_ID";
	public static string HardBoiled = "YOUR_HARD_BOILED_ACHIEVEMENT_ID";
	public static string Overcooked = "YOUR_OVERCOOKED_ACHIEVEMENT_ID";
	public static string FossilizedEgg = "YOUR_FOSSILIZED_EGG_ACHIEVEMENT_ID";
	public static string SilverEgg = "YOUR_SILVER_EGG_ACHIEVEMENT_ID";
	public static string GoldEgg = "YOUR_GOLD_EGG_ACHIEVEMENT_ID";
	public static string PlatinumEgg = "YOUR_PLATINUM_EGG_ACHIEVEMENT_ID";
	public static string CantTouchThis = "YOUR_CANT_TOUCH_THIS_ACHIEVEMENT_ID";
	/// <summary>
	/// Easter, Hairy, EyesOnYou and MouthingOff each need one category's unlock count to reach one
	/// less than its GameData maximum. Eggcellent needs the sum of all four to reach the summed
	/// targets.
	/// </summary>
	public static string Easter = "YOUR_EASTER_ACHIEVEMENT_ID";
	public static string Hairy = "YOUR_HAIRY_ACHIEVEMENT_ID";
	public static string EyesOnYou = "YOUR_EYES_ON_YOU_ACHIEVEMENT_ID";
	public static string MouthingOff = "YOUR_MOUTHING_OFF_ACHIEVEMENT_ID";
	public static string Eggcellent = "YOUR_EGGCELLENT_ACHIEVEMENT_ID";
	public static string EggPoacher = "YOUR_EGG_POACHER_ACHIEVEMENT_ID";
	public static string SuperEggPoacher = "YOUR_SUPER_EGG_POACHER_ACHIEVEMENT_ID";
	public static string RottenEgg = "YOUR_ROTTEN_EGG_ACHIEVEMENT_ID";
	public static string EvilGoodEgg = "YOUR_EVIL_GOOD_EGG_ACHIEVEMENT_ID";
	public static string SiblingRivalry = "YOUR_SIBLING_RIVALRY_ACHIEVEMENT_ID";
	public static string ScramblingEgg = "YOUR_SCRAMBLING_EGG_ACHIEVEMENT_ID";
	public static string DoubleTap = "YOUR_DOUBLE_TAP_ACHIEVEMENT_ID";
	public static string Pacifist = "YOUR_PACIFIST_ACHIEVEMENT_ID";
	public static string Cook = "YOUR_COOK_ACHIEVEMENT_ID";
	public static string Chef = "YOUR_CHEF_ACHIEVEMENT_ID";
	public static string MasterChef = "YOUR_MASTER_CHEF_ACHIEVEMENT_ID";
	public static string Addicted = "YOUR_ADDICTED_ACHIEVEMENT_ID";
	public static string Flappy = "YOUR_FLAPPY_ACHIEVEMENT_ID";
}
