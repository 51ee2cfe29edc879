using UnityEngine;
using System.Security.Cryptography;
using System.Text;

public class AndroidProtector : MonoBehaviour
{
 	/// <summary>
 	/// Set in Start. Every static method dereferences it, so a call before this object's Start
 	/// throws a NullReferenceException.
 	/// </summary>
 	private static AndroidProtector instance = null;
	private AndroidJavaClass androidClass;
	
	/* MAKE SURE THE STORE MATCHES YOURS */
	public APAndroidStore store;
	
	// Called on object creation - not when scene loads
	void Awake()
	{
		// Kept across scene loads so the static helpers keep a live instance and plugin class.
		DontDestroyOnLoad(this.gameObject);
	}
	
	void Start()
	{
		// So we can access from static areas
		instance = this;

		// Initialize the connection to the plugin class
		AndroidJNI.AttachCurrentThread();
		androidClass = new AndroidJavaClass("com.imperialpenguin.androidprotector.AndroidProtect");
	}
	
	// HASH THE BUNDLE
	public static string CheckBundle(string bundle, string mainKey, string returnKey)
	{
		object[] parameters = new string[] { bundle, mainKey, returnKey };
		string res = instance.androidClass.CallStatic<string>("checkBundle", parameters);
		return res;
	}
	
	// Test for the correct installer
	public static string CheckInstaller(string returnKey)
	{
		// The package name follows the store chosen in the inspector, and any store other than
		// AmazonAppstore keeps the default.
		string destStore = "com.android.vending"; // Default store
		
		// Checking if we are set to the Amazon Store
		if (instance.store == APAndroidStore.AmazonAppstore)
			destStore = "com.amazon.venezia"; // Change Destination to Amazon App Store
		
		// Call the function within our plugin
		object[] parameters = new string[] { destStore, returnKey };
		string res = instance.androidClass.CallStatic<string>("checkInstaller", parameters);
		return res;
	}
	
	public static string CheckStore(string returnKey)
	{
		string destStore = "com.android.vending"; // Default store
		
		// Checking if we are set to the Amazon Store
		if (instance.store == APAndroidStore.AmazonAppstore)
			destStore = "com.amazon.venezia"; // Change Destination to Amazon App Store
		
		// Call the function within our plugin
		object[] parameters = new string[] { destStore, returnKey };
		string res = instance.androidClass.CallStatic<string>("checkStore", parameters);
		return res;
	}
	
	/****** SHA-256 Hashing Code ******/
	
    public static string GetHash(string input, string salt)
    {
		// The salt goes after the input, so GetHash("true", "42") hashes "true42".
		string together = input + salt;
        byte[] bytes = Encoding.UTF8.GetBytes(together);
        SHA256Managed sHA256ManagedString = new SHA256Managed();
        byte[] hash = sHA256ManagedString.ComputeHash(bytes);
        string result = string.Empty;
        foreach (byte x in hash)
        {
            // Two lowercase hex digits per byte give a 64-character string, and it must match the
            // plugin's formatting exactly for Equals to succeed.
            result += string.Format("{0:x2}", x);
        }
        return result;
    }
}
