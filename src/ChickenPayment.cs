/*
 * Bridges the game's pack enum to store products and the purchase library. On Start the component
 * registers itself as the singleton and subscribes to app entry; each entry, and each local-save
 * erase, asks the server for the pack list, builds InAppProductData records with their prices,
 * registers purchase callbacks for every mapped product and then initializes the purchase library.
 * The static tables translate a CHICKEN_PRODUCT_ID into Facebook and store product ids, and the
 * callbacks report the outcome and credit packs through ChickenPacks.handlePack.
 */
using UnityEngine;
using BulkyPix.Unity;
using System.Collections.Generic;
using System;



public class ChickenPayment : MonoBehaviour 
{
	#region STATIC FUNCTIONS
	/// <summary>
	/// Gets the Facebook product id for the current server environment.
	/// </summary>
	/// <returns>The Facebook product id.</returns>
	/// <param name="_idChicken">_id chicken.</param>
	public static string GetFacebookProductIdFromChickenProduct(CHICKEN_PRODUCT_ID _idChicken)
	{
		// The result depends on both the server environment and the product; an environment other
		// than DEV, PP or PROD, the SLOT product, or an unlisted value all give an empty string.
		string strRetour = string.Empty;

		if (MEngine.Instance.m_ServerEnv == MEngine.ServerEnv.DEV)
		{
			switch (_idChicken)
			{
			case CHICKEN_PRODUCT_ID.FEATHER_2000:
				strRetour = "FB_PRODUCT_ID_DEV_FEATHER_2000";
				break;
			case CHICKEN_PRODUCT_ID.FEATHER_5000:
				strRetour = "FB_PRODUCT_ID_DEV_FEATHER_5000";
				break;
			case CHICKEN_PRODUCT_ID.FEATHER_20000:
				strRetour = "FB_PRODUCT_ID_DEV_FEATHER_20000";
				break;
			case CHICKEN_PRODUCT_ID.EGG_10:
				strRetour = "FB_PRODUCT_ID_DEV_EGG_10";
				break;
			case CHICKEN_PRODUCT_ID.EGG_25:
				strRetour = "FB_PRODUCT_ID_DEV_EGG_25";
				break;
			case CHICKEN_PRODUCT_ID.EGG_150:
				strRetour = "FB_PRODUCT_ID_DEV_EGG_150";
				break;
			case CHICKEN_PRODUCT_ID.BUNDLE_250000_750:
				strRetour = "FB_PRODUCT_ID_DEV_BUNDLE_250000_750";
				break;
			case CHICKEN_PRODUCT_ID.XP_FACTOR:
				strRetour = "FB_PRODUCT_ID_DEV_XP_FACTOR"; 
				break;
			case CHICKEN_PRODUCT_ID.FEATHER_FACTOR:
				strRetour = "FB_PRODUCT_ID_DEV_FEATHER_FACTOR"; 
				break;
			case CHICKEN_PRODUCT_ID.SLOT:
				strRetour = string.Empty; 
				break;
			default: break;
			}
		}
		else if (MEngine.Instance.m_ServerEnv == MEngine.ServerEnv.PP)
		{
			switch (_idChicken)
			{
			case CHICKEN_PRODUCT_ID.FEATHER_2000:
				strRetour = "FB_PRODUCT_ID_PP_FEATHER_2000";
				break;
			case CHICKEN_PRODUCT_ID.FEATHER_5000:
				strRetour = "FB_PRODUCT_ID_PP_FEATHER_5000";
				break;
			case CHICKEN_PRODUCT_ID.FEATHER_20000:
				strRetour = "FB_PRODUCT_ID_PP_FEATHER_20000";
				break;
			case CHICKEN_PRODUCT_ID.EGG_10:
				strRetour = "FB_PRODUCT_ID_PP_EGG_10";
				break;
			case CHICKEN_PRODUCT_ID.EGG_25:
				strRetour = "FB_PRODUCT_ID_PP_EGG_25";
				break;
			case CHICKEN_PRODUCT_ID.EGG_150:
				strRetour = "FB_PRODUCT_ID_PP_EGG_150";
				break;
			case CHICKEN_PRODUCT_ID.BUNDLE_250000_750:
				strRetour = "FB_PRODUCT_ID_PP_BUNDLE_250000_750";
				break;
			case CHICKEN_PRODUCT_ID.XP_FACTOR:
				strRetour = "FB_PRODUCT_ID_PP_XP_FACTOR"; 
				break;
			case CHICKEN_PRODUCT_ID.FEATHER_FACTOR:
				strRetour = "FB_PRODUCT_ID_PP_FEATHER_FACTOR"; 
				break;
			case CHICKEN_PRODUCT_ID.SLOT:
				strRetour = string.Empty; 
				break;
			default: break;
			}
		}
		else if (MEngine.Instance.m_ServerEnv == MEngine.ServerEnv.PROD)
		{
			
			switch (_idChicken)
			{
			case CHICKEN_PRODUCT_ID.FEATHER_2000:
				strRetour = "FB_PRODUCT_ID_PROD_FEATHER_2000";
				break;
			case CHICKEN_PRODUCT_ID.FEATHER_5000:
				strRetour = "FB_PRODUCT_ID_PROD_FEATHER_5000";
				break;
			case CHICKEN_PRODUCT_ID.FEATHER_20000:
				strRetour = "FB_PRODUCT_ID_PROD_FEATHER_20000";
				break;
			case CHICKEN_PRODUCT_ID.EGG_10:
				strRetour = "FB_PRODUCT_ID_PROD_EGG_10";
				break;
			case CHICKEN_PRODUCT_ID.EGG_25:
				strRetour = "FB_PRODUCT_ID_PROD_EGG_25";
				break;
			case CHICKEN_PRODUCT_ID.EGG_150:
				strRetour = "FB_PRODUCT_ID_PROD_EGG_150";
				break;
			case CHICKEN_PRODUCT_ID.BUNDLE_250000_750:
				strRetour = "FB_PRODUCT_ID_PROD_BUNDLE_250000_750";
				break;
			case CHICKEN_PRODUCT_ID.XP_FACTOR:
				strRetour = "FB_PRODUCT_ID_PROD_XP_FACTOR";
				break;
			case CHICKEN_PRODUCT_ID.FEATHER_FACTOR:
				strRetour = "FB_PRODUCT_ID_PROD_FEATHER_FACTOR";
				break;
			case CHICKEN_PRODUCT_ID.SLOT:
				strRetour = string.Empty; 
				break;
			default: break;
			}
		}

		return strRetour;
	}

