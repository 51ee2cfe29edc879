/*
 * Serializable ad settings with defaults: three chances of 500, five videos, two minutes.
 */
using UnityEngine;

[System.Serializable]
public class AdConfig 
{
	public int ChartBoostChance = 500;
	public int AmazonChance = 500;
	public int AdColonyChance = 500;
	public int MaxVideos = 5;
	public float MinutesBeforeAd = 2f;
}
