using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
// Facebook SDK for Unity (4.x-era layout)
public delegate void FacebookDelegate(FBResult result);
public delegate void InitDelegate();
public class FBResult { public string Error { get; } public string Text { get; } }
public sealed class FB : ScriptableObject {
    public static bool IsLoggedIn { get; }
    public static string AccessToken { get; }
    public static void Init(InitDelegate onInitComplete) {}
    public static void Login(string scope = "", FacebookDelegate callback = null) {}
    public static void Logout() {}
    public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback = null, WWWForm formData = null) {}
    public static void AppRequest(string message) {}
    public abstract class CompiledFacebookLoader : MonoBehaviour { protected abstract Facebook.IFacebook fb { get; } }
}
namespace Facebook {
    public enum HttpMethod { GET, POST, DELETE }
    public interface IFacebook {}
    public class IOSFacebook : MonoBehaviour, IFacebook {}
    public class FBComponentFactory { public static T GetComponent<T>() where T : MonoBehaviour { return null; } }
    public class FacebookComponent {}
}
public class MiniJSON { public static object jsonDecode(string json) { return null; } public static string jsonEncode(object o) { return null; } }
public class JSONObject {
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }
    public JSONObject(string json) {}
    public Type type;
    public ArrayList list;
    public ArrayList keys;
}
public class JSONInStream {
    public JSONInStream(string json) {}
    public JSONInStream ContentOptional(string key, ref string value) { return this; }
}
// prime31 StoreKit
public class StoreKitProduct { public string productIdentifier; public string price; }
public class StoreKitTransaction { public string productIdentifier; public string base64EncodedTransactionReceipt; }
public static class StoreKitBinding {
    public static bool canMakePayments() { return false; }
    public static void requestProductData(string[] ids) {}
    public static void purchaseProduct(string id, int quantity) {}
    public static void restoreCompletedTransactions() {}
}
public class StoreKitManager : MonoBehaviour {
    public static event Action<List<StoreKitProduct>> productListReceivedEvent;
    public static event Action<string> productListRequestFailedEvent;
    public static event Action<StoreKitTransaction> purchaseSuccessfulEvent;
    public static event Action<string> purchaseFailedEvent;
    public static event Action<string> purchaseCancelledEvent;
    public static event Action<string> restoreTransactionsFailedEvent;
    public static event Action restoreTransactionsFinishedEvent;
}
// prime31 GameKit
public static class GameKitBinding {
    public static void showPeerPicker(bool b) {}
    public static void setAutoConnectPeers(bool b) {}
    public static void invalidateSession() {}
    public static string[] getConnectedPeers() { return null; }
    public static string sendData(string a, string b, string c, bool reliable) { return null; }
}
public class GameKitManager : MonoBehaviour {
    public static event Action<string> peerConnectedEvent;
    public static event Action<string> peerDisconnectedEvent;
    public static event Action peerPickerCancelledEvent;
}
// prime31 Flurry
public static class FlurryAnalytics {
    public static void startSession(string key) {}
    public static void setSessionReportsOnCloseEnabled(bool b) {}
    public static void setSessionReportsOnPauseEnabled(bool b) {}
    public static void setUserId(string id) {}
    public static void logEvent(string e, bool timed) {}
    public static void logEventWithParameters(string e, Dictionary<string,string> p, bool timed) {}
    public static void endTimedEvent(string e) {}
}
public class FlurryManager : MonoBehaviour {
    public static event Action<string> spaceDidDismissEvent;
    public static event Action<string> spaceWillLeaveApplicationEvent;
    public static event Action<string> spaceDidFailToRenderEvent;
    public static event Action<string> spaceDidFailToReceiveAdEvent;
    public static event Action<string> spaceDidReceiveAdEvent;
}

