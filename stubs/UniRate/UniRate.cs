// Stand-in for the UniRate app-rating prompt: it prints the prompt it would show.
using UnityEngine;

public class UniRate
{
	public static readonly UniRate Instance = new UniRate();

	public void PromptIfNetworkAvailable()
	{
		Debug.Log("UniRate: \"Rate this game? If you enjoy it, please take a moment to rate it.\" [Rate It Now] [Remind Me Later] [No, Thanks]");
	}
}
