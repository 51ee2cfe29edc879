/*
 * The kind of run. Start equals None, and only Classic and Rush earn points in UpdateScore.
 */
using UnityEngine;

public enum GameType
{
	None,
	Classic,
	Rush,
	Multiplayer,
	Start = None
}
