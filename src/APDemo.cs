using UnityEngine;

public class APDemo : MonoBehaviour
{
	public GUIText bundleText;
	public GUIText storeText;
	public GUIText installerText;
	private string mainKey = "MySalt";

	void Start()
	{
		// Check for the proper bundle
		/* 
		        This must be done every time you check any security.
		        Verifying the bundle is the first check you should perform.  
		        If any security check is done before this the security is 
		        useless since they can fake out those checks via bypasses.
		*/
		string random_key = Random.Range(1, 100).ToString();
		
		/*
		        For the bundle check you must send the hashed version of your bundle name 
		        in place of "YOUR_HASH_HERE".
		       
		        Do the same for AndroidProtector.CheckInstaller
		*/
		
		string input = AndroidProtector.CheckBundle("YOUR_HASH_HERE", mainKey, random_key);
		// The plugin reply must equal the SHA-256 of "true" plus this call's salt, so a reply that
		// matched one salt fails for another.
		if (input.Equals(AndroidProtector.GetHash("true", random_key)))
			bundleText.text = "Bundle Valid";
		else
			bundleText.text = "Bundle Invalid!";
		
		// Check for the destination store
		random_key = Random.Range(1, 100).ToString();
		// The function CheckStore does not require a hash
		input = AndroidProtector.CheckStore(random_key);
		if (input.Equals(AndroidProtector.GetHash("true", random_key)))
			storeText.text = "Store Found";
		else
			storeText.text = "Store Not Found!";
		
		// Check for The correct installer
		random_key = Random.Range(1, 100).ToString();
		input = AndroidProtector.CheckInstaller(random_key);
		// This passes only when the APK was installed by the store selected on AndroidProtector.
		if (input.Equals(AndroidProtector.GetHash("true", random_key)))
			installerText.text = "Installer Valid";
		else
			installerText.text = "Installer Invalid!\nThe APK must have been downloaded from\nthe destination market for this test to work.";
	}
}
