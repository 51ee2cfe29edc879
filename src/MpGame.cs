/*
 * Serializable match settings: game mode, three of five rounds to win, current round.
 */
using UnityEngine;

[System.Serializable]
public class MpGame 
{
	public GameMode gameMode;
	public int roundsToWin = 3;
	public int roundsTotal = 5;
	public int round = 1;
}
