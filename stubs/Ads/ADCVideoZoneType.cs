// Stand-in for the AdColony SDK's video zone type.
public enum ADCVideoZoneType
{
	None,
	Interstitial,
	V4VC
}
