/*
 * Holds per-product price and display data, and runs store purchases through a single
 * MEInAppPurchase component. Awake resets the tables, stores the instance and subscribes
 * initialize to the connection event. initialize fills the iOS and Android tables, then
 * initPlatformPayment hooks StoreKit events and requests product data. product_list_IOS_callback
 * attaches the store products and enables buying. purchase starts one purchase at a time, and the
 * StoreKit callbacks report the result to the server and invoke the handlers registered per
 * product id.
 */
using UnityEngine;
using System.Collections.Generic;
using BulkyPix.Unity;

/// <summary>
/// Serializable so that lists of products can be edited in the Unity inspector.
/// </summary>
[System.Serializable]
public class InAppProductData
{
	public string m_product_id = string.Empty;
    public string m_facebookId = string.Empty;
	public string m_name = string.Empty;
	public string m_description = string.Empty;
    public int m_quantity = 1;

    public int    m_featherPrice = 0;
    public int    m_eggPrice = 0;
    public float  m_moneyPrice = 0.0f;
    /// <summary>
    /// Filled in by product_list_IOS_callback. purchase refuses a product while this is null.
    /// </summary>
    public StoreKitProduct m_product = null;

    public CHICKEN_PRODUCT_ID m_id = CHICKEN_PRODUCT_ID.NONE;

    public InAppProductData()
    {
        
    }


    /// <summary>
    /// The first non-zero price wins, in the order feathers, eggs, money, and is multiplied by
    /// m_quantity. For example, an egg price of 5 with quantity 3 shows "15", while a money price
    /// of 0.99 with quantity 2 shows 1.98 followed by the currency.
    /// </summary>
    public string GetPriceToShow()
    {
        if (m_featherPrice != 0)
            return (m_featherPrice * m_quantity).ToString();
        else if (m_eggPrice != 0)
            return (m_eggPrice * m_quantity).ToString();
        else
            return (m_moneyPrice * m_quantity).ToString() + " " + ChickenManager.Instance.Currency;
    }
}
public class MEInAppPurchase : MonoBehaviour {

    [ExecuteInEditMode]
    public bool m_server_load = true;

    public int m_nbOfElementsAndroid = 0;
    public int m_nbOfElementsIOS = 0;
    
    public List<InAppProductData>   m_androidIds = new List<InAppProductData>();
    public List<InAppProductData>   m_iosIds = new List<InAppProductData>();
    public List<InAppProductData>   m_FBCreditsIds = new List<InAppProductData>();

    /// <summary>
    /// Handler tables keyed by product id; each entry can combine several delegates added by
    /// registerForProduct.
    /// </summary>
    protected Dictionary<string,System.Action<InAppProductData>>    m_action_purchased_ok          = new Dictionary<string, System.Action<InAppProductData>>();
    protected Dictionary<string,System.Action<InAppProductData>>    m_action_purchased_error       = new Dictionary<string, System.Action<InAppProductData>>(); 
    protected Dictionary<string,System.Action<InAppProductData>>    m_action_purchased_cancelled   = new Dictionary<string, System.Action<InAppProductData>>();

    /// <summary>
    /// Each product dictionary is paired with an id list; the iOS id list is the one sent to
    /// StoreKit.
    /// </summary>
    public Dictionary<string,InAppProductData>      m_androidProducts;
    public List<string>                             m_androidProductsIDs;
    public Dictionary<string,InAppProductData>      m_IphoneProducts;
	public List<string>								m_IphoneProductsIDs;
    public Dictionary<string,InAppProductData>      m_FBCreditsProducts;
    public List<string>                             m_FBCreditsProductsIDs;

	protected List<StoreKitProduct> m_IOSproducts;
	
	
	public GameObject m_StoreKitListenerPrefab;
	public GameObject m_IABAndroidListenerPrefab;
	public GameObject m_IABAndroidManagerPrefab;
	
	public string m_android_key;
	
    
    /// <summary>
    /// Becomes true only after a product list arrives and the device reports that it can make
    /// payments.
    /// </summary>
    protected bool                              m_can_purchase = false;
    /// <summary>
    /// Non-empty while a purchase is open, which blocks a second call to purchase until a StoreKit
    /// callback clears it.
    /// </summary>
    protected string                            m_purchaseInprogressProductId = null;
    
    protected GameObject m_StoreKitListener = null;
    protected GameObject m_StoreKitManager = null;
	
