/*
 * Abstract component that, on Start, registers its subclass's success, error and cancel handlers
 * with the shared MEInAppPurchase instance for the product named in m_app_id; an empty id skips
 * registration.
 */
using UnityEngine;

public abstract class MEInAppBuySystem : MonoBehaviour {
    public string m_app_id;

    public abstract void onPurchasedOK(InAppProductData a_product);
    public abstract void onPurchasedError(InAppProductData a_product);
    public abstract void onPurchasedCancel(InAppProductData a_product);

    public abstract void onRefundOK(InAppProductData a_product);
    public abstract void onVerrifiedSignatureOK(InAppProductData a_product);

    public  void Start()
    {
        Init();
    }
    public void Init()
    {
        if (m_app_id == string.Empty)
            return;
        MEInAppPurchase.Instance.registerForProduct(m_app_id, onPurchasedOK, onPurchasedError, onPurchasedCancel);
    }
}
