/*
 * Runs one persistent ad controller that first checks the bundle, store and installer through
 * AndroidProtector, then sets up AppLovin, Chartboost, AdColony and Amazon ads. If any check
 * fails, it turns ads off and hides in-app purchases. The static ShowInterstitial and ShowVideo
 * pick a network with a roll out of 1000 against GameData's adConfig chances, and each Show method
 * falls back to another network that is ready. GameData.Instance.adDone is the shared completion
 * flag: show methods clear it, and network callbacks or the no-ad branches set it back to true.
 */
using System;
using System.Collections;
using ChartboostSDK;
using UnityEngine;

public class AdHandler : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; ShowInterstitial uses it to start the timer coroutine, so it must not run
	/// before Awake.
	/// </summary>
	private static AdHandler instance;

	private static string zone;

	private static System.Random random = new System.Random();

	//AppLovin
	private static bool hasVideo = false;

	//Ad timer
	private static bool noShow = false;

	//Applovin
	private static bool isVideo = false;

	private void Awake ()
	{
		// The same name is passed as the key to CheckBundle and to AppLovin.SetUnityAdListener, so
		// renaming the object changes both.
		gameObject.name = "AdHandler";
		DontDestroyOnLoad (gameObject);

		/* Initialize Ads */
		zone = "YOUR_ADCOLONY_ZONE_ID";

		instance = this;
	}

	private void Start ()
	{

		Boolean securityFlag = false;
		String randomKey = UnityEngine.Random.Range (1, 100).ToString ();
		// Each check compares the plugin's reply with GetHash("true", key) for a fresh key from 1
		// to 99, so one fixed reply does not match every run.
		String returnKey = AndroidProtector.CheckBundle ("f64a5b5d74572f0c6add311e787659b9110466eaab76d9fbde999f237d3d1f97", gameObject.name, randomKey);
		if (!returnKey.Equals (AndroidProtector.GetHash ("true", randomKey))) {
			// Bad Bundle
			securityFlag = true;
			GameData.Instance.hideIAP = true;
		}
		
		/* Check for correct store */
		randomKey = UnityEngine.Random.Range (1, 100).ToString ();
		returnKey = AndroidProtector.CheckStore (randomKey);
		if (!returnKey.Equals (AndroidProtector.GetHash ("true", randomKey))) {
			securityFlag = true;
			GameData.Instance.hideIAP = true;
		}
		
		/* Check for correct installer */
		randomKey = UnityEngine.Random.Range (1, 100).ToString ();
		returnKey = AndroidProtector.CheckInstaller (randomKey);
		if (!returnKey.Equals (AndroidProtector.GetHash ("true", randomKey))) {
			// Bad Installer
			securityFlag = true;
			GameData.Instance.hideIAP = true;
		}
		
		/* Fail */
		if (securityFlag) {
			GameData.Instance.adsOn = false;
			return;
		}

		AppLovin.InitializeSdk ();
		AppLovin.PreloadInterstitial ();
		AppLovin.LoadRewardedInterstitial ();
		AppLovin.SetUnityAdListener (gameObject.name);

		Chartboost.cacheInterstitial (CBLocation.locationFromName ("MainMenu"));
		Chartboost.cacheInterstitial (CBLocation.locationFromName ("SingleGame"));
		Chartboost.cacheInterstitial (CBLocation.locationFromName ("MultiplayerGame"));

		AdColony.OnVideoFinished = OnVideoFinished;
		AdColony.OnV4VCResult = OnV4VCResult;

		ConfigureAdColony ();
		AmazonAds.current.Init ();
		// GetHostEntry is a blocking DNS lookup, so this waits on the main thread during Start.
		if (InternetConnected ()) {
			AdRotator.current.LoadInterstitial ();
		}
		AdRotator.AmazonAdFailed = AmazonFailed;
		AdRotator.AmazonAdDismissed = AmazonDismissed;
	}

	private void Update ()
	{
		if (Input.GetKeyUp (KeyCode.Escape) && Application.loadedLevelName.Equals ("MainMenu")) {
			Application.Quit ();
		}
	}

	/// <summary>
	/// Adding handlers here and removing them in OnDisable keeps them from being added twice when
	/// the object is re-enabled.
	/// </summary>
	private void OnEnable ()
	{
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitialEvent;
		Chartboost.didDismissInterstitial += didDismissInterstitialEvent;
	}

	private void OnDisable ()
	{
		Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitialEvent;
		Chartboost.didDismissInterstitial -= didDismissInterstitialEvent;
	}

	public static void ConfigureAdColony ()
	{
		AdColony.Configure ("version:1.0,store:google", "YOUR_ADCOLONY_APP_ID", new string[] { zone });
	}

	public static void ShowInterstitial (string location)
	{
		// While the timer runs, this returns without touching adDone, so a caller waiting on it
		// sees the previous value.
		if (noShow) {
			return;
		}
		if (!GameData.Instance.adsOn) {
			GameData.Instance.adDone = true;
			return;
		}
		// rand is 0 to 999; for example, a ChartBoostChance of 300 tries Chartboost first about
		// 30% of the time, 0 never and 1000 always.
		int rand = random.Next (0, 1000);
		if (rand < GameData.Instance.adConfig.ChartBoostChance) {
			ShowChartBoost (CBLocation.locationFromName (location));
		} else {
			ShowAppLovin (CBLocation.locationFromName (location));
		}
		// The timer starts even when no network had an ad ready.
		instance.StartCoroutine ("StartAdTimer");
	}

	public void AmazonFailed ()
	{
		GameData.Instance.adDone = true;
	}

	public void AmazonDismissed ()
	{
		GameData.Instance.adDone = true;
	}

	public static void ShowChartBoost (CBLocation location)
	{
		// Tries Chartboost, then AppLovin, then Amazon through AdRotator. Each other path
		// re-caches Chartboost, and the last branch sets adDone at once because no callback will
		// follow.
		GameData.Instance.adDone = false;
		if (Chartboost.hasInterstitial (location)) {
			Chartboost.showInterstitial (location);
		} else if (AppLovin.HasPreloadedInterstitial ()) {
			Chartboost.cacheInterstitial (location);
			// isVideo tells the HIDDENINTER event to preload an interstitial rather than a
			// rewarded video.
			isVideo = false;
			AppLovin.ShowInterstitial ();
		} else if (AmazonAds.current.IsInterstitialReady ()) {
			Chartboost.cacheInterstitial (location);
			AppLovin.PreloadInterstitial ();
			AdRotator.current.ShowInterstitial ();
		} else {
			Chartboost.cacheInterstitial (location);
			AppLovin.PreloadInterstitial ();
			GameData.Instance.adDone = true;
		}
	}

	public static void ShowAppLovin (CBLocation location)
	{
		GameData.Instance.adDone = false;
		if (AppLovin.HasPreloadedInterstitial ()) {
			isVideo = false;
			AppLovin.ShowInterstitial ();
		} else if (Chartboost.hasInterstitial (location)) {
			AppLovin.PreloadInterstitial ();
			Chartboost.showInterstitial (location);
		} else if (AmazonAds.current.IsInterstitialReady ()) {
			Chartboost.cacheInterstitial (location);
			AppLovin.PreloadInterstitial ();
			AdRotator.current.ShowInterstitial ();
		} else {
			Chartboost.cacheInterstitial (location);
			AppLovin.PreloadInterstitial ();
			GameData.Instance.adDone = true;
		}
	}

	public static void ShowVideo ()
	{
		int rand = random.Next (0, 1000);
		if (rand < GameData.Instance.adConfig.AdColonyChance) {
			ShowAdColonyVid ();
		} else {
			ShowAppLovinVid ();
		}
	}

	public static void ShowAdColonyVid ()
	{
		GameData.Instance.adDone = false;
		GameData.Instance.adError = false;
		// AdColony pauses audio here; OnVideoFinished resumes it. hasVideo is used up once the
		// AppLovin rewarded video is shown.
		if (AdColony.IsV4VCAvailable (zone)) {
			AudioListener.pause = true;
			AdColony.ShowV4VC (false, zone);
		} else if (hasVideo) {
			isVideo = true;
			AppLovin.ShowRewardedInterstitial ();
			hasVideo = false;
		} else {
			// adError together with adDone tells the caller that nothing played.
			GameData.Instance.adError = true;
			GameData.Instance.adDone = true;
		}
	}

	public static void ShowAppLovinVid ()
	{
		GameData.Instance.adError = false;
		GameData.Instance.adDone = false;
		if (hasVideo) {
			isVideo = true;
			AppLovin.ShowRewardedInterstitial ();
			hasVideo = false;
		} else if (AdColony.IsV4VCAvailable (zone)) {
			AppLovin.LoadRewardedInterstitial ();
			AudioListener.pause = true;
			AdColony.ShowV4VC (false, zone);
		} else {
			GameData.Instance.adError = true;
			GameData.Instance.adDone = true;
		}
	}

	//Check for internet connection
	public static bool InternetConnected ()
	{
		// Any exception from the lookup counts as no connection.
		try {
			System.Net.Dns.GetHostEntry ("www.google.com");
			return true;
		} catch {
			return false;
		}
	}

	private void onAppLovinEventReceived (string ev)
	{
		// AppLovin reports events as strings. For example, "REWARDAPPROVEDINFO|25.0" adds 25
		// points, parsed with the invariant culture and capped at 9999.
		if (ev.Contains ("LOADEDREWARDED")) {
			hasVideo = true;
		}
		if (ev.Contains ("REWARDAPPROVEDINFO")) {
			string[] amountArray = ev.Split ('|');
			double amount = double.Parse (amountArray [1], System.Globalization.CultureInfo.InvariantCulture);
			GameData.Instance.spendingPoints += (int)amount;
			if (GameData.Instance.spendingPoints > 9999) {
				GameData.Instance.spendingPoints = 9999;
			}
			GameData.Instance.SaveData ();
			GameData.Instance.adReward = (int)amount;
			GameData.Instance.videoPlays++;
		}
		if (string.Equals (ev, "DISPLAYEDINTER") || string.Equals (ev, "VIDEOBEGAN")) {
			if (string.Equals (ev, "VIDEOBEGAN")) {
				AudioListener.pause = true;
			}
			GameData.Instance.adDone = false;
		}
		// VIDEOSTOPPED only resumes audio; HIDDENINTER reloads an interstitial or a rewarded video
		// depending on isVideo.
		if (string.Equals (ev, "HIDDENINTER") || string.Equals (ev, "VIDEOSTOPPED")) {
			if (string.Equals (ev, "VIDEOSTOPPED")) {
				AudioListener.pause = false;
			} else if (!isVideo) {
				AppLovin.PreloadInterstitial ();
			} else {
				AppLovin.LoadRewardedInterstitial ();
			}
			GameData.Instance.adDone = true;
		}
	}

	private void didFailToLoadInterstitialEvent (CBLocation location, CBImpressionError error)
	{
		GameData.Instance.adDone = true;
	}


	private void didDismissInterstitialEvent (CBLocation location)
	{
		GameData.Instance.adDone = true;
		// Caches the next Chartboost ad for the same location once this one closes.
		Chartboost.cacheInterstitial (location);
	}

	private void OnVideoFinished (bool shown)
	{
		Debug.Log ("On Video Finished");
		AudioListener.pause = false;
		GameData.Instance.adDone = true;
	}

	private void OnV4VCResult (bool success, string name, int amount)
	{
		if (success) {
			Debug.Log ("V4VC SUCCESS: name = " + name + ", amount = " + amount);
			// Same 9999 cap and save as the AppLovin reward path.
			GameData.Instance.spendingPoints += amount;
			if (GameData.Instance.spendingPoints > 9999) {
				GameData.Instance.spendingPoints = 9999;
			}
			GameData.Instance.SaveData ();
			GameData.Instance.adReward = amount;
			GameData.Instance.videoPlays++;
		} else {
			Debug.LogWarning ("V4VC FAILED!");
		}
	}

	private IEnumerator StartAdTimer ()
	{
		noShow = true;
		// For example, a MinutesBeforeAd of 2 blocks interstitials for 120 seconds.
		float waitTime = GameData.Instance.adConfig.MinutesBeforeAd * 60.0f;
		yield return new WaitForSeconds (waitTime);
		noShow = false;
	}
}