	protected GameObject m_IABAndroidListener = null;
	protected GameObject m_IABAndroidManager = null;
    
    /// <summary>
    /// Set in Awake, so Instance is null until then.
    /// </summary>
    protected static MEInAppPurchase m_instance = null;
    public static MEInAppPurchase Instance
    {
        get
        {
            return m_instance;
        }
    }
    // Use this for initialization
    void Awake () 
    {
        m_androidProducts = new Dictionary<string, InAppProductData>();
        m_androidProductsIDs = new List<string>();
        m_IphoneProducts = new Dictionary<string, InAppProductData>();
        m_IphoneProductsIDs = new List<string>();
        m_FBCreditsProducts = new Dictionary<string, InAppProductData>();
        m_FBCreditsProductsIDs = new List<string>();

        m_androidIds = new List<InAppProductData>();
        m_iosIds = new List<InAppProductData>();
        m_FBCreditsIds = new List<InAppProductData>();

        m_instance = this;
        // initialize runs on every connection event, so the table fills below skip ids that are
        // already present.
        MEAbstractConnection.m_onConnection += initialize;
    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}
    /// <summary>
    /// Ids missing from m_IphoneProducts are ignored, so callers must register after the iOS table
    /// is filled. A repeat registration combines its delegates with the earlier ones.
    /// </summary>
    public void registerForProduct(string a_product_id, System.Action<InAppProductData> a_action_ok, System.Action<InAppProductData> a_action_error, System.Action<InAppProductData> a_action_cancel)
    {
        if (m_IphoneProducts.ContainsKey(a_product_id))
        {
            if (m_action_purchased_ok.ContainsKey(a_product_id))
            {
                m_action_purchased_ok[a_product_id] += a_action_ok;
                m_action_purchased_error[a_product_id] += a_action_error;
                m_action_purchased_cancelled[a_product_id] += a_action_cancel;
            }
            else
            {
                m_action_purchased_ok.Add(a_product_id, a_action_ok);
                m_action_purchased_error.Add(a_product_id, a_action_error);
                m_action_purchased_cancelled.Add(a_product_id, a_action_cancel);
            }
        }
    }
    public  void initialize()
    {
        
        // Copies the inspector lists into the lookup tables. Empty Android ids go into the
        // dictionary but not into the id list.
        if (!m_server_load)
        {
            for(int i=0;i<m_androidIds.Count;i++)
            {
                if (!m_androidProducts.ContainsKey(m_androidIds[i].m_product_id))
                {
                    m_androidProducts.Add(m_androidIds[i].m_product_id, m_androidIds[i]);
                    if (m_androidIds[i].m_product_id != string.Empty)
                        m_androidProductsIDs.Add(m_androidIds[i].m_product_id);
                }
            }
            for(int i=0;i<m_iosIds.Count;i++)
            {
                if (!m_IphoneProducts.ContainsKey(m_iosIds[i].m_product_id))
                {
                    m_IphoneProducts.Add(m_iosIds[i].m_product_id, m_iosIds[i]);
                    m_IphoneProductsIDs.Add(m_iosIds[i].m_product_id);
                }
            }
        }
        else
        {
            string a_command = string.Empty;
            
            if (a_command != string.Empty)
                MEServerDialog.Instance.computeCommand(a_command, getBackProductFromServer);
        }

        initPlatformPayment();
    
       
            
    }
	
	// Change Value
	public void SetPriceFacebookProduct(string _facebookId, string _price){
		
		// An unknown Facebook id leaves every product unchanged. The price is parsed with the
		// invariant culture, so it must use a dot, as in "0.99".
		InAppProductData product = m_FBCreditsIds.Find(obj => obj.m_facebookId == _facebookId);
		if(product != null){
			product.m_moneyPrice = float.Parse(_price, System.Globalization.CultureInfo.InvariantCulture);
		} else {
			// Give up
		}
		
	}
	
