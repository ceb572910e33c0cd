/*
 * Drives Google Play in-app purchases through the Prime31 GoogleIAB plugin. The static Purchase_*
 * methods start a purchase by product id. While the component is enabled, it relays the plugin
 * manager's events to its handlers. Each purchase that awaits verification, and each owned
 * purchase returned by an inventory query, goes to ServerCallHandler for server verification. On
 * success, updateDataOnInAppSuccess grants gems or unlocks a character through PreferenceManager
 * and logs an analytics event. The one-shot InAppSuccess and InAppFailed events tell the caller
 * how the purchase ended. When billing is reported as supported, the full product list is queried
 * so that owned items are restored.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Prime31;

public class InAppHandler : MonoBehaviour
{
	public const string InAppID_Gems = "sbr.gems1";
	public const string InAppID_Char = "sbr.epic1";
	public const string InAppID_Char1 = "sbr.epic2";
	public const string InAppID_Char2 = "sbr.epic3";
	public const string InAppID_Char3 = "sbr.epic4";
	public const string InAppID_Char4 = "sbr.epic5";
	public const int Gems = 1000;

	/// <summary>
	/// This flag is static, so GoogleIAB.init runs once per process, even if several handlers or
	/// later scenes call initialize.
	/// </summary>
	static bool initialized = false;

	/// <summary>
	/// These start as empty delegates, so invoking them never throws when nothing is subscribed.
	/// After each invocation they are reassigned, which drops every subscriber.
	/// </summary>
	public static event System.Action InAppSuccess = delegate{};
	public static event System.Action InAppFailed = delegate { };

	void Start()
	{
		// Keeping the object across scene loads keeps the OnEnable subscriptions alive, so
		// verification callbacks still arrive after a scene change.
		DontDestroyOnLoad (this);
		initialize();
	}

	// Update is called once per frame
	void Update () {
	
	}

	public static void initialize()
	{
		if (!initialized) {
			
			// Enter you public key here.
			var key = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
			
			// set up the managed store and call init
			GoogleIAB.init( key );
			Debug.Log ("after init");
			initialized = true;
		}
		else
		{
			Debug.Log ("InAppHandler: InApp Already initialized.");
		}
	}

	#region RegisterEvents
	/// <summary>
	/// Unity calls OnEnable before Start, so the handlers are attached before init can raise
	/// billingSupportedEvent.
	/// </summary>
	void OnEnable()
	{
		// Listen to all impornant events so you can hide your loading indicator and keep your game informed!
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}
	
	
	void OnDisable()
	{
		// Remove all the event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}
	
	
	void billingSupportedEvent()
	{
		Debug.Log( "InAppHandler: billingSupportedEvent" );
		
		// Re-querying inventory as soon as billing works sends every owned purchase back through
		// server verification.
		RestorePurchases ();
	}
	
	
	void billingNotSupportedEvent( string error )
	{
		Debug.Log( "InAppHandler: billingNotSupportedEvent: " + error );
	}


	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "InAppHandler: purchaseSucceededEvent: " + purchase );
	}
	
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.Log( string.Format( "InAppHandler: queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count ) );
		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );
	
		// Need to verify receipt of all the purchases
		for (int i = 0; i < purchases.Count; i++) 
		{
			GooglePurchase g = purchases[i];
			// Each owned purchase is verified on its own, so each one that passes calls
			// updateDataOnInAppSuccess.
			verifyReceiptForAndroid(g.originalJson, g.signature);
		}
	}
	
	
	void queryInventoryFailedEvent( string error )
	{
		Debug.Log( "InAppHandler: queryInventoryFailedEvent: " + error );
	}
	
	
	public void verifyReceiptForAndroid( string purchaseData, string signature )
	{
		Debug.Log( "InAppHandler: verifyReceiptForAndroid. purchaseData: " + purchaseData + ", signature: " + signature );

		// The callback gets a status code, a message and the product id (sku). The IAP screen is
		// closed in both branches, so the UI is released whether or not verification passes.
		ServerCallHandler.VerifyInappPurchase(this, purchaseData, signature, (code, msg, sku) => {
			Debug.Log("RA: " + sku);
			if(code == ServerConstants.ResponceStatusCodes.Success){
				ServerCallHandler.PrintMessageInLog("Verification Success: " + msg);
				Debug.Log("InAppHandler: Purchase successful with Product_id: " + sku);
				updateDataOnInAppSuccess(sku, purchaseData, signature);
				MenuManager.Instance.DestroyIAPScreen();
			}else{
				ServerCallHandler.PrintMessageInLog("InAppHandler: Verification Failed: " + msg);
				Debug.Log("InAppHandler: Verification Failed: " + sku);
				MenuManager.Instance.DestroyIAPScreen();
			}
		});
	}

	/// <summary>
	/// Called with the verified sku as purchase, the raw purchase JSON as receipt, and the
	/// signature. The sku is compared with each product id in turn, and at most one branch matches.
	/// </summary>
	void updateDataOnInAppSuccess(string purchase , string receipt, string signature)
	{
		if(purchase.Equals(InAppID_Gems))
		{
			Debug.Log("InAppHandler: purchase : sbr.gems1");
			// Gems are consumed so the same product can be bought again. Character products are
			// not consumed and stay owned, so later inventory queries return them.
			GoogleIAB.consumeProduct(InAppID_Gems);
			// Adds 1000 to the stored total, so a player with 250 gems ends with 1250.
			PreferenceManager.setGems (PreferenceManager.getGems ()+Gems);
			GAManager.Instance.LogBusinessEvent (99,"Gems", InAppID_Gems, receipt, signature);
		}
		
		if(purchase.Equals(InAppID_Char))
		{
			Debug.Log("InAppHandler: purchase : sbr.epic1");
			PreferenceManager.UnlockCharacter (11);
			GAManager.Instance.LogBusinessEvent (99,"Ninja", InAppID_Char, receipt, signature);
		}

		if(purchase.Equals(InAppID_Char1))
		{
			Debug.Log("InAppHandler: purchase : sbr.epic2");
			PreferenceManager.UnlockCharacter (10);
			GAManager.Instance.LogBusinessEvent (99,"Tourist", InAppID_Char1, receipt, signature);
		}

		if(purchase.Equals(InAppID_Char2))
		{
			Debug.Log("InAppHandler: purchase : sbr.epic3");
			PreferenceManager.UnlockCharacter (12);
			GAManager.Instance.LogBusinessEvent (199,"GoldenEyes", InAppID_Char2, receipt, signature);
		}
		
		if(purchase.Equals(InAppID_Char3))
		{
			Debug.Log("InAppHandler: purchase : sbr.epic4");
			PreferenceManager.UnlockCharacter (13);
			GAManager.Instance.LogBusinessEvent (199,"Buttler", InAppID_Char3, receipt, signature);
		}
		
		if(purchase.Equals(InAppID_Char4))
		{
			Debug.Log("InAppHandler: purchase : sbr.epic5");
			PreferenceManager.UnlockCharacter (14);
			GAManager.Instance.LogBusinessEvent (199,"HomeBoy", InAppID_Char4, receipt, signature);
		}

		// This is invoked even when the sku matches no known product. The reset afterwards means a
		// subscriber hears about only one purchase.
		InAppSuccess();
		InAppSuccess = delegate() {};
	}


	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "InAppHandler: consumePurchaseSucceededEvent: " + purchase );
	}
	
	
	void consumePurchaseFailedEvent( string error )
	{
		Debug.Log( "InAppHandler: consumePurchaseFailedEvent: " + error );
	}
	
	
	void purchaseFailedEvent( string error, int errorCode )
	{
		Debug.Log( "InAppHandler: purchaseFailedEvent: " + error );

		// Querying inventory lets an owned item be verified and granted anyway. InAppFailed still
		// fires below for this attempt.
		if(error.Contains("Item Already Owned"))
		{
			Debug.Log( "InAppHandler: Item Already Owned, now querying" );
			RestorePurchases();
		}

		InAppFailed();
		InAppFailed = delegate(){};
		MenuManager.Instance.DestroyIAPScreen();
	}
	
	
	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
		Debug.Log( "InAppHandler: purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature );
		verifyReceiptForAndroid( purchaseData, signature );
	}
	#endregion

	#region Interface
	public static void Purchase_Gems()
	{
		GoogleIAB.purchaseProduct (InAppID_Gems);
	}

	public static void Purchase_Char()
	{
		GoogleIAB.purchaseProduct (InAppID_Char);
	}

	public static void Purchase_Char1()
	{
		GoogleIAB.purchaseProduct (InAppID_Char1);
	}

	public static void Purchase_Char2()
	{
		GoogleIAB.purchaseProduct (InAppID_Char2);
	}

	public static void Purchase_Char3()
	{
		GoogleIAB.purchaseProduct (InAppID_Char3);
	}

	public static void Purchase_Char4()
	{
		GoogleIAB.purchaseProduct (InAppID_Char4);
	}

	void RestorePurchases()
	{
		// Lists all six product ids, so the query reports any of them the account owns.
		GoogleIAB.queryInventory (new string[]{InAppID_Gems, InAppID_Char
				, InAppID_Char1, InAppID_Char2, InAppID_Char3
				, InAppID_Char4
			});
	}
	#endregion
}