	/// <summary>
	/// Gets the store product id.
	/// </summary>
	/// <returns>The store product id.</returns>
	/// <param name="_idChicken">_id chicken.</param>
	public static string GetIOSProductIdFromChickenProduct(CHICKEN_PRODUCT_ID _idChicken)
	{
		// SLOT and any unlisted product map to an empty string, so they share one empty key
		// wherever these ids are used as keys.
		string strRetour = string.Empty;
		
		switch (_idChicken)
		{
		case CHICKEN_PRODUCT_ID.FEATHER_2000:
			strRetour = "com.example.chickenfighters.001";
			break;
		case CHICKEN_PRODUCT_ID.FEATHER_5000:
			strRetour = "com.example.chickenfighters.002";
			break;
		case CHICKEN_PRODUCT_ID.FEATHER_20000:
			strRetour = "com.example.chickenfighters.003";
			break;
		case CHICKEN_PRODUCT_ID.EGG_10:
			strRetour = "com.example.chickenfighters.006";
			break;
		case CHICKEN_PRODUCT_ID.EGG_25:
			strRetour = "com.example.chickenfighters.007";
			break;
		case CHICKEN_PRODUCT_ID.EGG_150:
			strRetour = "com.example.chickenfighters.008";
			break;
		case CHICKEN_PRODUCT_ID.BUNDLE_250000_750:
			strRetour = "com.example.chickenfighters.011";
			break;
		case CHICKEN_PRODUCT_ID.XP_FACTOR:
			strRetour = "com.example.chickenfighters.020";
			break;
		case CHICKEN_PRODUCT_ID.FEATHER_FACTOR:
			strRetour = "com.example.chickenfighters.021";
			break;
		case CHICKEN_PRODUCT_ID.SLOT:
			strRetour = string.Empty; 
			break;
		default: break;
		}
		
		return strRetour;
	}

	public static string GetAndroidProductIdFromChickenProduct(CHICKEN_PRODUCT_ID _idChicken)
	{
		// Android uses exactly the same ids as iOS.
		return GetIOSProductIdFromChickenProduct(_idChicken);
	}
	#endregion
	
	#region "PART 2 : STATIC"

	static ChickenPayment m_instance = null;
	
	public static ChickenPayment Instance
	{
		get { return m_instance; }
		set
		{
			// The first assignment wins and later sets are ignored, so a second ChickenPayment
			// does not replace the first.
			if (m_instance == null)
				m_instance = value;
		}
	}
	#endregion
	
	// Use this for initialization
	void Start() 
	{
		ChickenPayment.Instance = this;

		// The map is created before the subscriptions so it exists when OnEnterApp first fires.
		m_link_product_id = new Dictionary<CHICKEN_PRODUCT_ID,string>();
		CFMain.Instance.OnEnterApp += OnEnterApp;
		// Erasing the local save reruns the full product load; the arguments passed are ignored by
		// OnEnterApp.
		CFMain.Instance.EraseFromLocalSave += delegate { OnEnterApp(true, false, true); };
	}

	public void OnEnterApp(bool a_connected, bool a_param_1, bool a_param2)
	{
		// The three flags are not used; every call fetches the pack list again.
		HttpRequests.GetPacksProductIds(onReturnOfRequest);
	}