    /// <summary>
    /// Records are split on character 2 and their fields on character 1. Field 0 is skipped, fields
    /// 1 to 4 give id, name, description and price, and records with fewer than five fields are
    /// dropped.
    /// </summary>
    public  void getBackProductFromServer(MEHttpConnection a_conn)
    {
        if (a_conn == null || a_conn.m_result == "internal_error" || a_conn.m_result == string.Empty)
            return;
        string[] result = a_conn.m_result.Split('\x02');
        
        for (int i = 0; i < result.Length; ++i)
        {
            string[] productData = result[i].Split('\x01');
            
            if (productData.Length < 5)
                continue;
            
            InAppProductData data = new InAppProductData();
            
            data.m_product_id= productData[1];
            data.m_name = productData[2];
            data.m_description = productData[3];
            data.m_moneyPrice = float.Parse(productData[4], System.Globalization.CultureInfo.InvariantCulture);

            // The first record for an id wins; later duplicates are ignored.
            if (!m_IphoneProducts.ContainsKey(data.m_product_id))
            {
                m_IphoneProducts.Add(data.m_product_id, data);
                m_IphoneProductsIDs.Add(data.m_product_id);
                m_iosIds.Add(data);

            }
            
        }
        initPlatformPayment();
    
    }
    
    public  void initPlatformPayment()
    {
        // With no iOS products, no events are hooked and nothing is requested, so m_can_purchase
        // stays false.
        if (m_IphoneProducts.Count <= 0)
            return;
        StoreKitManager.purchaseFailedEvent += purchase_failed;
        StoreKitManager.purchaseCancelledEvent += purchase_cancelled;
        StoreKitManager.purchaseSuccessfulEvent += purchase_ok_IOS;
        StoreKitManager.productListReceivedEvent += product_list_IOS_callback;
        StoreKitManager.productListRequestFailedEvent += product_error_IOS_callback;
        StoreKitManager.restoreTransactionsFailedEvent += transaction_restore_failed;
        StoreKitManager.restoreTransactionsFinishedEvent += transaction_restored;
        
        // The reply arrives through productListReceivedEvent in product_list_IOS_callback.
        StoreKitBinding.requestProductData(m_IphoneProductsIDs.ToArray());
    
    }

	public  static List<InAppProductData>  getPaymentsDatas()
    {
        if (m_instance == null)
            return null;
        // Returns the manager's own list object, so changes made by the caller affect it.
        return m_instance.m_iosIds;
        
    }
    /// <summary>
    /// Returns false when there is no instance, buying is not enabled, another purchase is open, or
    /// the id has no store product yet. It returns true once the request is sent.
    /// </summary>
    public static bool  purchase(string a_product_id)
    {
        if (m_instance == null)
            return false;
        if (!m_instance.m_can_purchase) 
            return false;
        if (!string.IsNullOrEmpty(m_instance.m_purchaseInprogressProductId))
            return false;
        
        if (m_instance.m_IphoneProducts.ContainsKey(a_product_id))
        {
            StoreKitProduct product = m_instance.m_IphoneProducts[a_product_id].m_product;
            if (product != null)
            {
                // The loading popup stays up until purchase_ok, purchase_failed or
                // purchase_cancelled removes it.
                MEMenu.AddPopup(UTextManager.GetText("txt__Loading"), UTextManager.GetText("txt__LoadingPayment"), MEPopupType.Load, null, Resources.Load("Textures/logo128", typeof(Texture)) as Texture, null, 0f);
                StoreKitBinding.purchaseProduct(product.productIdentifier, 1);
            
                m_instance.m_purchaseInprogressProductId = a_product_id;
                return true;
            }   
        }
        return false;
    
    
    }
    
    //Android CallBack 
    public  void  setBillingSupportedOnDevice()
    {
        m_can_purchase = true;
    }
	/// <summary>
	/// Invokes the success handlers only for known ids that have handlers, and always clears the
	/// open purchase.
	/// </summary>
	public  void    purchase_ok(string a_product){
		MEMenu.RemovePopup(UTextManager.GetText("txt__Loading"), true);
        if (m_IphoneProducts.ContainsKey(a_product))
        {
            if (m_action_purchased_ok.ContainsKey(a_product))
            {
                m_action_purchased_ok[a_product](m_IphoneProducts[a_product]);
            }
        }
        m_purchaseInprogressProductId = null;
    }
    
