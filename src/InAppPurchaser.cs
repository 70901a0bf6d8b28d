/*
 * Sells gem packs through Unity IAP. Start registers seven consumable products, each under the
 * same id for the Apple and Google Play stores, and starts initialization; OnInitialized stores
 * the controller and extension provider in static fields, which IsInitialized checks before any
 * purchase or restore. BuyProductID starts a purchase, and the store then calls ProcessPurchase,
 * which adds the pack's gem amount to cntJem and calls SetState. RestorePurchase works only on iOS
 * and macOS players.
 */
using UnityEngine;
using UnityEngine.Purchasing;


public class InAppPurchaser : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Set in Awake to the most recent instance whose Awake ran.
	/// </summary>
	public static InAppPurchaser instance;

	/// <summary>
	/// Static, so a later instance sees a store set up by an earlier one and skips initialization.
	/// </summary>
	private static IStoreController storeController;
	private static IExtensionProvider extensionProvider;

	public const string productId1 = "atgems_100";
	public const string productId2 = "atgems_250";
	public const string productId3 = "atgems_700";
	public const string productId4 = "atgems_1800";
	public const string productId5 = "atgems_4000";
	public const string productId6 = "atgems_10000";
	public const string productId7 = "atgems_22000";

	private InAppPurchaser ()
	{
	}

	private void Awake ()
	{
		instance = this;
	}

	private void Start ()
	{
		InitializePurchasing ();
	}

	private bool IsInitialized ()
	{
		return storeController != null && extensionProvider != null;
	}

	public void InitializePurchasing ()
	{
		if (IsInitialized ())
			return;

		var builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());
		builder.AddProduct (productId1, ProductType.Consumable, new IDs {
			{ productId1, AppleAppStore.Name },
			{ productId1, GooglePlay.Name },
		});
		builder.AddProduct (productId2, ProductType.Consumable, new IDs {
			{ productId2, AppleAppStore.Name },
			{ productId2, GooglePlay.Name },
		});
		builder.AddProduct (productId3, ProductType.Consumable, new IDs {
			{ productId3, AppleAppStore.Name },
			{ productId3, GooglePlay.Name },
		});
		builder.AddProduct (productId4, ProductType.Consumable, new IDs {
			{ productId4, AppleAppStore.Name },
			{ productId4, GooglePlay.Name },
		});
		builder.AddProduct (productId5, ProductType.Consumable, new IDs {
			{ productId5, AppleAppStore.Name },
			{ productId5, GooglePlay.Name },
		});
		builder.AddProduct (productId6, ProductType.Consumable, new IDs {
			{ productId6, AppleAppStore.Name },
			{ productId6, GooglePlay.Name },
		});
		builder.AddProduct (productId7, ProductType.Consumable, new IDs {
			{ productId7, AppleAppStore.Name },
			{ productId7, GooglePlay.Name },
		});

		// Initialization is asynchronous: the result arrives in OnInitialized or
		// OnInitializeFailed, and until then BuyProductID and RestorePurchase only log a failure.
		UnityPurchasing.Initialize (this, builder);
	}

	public void BuyProductID (string productId)
	{
		try {
			if (IsInitialized ()) {
				// WithID returns null for an id not registered above; a missing or unavailable
				// product is logged and not bought.
				Product product = storeController.products.WithID (productId);
        
				if (product != null && product.availableToPurchase) {
					Debug.Log (string.Format ("Purchasing  product asychronously: '{0}'", product.definition.id)); 
					storeController.InitiatePurchase (product);
				} else {
					Debug.Log ("BuyProductID: FAIL. Not  purchasing product, either is not found or is not available for purchase");
				}
			} else {
				Debug.Log ("BuyProductID FAIL. Not initialized.");
			}
		} catch (System.Exception e) {
			// Any exception thrown while starting the purchase is logged, not passed to the
			// caller.
			Debug.Log ("BuyProductID: FAIL. Exception during purchase.  " + e);
		}
	}
	
	public void RestorePurchase ()
	{
		// If we haven't set up the Unity Purchasing reference
		if (!IsInitialized ()) {
			Debug.Log ("RestorePurchases FAIL. Not initialized.");
			return;
		}

		// Only supported on iOS and Mac
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
		    Application.platform == RuntimePlatform.OSXPlayer) {
			
			// IOS and Mac Specific
			Debug.Log ("RestorePurchases started ...");
			
			// Fetch the Apple store-specific subsystem.
			var apple = extensionProvider.GetExtension<IAppleExtensions> ();

			// Begin the asynchronous process of restoring purchases.
			apple.RestoreTransactions ((bool result) => {
				// Return a flag indicating whether this product has completely been received, or if the application needs  
				// to be reloaded once the purchases are available
				Debug.Log ("RestorePurchases  continuing: " + result + ". If no further messages, no purchases available to  restore.");
			});
		} else {
			Debug.Log ("RestorePurchases FAIL. Not supported on this  platform. Current = " + Application.platform);
		}
	}

	public void OnInitialized (IStoreController sc, IExtensionProvider ep)
	{
		Debug.Log ("OnInitialized : PASS");
		storeController = sc;
		extensionProvider = ep;
	}

	public void OnInitializeFailed (InitializationFailureReason reason)
	{
		// Nothing is stored on failure, so IsInitialized stays false unless an earlier start
		// succeeded.
		Debug.Log ("OnInitializeFailed InitializationFailureReason:" + reason);
	}

	public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args)
	{
		Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

		// Example: a purchase of productId3 adds 700 gems; an id matching none of the seven cases
		// adds nothing but still runs SetState.
		switch (args.purchasedProduct.definition.id) {
		case productId1:
			Singleton.Instance.cntJem += 100;
			break;
		case productId2:
			Singleton.Instance.cntJem += 250;
			break;
		case productId3:
			Singleton.Instance.cntJem += 700;
			break;
		case productId4:
			Singleton.Instance.cntJem += 1800;
			break;
		case productId5:
			Singleton.Instance.cntJem += 4000;
			break;
		case productId6:
			Singleton.Instance.cntJem += 10000;
			break;
		case productId7:
			Singleton.Instance.cntJem += 22000;
			break;
		}
		
		Singleton.Instance.SetState ();
		// Complete makes Unity IAP treat the transaction as finished.
		return PurchaseProcessingResult.Complete;
	}
	
	
	public void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason)
	{
		// The log reports the store-specific id rather than the product id used elsewhere.
		Debug.Log (string.Format ("OnPurchaseFailed: FAIL. Product: '{0}',  PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	}
}
