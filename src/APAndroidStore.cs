/*
 * Lists the Android stores, and both scenes that create AndroidProtector choose GooglePlay.
 */
using UnityEngine;

public enum APAndroidStore
{
	GooglePlay,
	AmazonAppstore
}
