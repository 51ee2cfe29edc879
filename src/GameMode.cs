/*
 * Multiplayer modes. Normal, SuddenDeath and TeamEggGrab are aliases with TopScore's value.
 */
using UnityEngine;

public enum GameMode
{
	TopScore,
	EggBomber,
	LastEggStanding,
	FriendlyEggGrab,
	Normal = TopScore,
	SuddenDeath = TopScore,
	TeamEggGrab = TopScore
}
