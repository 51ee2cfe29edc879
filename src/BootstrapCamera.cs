using System.Collections;
using System.Security.Cryptography;
using UnityEngine;

public class BootstrapCamera : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		Handheld.ClearShaderCache ();
		StartCoroutine ("LoadMain");
	}

	// Update is called once per frame
	void Update ()
	{

	}

	/****** Loading Function ******/
	IEnumerator LoadMain ()
	{
		// Half a second passes after clearing the shader cache before MainMenu loads.
		yield return new WaitForSeconds (0.5f);
		Application.LoadLevel ("MainMenu");
	}
}
