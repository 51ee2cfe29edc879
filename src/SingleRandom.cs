/*
 * Shares one System.Random, created on first Instance access; other classes cannot construct
 * another.
 */
using System;
using UnityEngine;

internal class SingleRandom : System.Random
{
	private SingleRandom()
	{
	}

	private static SingleRandom _Instance;
	public static SingleRandom Instance
	{
		get
		{
			if(_Instance == null)
				_Instance = new SingleRandom();
			return _Instance;
		}
	}
}
