/*
 * Draws the explosion particles in front, on the Foreground layer.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {
	private void Start () {
		particleSystem.renderer.sortingLayerName = "Foreground";
		particleSystem.renderer.sortingOrder = 1000;
	}

	private void Update () {
	}
}