	private void onReturnOfRequest(string a_toParse)
	{
		// Records are separated by \x0001 and fields by \x0002: field 0 is the numeric enum value,
		// 1 a product id, 2 the real-money price, 3 the feather price and 4 the egg price. Missing
		// price fields default to "0" and records with fewer than two fields are skipped; for
		// example fields 7, x, 1.99, 500 give enum value 7, real price 1.99, feather price 500 and
		// egg price 0.
		string[] tab = a_toParse.Split(new char[]{'\x0001'});
		foreach (string currAssetName in tab)
		{
			string[] potentialTab = currAssetName.Split(new char[]{'\x0002'});
			if (potentialTab.Length >= 2)
			{
				// int.Parse throws on a non-numeric first field, which aborts the whole parse
				// before registration and initialization.
				int id = int.Parse(potentialTab[0]);
				CHICKEN_PRODUCT_ID loc_enum = (CHICKEN_PRODUCT_ID) System.Enum.Parse(typeof(CHICKEN_PRODUCT_ID), id.ToString());
				addProductToMEInApp(loc_enum, potentialTab[1], loc_enum.ToString(), loc_enum.ToString() + " Description", (potentialTab.Length > 2) ? potentialTab[2] : "0", (potentialTab.Length > 3) ? potentialTab[3] : "0", (potentialTab.Length > 4) ? potentialTab[4] : "0");
			}
		}
		
		// Registration runs only after every record is added, and initialize comes last so the
		// library starts with all products registered.
		foreach (KeyValuePair<CHICKEN_PRODUCT_ID, string> currItem in m_link_product_id)
		{
			MEInAppPurchase.Instance.registerForProduct(currItem.Value, action_buy_product_ok, action_buy_product_error, action_buy_product_cancel);
		}	
		
		MEInAppPurchase.Instance.initialize();
	}
	
	Dictionary<CHICKEN_PRODUCT_ID, string> m_link_product_id;
	
	private void addProductToMEInApp(CHICKEN_PRODUCT_ID      a_id,
	                                 string                  a_product_id,
	                                 string                  a_name,
	                                 string                  a_description,
	                                 string					 a_realPrice,
	                                 string					 a_featherPrice,
	                                 string 				 eggprice)
	{
		// The id from the server field is replaced by the local store mapping, so only the enum
		// value of each record decides the product id.
		a_product_id = GetIOSProductIdFromChickenProduct(a_id);
		// A later record for the same enum overwrites the earlier entry here.
		m_link_product_id[a_id] = a_product_id;
		
		InAppProductData data = new InAppProductData();
		data.m_id          = a_id;
		data.m_product_id  = a_product_id;
		data.m_name        = a_name;
		data.m_description = a_description;
		data.m_facebookId  = GetFacebookProductIdFromChickenProduct(a_id);
		
		if (!int.TryParse(a_featherPrice, out data.m_featherPrice))
			data.m_featherPrice = 0;
		
		// Invariant culture makes "1.99" parse the same whatever the device locale; an unparsable
		// price falls back to 0.
		if (!float.TryParse(a_realPrice, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out data.m_moneyPrice))
			data.m_moneyPrice = 0.0f;					

		if (!int.TryParse(eggprice, out data.m_eggPrice))
			data.m_eggPrice = 0;					

		
		// Guarding on the product id keeps repeated loads from adding duplicates; the first data
		// object kept for an id stays, even if a later load brings new prices.
		if (!MEInAppPurchase.Instance.m_IphoneProducts.ContainsKey(data.m_product_id))
		{
			MEInAppPurchase.Instance.m_IphoneProducts.Add(data.m_product_id, data);
			MEInAppPurchase.Instance.m_IphoneProductsIDs.Add(data.m_product_id);
			MEInAppPurchase.Instance.m_iosIds.Add(data);
			MEInAppPurchase.Instance.m_FBCreditsIds.Add(data);
		}
		
	}
	
	public void action_buy_product_ok(InAppProductData a_achat)
	{
		// Credits the pack the same way an in-game-currency purchase does.
		ChickenPacks.handlePack(a_achat.m_id);
		
		MEMenu.AddPopup(UTextManager.GetText ("txt__Congratulation"), UTextManager.GetText("txt__ValidPayment"), MEPopupType.Alert);	
	}
	
	public void action_buy_product_error(InAppProductData a_achat)
	{
		MEMenu.AddPopup(UTextManager.GetText ("txt__PaymentError"), UTextManager.GetText("txt__PaymentErrorMsg"), MEPopupType.Alert);	
	}
	
	public void action_buy_product_cancel(InAppProductData a_achat)
	{
		MEMenu.AddPopup(UTextManager.GetText ("txt__PaymentCancel"), UTextManager.GetText("txt__PaymentCancelMsg"), MEPopupType.Alert);	
	}

	
	
	public void buyItem(InAppProductData a_internProduct)
	{
		// Purchases need an authenticated player; otherwise a cancel popup explains it and nothing
		// else happens.
		if(!CFMain.Instance.isAuthentified())
		{
			MEMenu.AddPopup(UTextManager.GetText ("txt__PaymentCancel"), UTextManager.GetText("txt__PaymentMustBeConnect"), MEPopupType.Alert);	
			return;
		}
		
		// Products absent from the map were never loaded from the server response.
		if(!m_link_product_id.ContainsKey(a_internProduct.m_id))
		{
			return;
		}
	}
}
