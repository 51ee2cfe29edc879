/*
 * Connects the game's in-app purchases to the OpenIAB billing plugin and turns billing results
 * into unlocks saved through GameData. Start maps every product id for the iOS store and
 * initializes OpenIAB. When billing is reported as supported, an inventory query fills the static
 * prices table and re-grants items already owned. The static PurchaseItem and RestorePurchases
 * methods start store flows and set processingPayment, and the success or failure callbacks clear
 * it. Callbacks are only received while the component is enabled, and DontDestroyOnLoad keeps it
 * alive across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;
using OnePF;

public class PurchaseHandler : MonoBehaviour
{
	/// <summary>
	/// Each id serves as the OpenIAB SKU, as its own iOS store id through mapSku, and as a case
	/// label in the switches, so a new product needs a constant, a mapSku call, an entry in the
	/// query array and matching switch cases.
	/// </summary>
	public const string SKU_ADS = "com.braveno.evilbrowneggs.removeads";
	public const string SKU_SP = "com.braveno.evilbrowneggs.extrasp";
	public const string SKU_GOLD = "com.braveno.evilbrowneggs.goldegg";
	public const string SKU_CENTURY = "com.braveno.evilbrowneggs.centuryegg";
	public const string SKU_THEMES = "com.braveno.evilbrowneggs.themes";
	public const string SKU_HAIR = "com.braveno.evilbrowneggs.hair";
	public const string SKU_EYES = "com.braveno.evilbrowneggs.eyes";
	public const string SKU_MOUTHS = "com.braveno.evilbrowneggs.mouths";
	public const string SKU_SHELLS = "com.braveno.evilbrowneggs.shells";
	public const string SKU_ALL = "com.braveno.evilbrowneggs.allparts";

	/// <summary>
	/// True from PurchaseItem or RestorePurchases until a success, failure or consume callback sets
	/// it back to false.
	/// </summary>
	public static bool processingPayment = false;
	/// <summary>
	/// Set true only by OnRestoreSucceeded and reset to false by OnRestoreFailed.
	/// </summary>
	public static bool restored = false;

    /// <summary>
    /// Stays null until Start runs; after an inventory query it maps each SKU to the store's
    /// formatted price string, so readers must allow for null or missing keys before then.
    /// </summary>
    public static Dictionary<string, string> prices = null; // static storage of info for prices
    /// <summary>
    /// Subscribes to the plugin's static events; OnDisable removes the same handlers, so enabling
    /// again after a disable adds each handler only once.
    /// </summary>
    private void OnEnable()
    {
    	//Set up all the event handlers
        OpenIABEventManager.billingSupportedEvent += OnBillingSupported;
        OpenIABEventManager.billingNotSupportedEvent += OnBillingNotSupported;
        OpenIABEventManager.queryInventorySucceededEvent += OnQueryInventorySucceeded;
        OpenIABEventManager.queryInventoryFailedEvent += OnQueryInventoryFailed;
        OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceeded;
        OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailed;
        OpenIABEventManager.consumePurchaseSucceededEvent += OnConsumePurchaseSucceeded;
        OpenIABEventManager.consumePurchaseFailedEvent += OnConsumePurchaseFailed;
        OpenIABEventManager.transactionRestoredEvent += OnTransactionRestored;
        OpenIABEventManager.restoreSucceededEvent += OnRestoreSucceeded;
        OpenIABEventManager.restoreFailedEvent += OnRestoreFailed;
    }

    private void OnDisable()
    {
        // Remove all event handlers
        OpenIABEventManager.billingSupportedEvent -= OnBillingSupported;
        OpenIABEventManager.billingNotSupportedEvent -= OnBillingNotSupported;
        OpenIABEventManager.queryInventorySucceededEvent -= OnQueryInventorySucceeded;
        OpenIABEventManager.queryInventoryFailedEvent -= OnQueryInventoryFailed;
        OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
        OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailed;
        OpenIABEventManager.consumePurchaseSucceededEvent -= OnConsumePurchaseSucceeded;
        OpenIABEventManager.consumePurchaseFailedEvent -= OnConsumePurchaseFailed;
	    OpenIABEventManager.transactionRestoredEvent -= OnTransactionRestored;
	    OpenIABEventManager.restoreSucceededEvent -= OnRestoreSucceeded;
	    OpenIABEventManager.restoreFailedEvent -= OnRestoreFailed;
    }
    
    /// <summary>
    /// Keeping the object across scene loads lets billing callbacks that arrive after a scene
    /// change still find their handlers.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

	void Start () {
		// Created before OpenIAB.init so the dictionary already exists when the inventory callback
		// writes prices into it.
		prices = new Dictionary<string, string>();

		// Initialising OpenIAB
		const string storePublicKeyGoogle = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

		OpenIAB.mapSku(SKU_ADS, OpenIAB_iOS.STORE, SKU_ADS);
		OpenIAB.mapSku(SKU_SP, OpenIAB_iOS.STORE, SKU_SP);
		OpenIAB.mapSku(SKU_GOLD, OpenIAB_iOS.STORE, SKU_GOLD);
		OpenIAB.mapSku(SKU_CENTURY, OpenIAB_iOS.STORE, SKU_CENTURY);
		OpenIAB.mapSku(SKU_THEMES, OpenIAB_iOS.STORE, SKU_THEMES);
		OpenIAB.mapSku(SKU_HAIR, OpenIAB_iOS.STORE, SKU_HAIR);
		OpenIAB.mapSku(SKU_EYES, OpenIAB_iOS.STORE, SKU_EYES);
		OpenIAB.mapSku(SKU_MOUTHS, OpenIAB_iOS.STORE, SKU_MOUTHS);
		OpenIAB.mapSku(SKU_SHELLS, OpenIAB_iOS.STORE, SKU_SHELLS);
		OpenIAB.mapSku(SKU_ALL, OpenIAB_iOS.STORE, SKU_ALL);

		// Only the Google Play store is given a public key in storeKeys.
		var options = new Options
		{
			verifyMode = OptionsVerifyMode.VERIFY_ONLY_KNOWN,
			storeKeys = new Dictionary<string, string>
			{
				{OpenIAB_Android.STORE_GOOGLE, storePublicKeyGoogle},
			}
		};

		OpenIAB.init(options);
	}

	void Update () {

	}

	// Static method to trigger purchase flow
	public static void PurchaseItem(string sku){
		// processingPayment stays true until OnPurchaseSucceeded or OnPurchaseFailed runs.
		OpenIAB.purchaseProduct(sku);				
		processingPayment = true;
	}

	public static void RestorePurchases(){
		// Each restored product is reported through OnTransactionRestored, and OnRestoreSucceeded
		// or OnRestoreFailed clears processingPayment.
		OpenIAB.restoreTransactions();
		processingPayment = true;
	}

	private void OnBillingSupported()
	{
		Debug.Log("Billing is supported");
		// The array must list every SKU that OnQueryInventorySucceeded reads.
		OpenIAB.queryInventory(new string[] { SKU_ADS, SKU_SP, SKU_GOLD, SKU_CENTURY, SKU_THEMES, SKU_HAIR, SKU_MOUTHS, SKU_EYES, SKU_SHELLS, SKU_ALL});
	}

	private void OnBillingNotSupported(string error)
	{
		Debug.Log("Billing not supported: " + error);
	}

	/// <summary>
	/// For every SKU it records the price and, if the inventory holds a purchase, grants the item
	/// again; the unlock methods only set flags and counts, so repeating them on each query is
	/// harmless.
	/// </summary>
	private void OnQueryInventorySucceeded(Inventory inventory)
	{
		Debug.Log("Query inventory succeeded: " + inventory);
		prices[SKU_ADS] = inventory.GetSkuDetails(SKU_ADS).Price;
		if (inventory.GetPurchase(SKU_ADS) != null)
			UnlockAds();
		prices[SKU_SP] = inventory.GetSkuDetails(SKU_SP).Price;
		if (inventory.GetPurchase(SKU_SP) != null)
			OpenIAB.consumeProduct(inventory.GetPurchase(SKU_SP));
		prices[SKU_GOLD] = inventory.GetSkuDetails(SKU_GOLD).Price;
		if (inventory.GetPurchase(SKU_GOLD) != null)
			UnlockGoldShell();
		prices[SKU_CENTURY] = inventory.GetSkuDetails(SKU_CENTURY).Price;
		if (inventory.GetPurchase(SKU_CENTURY) != null)
			UnlockBlackShell();
		prices[SKU_THEMES] = inventory.GetSkuDetails(SKU_THEMES).Price;
		if (inventory.GetPurchase(SKU_THEMES) != null)
			UnlockThemes();
		prices[SKU_HAIR] = inventory.GetSkuDetails(SKU_HAIR).Price;
		if (inventory.GetPurchase(SKU_HAIR) != null)
			UnlockHair();
		prices[SKU_MOUTHS] = inventory.GetSkuDetails(SKU_MOUTHS).Price;
		if (inventory.GetPurchase(SKU_MOUTHS) != null)
			UnlockMouths();
		prices[SKU_EYES] = inventory.GetSkuDetails(SKU_EYES).Price;
		if (inventory.GetPurchase(SKU_EYES) != null)
			UnlockEyes();
		prices[SKU_SHELLS] = inventory.GetSkuDetails(SKU_SHELLS).Price;
		if (inventory.GetPurchase(SKU_SHELLS) != null)
			UnlockShells();
		prices[SKU_ALL] = inventory.GetSkuDetails(SKU_ALL).Price;
		if (inventory.GetPurchase(SKU_ALL) != null)
			UnlockAll();
	}

	private void OnQueryInventoryFailed(string error)
	{
		Debug.Log("Query inventory failed: " + error);
	}

	///<summary>Purchase was successful, grant the purchased item</summary>
	private void OnPurchaseSucceeded(Purchase purchase)
	{
		Debug.Log("Purchase Succeeded");
		processingPayment = false;

		switch (purchase.Sku)
		{
			case SKU_ADS:
				UnlockAds();
				break;
			case SKU_SP:
				// Points are added and saved before the consume call, then the consume makes the
				// pack purchasable again.
				GameData.Instance.spendingPoints += 2000;
				GameData.Instance.SaveData();
				OpenIAB.consumeProduct(purchase);
				break;
			case SKU_GOLD:
				UnlockGoldShell();
				break;
			case SKU_CENTURY:
				UnlockBlackShell();
				break;
			case SKU_THEMES:
				UnlockThemes();
				break;
			case SKU_HAIR:
				UnlockHair();
				break;
			case SKU_MOUTHS:
				UnlockMouths();
				break;
			case SKU_EYES:
				UnlockEyes();
				break;
			case SKU_SHELLS:
				UnlockShells();
				break;
			case SKU_ALL:
				UnlockAll();
				break;
			default:
				// An unrecognized SKU is only logged; nothing is granted.
				Debug.LogWarning("Unknown SKU: " + purchase.Sku);
				break;
		}
	}

	private void OnPurchaseFailed(int errorCode, string error)
	{
		Debug.Log("Purchase failed: " + error);
		processingPayment = false;
	}

	/// <summary>
	/// Called when consume finished successfully
	/// </summary>
	/// <param name="purchase">Consumed purchase</param>
	private void OnConsumePurchaseSucceeded(Purchase purchase)
	{
		Debug.Log("Consume purchase succeded: " + purchase.ToString());
		processingPayment = false;
	}

	/// <summary>
	/// Called when consume finished with error
	/// </summary>
	/// <param name="error">Error message</param>
	private void OnConsumePurchaseFailed(string error)
	{
		Debug.Log("Consume purchase failed: " + error);
		processingPayment = false;
	}
	
	private void OnTransactionRestored(string sku){
		// Handles restored non-consumable products; SKU_SP has no case, so a restored points pack
		// reaches the default warning and grants nothing.
		switch (sku)
		{
			case SKU_ADS:
				UnlockAds();
				break;
			case SKU_GOLD:
				UnlockGoldShell();
				break;
			case SKU_CENTURY:
				UnlockBlackShell();
				break;
			case SKU_THEMES:
				UnlockThemes();
				break;
			case SKU_HAIR:
				UnlockHair();
				break;
			case SKU_MOUTHS:
				UnlockMouths();
				break;
			case SKU_EYES:
				UnlockEyes();
				break;
			case SKU_SHELLS:
				UnlockShells();
				break;
			case SKU_ALL:
				UnlockAll();
				break;
			default:
				Debug.LogWarning("Unknown SKU: " + sku);
				break;
		}
	}
	
	private void OnRestoreSucceeded(){
		Debug.Log("Transactions restored successfully");
		processingPayment = false;
		// Tells other code a restore completed; it stays true unless a later restore fails.
		restored = true;
	}
	
	private void OnRestoreFailed(string error){
		Debug.Log ("Transaction restore failed: " + error);
		processingPayment = false;
		restored = false;
	}
	
	private void UnlockAds(){
		// Removing ads is stored as adsOn being false.
		GameData.Instance.adsOn = false;
		GameData.Instance.SaveData ();
	}

	private void UnlockGoldShell(){
		GameData.Instance.goldShell = true;
		GameData.Instance.SaveData ();
	}

	private void UnlockBlackShell(){
		GameData.Instance.blackShell = true;
		GameData.Instance.SaveData ();
	}

	private void UnlockThemes(){
		GameData.Instance.themes = true;
		GameData.Instance.SaveData ();
	}

	private void UnlockHair(){
		// The loop starts at index 1, leaving index 0 as it is; with maxHair 5, indices 1 to 4
		// become true and hairUnlocked is set to 4, matching that count.
		for (int i = 1; i < GameData.Instance.maxHair; i++)
			GameData.Instance.unlockedHair[i] = true;
		GameData.Instance.hairUnlocked = GameData.Instance.maxHair - 1;
		GameData.Instance.SaveData ();
		// The achievement update runs after the save, once the new unlock count is stored.
		SocialHandler.UpdateHairAchievement ();
	}

	private void UnlockEyes(){
		// Same pattern as UnlockHair: indices 1 to maxEyes minus one are set, and the count equals
		// that number.
		for (int i = 1; i < GameData.Instance.maxEyes; i++)
			GameData.Instance.unlockedEyes[i] = true;
		GameData.Instance.eyesUnlocked = GameData.Instance.maxEyes - 1;
		GameData.Instance.SaveData ();
		SocialHandler.UpdateEyesAchievement ();
	}

	private void UnlockMouths(){
		for (int i = 1; i < GameData.Instance.maxMouths; i++)
			GameData.Instance.unlockedMouth[i] = true;
		GameData.Instance.mouthUnlocked = GameData.Instance.maxMouths - 1;
		GameData.Instance.SaveData ();
		SocialHandler.UpdateMouthAchievement ();
	}

	private void UnlockShells(){
		for (int i = 1; i < GameData.Instance.maxShells; i++)
			GameData.Instance.unlockedShell[i] = true;
		GameData.Instance.shellsUnlocked = GameData.Instance.maxShells - 1;
		GameData.Instance.SaveData ();
		SocialHandler.UpdateShellAchievement ();
	}

	/// <summary>
	/// Calls the four part unlocks in turn, so data is saved four times; themes and the gold and
	/// black shells are not included.
	/// </summary>
	private void UnlockAll(){
		UnlockHair ();
		UnlockEyes ();
		UnlockMouths ();
		UnlockShells ();
	}
}
