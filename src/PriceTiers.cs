/*
 * Static table of four integer prices, read by tier index.
 */
using UnityEngine;

class PriceTiers
{
	public static int[] tier = {50, 75, 100, 200};
}
