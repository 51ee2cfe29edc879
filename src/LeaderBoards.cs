/*
 * Holds the Classic and Rush leaderboard identifiers for Social.ReportScore.
 */
using UnityEngine;

public class LeaderBoards
{
	public static string Classic = "YOUR_CLASSIC_LEADERBOARD_ID";
	public static string Rush = "YOUR_RUSH_LEADERBOARD_ID";
}