    //iOS Callbacks
    public  void    purchase_ok_IOS(StoreKitTransaction a_transaction)
    {
        // Reports the payment to the server before the handlers run. The price is 0 for unknown
        // ids, and the receipt is sent as transaction_id.
        Dictionary<string, string>  a_arg = new Dictionary<string, string>();
        a_arg.Add("product_id", a_transaction.productIdentifier);
        a_arg.Add("moyen", "IPHONE_IN_APP_PURCHASE");
        float price = 0.0f;
        if(m_IphoneProducts.ContainsKey(a_transaction.productIdentifier))
            price = m_IphoneProducts[a_transaction.productIdentifier].m_moneyPrice;
            
        a_arg.Add("price", price.ToString());
        a_arg.Add("transaction_id", a_transaction.base64EncodedTransactionReceipt);
        
        MEServerDialog.Instance.computeCommand("set_payment_done", null, a_arg);
        
        purchase_ok(a_transaction.productIdentifier);
    }
    public  void    purchase_cancelled(string error)
    {
        MEMenu.RemovePopup(UTextManager.GetText("txt__Loading"), true);
        // The event carries only error text, so the product comes from the open purchase id, which
        // is cleared before any early return.
        string a_product = m_purchaseInprogressProductId;
        m_purchaseInprogressProductId = null;
        
        if (string.IsNullOrEmpty(a_product))
            return;
        
        if (m_IphoneProducts.ContainsKey(a_product))
        {
            // The server report and the cancel handlers both depend on a registered cancel handler
            // for this id.
            if (m_action_purchased_cancelled.ContainsKey(a_product))
            {
                Dictionary<string, string>  a_arg = new Dictionary<string, string>();
                a_arg.Add("product_id", a_product);
                a_arg.Add("moyen", "IPHONE_IN_APP_PURCHASE");
                a_arg.Add("isanerror", "0");
               
                MEServerDialog.Instance.computeCommand("set_payment_fail", null, a_arg);
                m_action_purchased_cancelled[a_product](m_IphoneProducts[a_product]);
                
            }    
                
        }
    
    }
    
    public  void    purchase_failed(string error)
    {
        MEMenu.RemovePopup(UTextManager.GetText("txt__Loading"), true);
        string a_product = m_purchaseInprogressProductId;
        m_purchaseInprogressProductId = null;
        
        if (string.IsNullOrEmpty(a_product))
            return;
        
        // Unlike a cancellation, the failure is reported to the server even when no error handler
        // is registered.
        Dictionary<string, string>  a_arg = new Dictionary<string, string>();
        a_arg.Add("product_id", a_product);
        a_arg.Add("moyen", "IPHONE_IN_APP_PURCHASE");
        a_arg.Add("isanerror", "1");
        
        MEServerDialog.Instance.computeCommand("set_payment_fail", null, a_arg);
        
        if (m_IphoneProducts.ContainsKey(a_product))
        {
            if (m_action_purchased_error.ContainsKey(a_product))
            {
                
                m_action_purchased_error[a_product](m_IphoneProducts[a_product]);
                
            }   
               
        }
    
    }
    
    public  void    verrified_signature(string a_signedData, string a_signature)
    {
        // Sends the signed data as transaction_id with a fixed product id and a price of 0.
        string a_product = "unknown";
     
        float price = 0.0f;
     
        Dictionary<string, string>  a_arg = new Dictionary<string, string>();
        a_arg.Add("product_id", a_product);
        a_arg.Add("moyen", "ANDROID_IN_APP_BILLING");
        a_arg.Add("price", price.ToString());
        a_arg.Add("transaction_id", a_signedData);
    
        MEServerDialog.Instance.computeCommand("set_payment_done", null, a_arg);
    }
    
    //iOS
    public  void    restoreTransactions()
    {
        StoreKitBinding.restoreCompletedTransactions();
    }
    public  void    transaction_restored()
    {
        
    }
    public  void    transaction_restore_failed(string a_error)
    {
        
    }

    public  void    purchase_refunded_event(string a_productId)
    {
        // Only clears the open purchase; no handler is invoked.
        m_purchaseInprogressProductId = null;
    }
    
    
    // Retrieve products
    
    public  void    product_list_IOS_callback(List<StoreKitProduct> a_list)
    {
        m_IOSproducts = a_list;
        foreach(StoreKitProduct product in a_list)
        {
            if (m_IphoneProducts.ContainsKey(product.productIdentifier))
            {
                InAppProductData product_data = m_IphoneProducts[product.productIdentifier];
                product_data.m_product = product;
                try
                {
                    // A price string that fails to parse leaves the earlier m_moneyPrice in place.
                    product_data.m_moneyPrice = float.Parse(product.price, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (System.Exception)
                {
                    
                }
            }
        }
        
        
        
        // Purchasing is enabled only here, after the product list is received.
        if (StoreKitBinding.canMakePayments())
            setBillingSupportedOnDevice();
    }
    
    public  void    product_error_IOS_callback(string a_error)
    {
        
    }
    void OnApplicationQuit()
    {
    }
    
}
