/*
 * Wraps the Facebook Unity SDK for the scene. The component on the GameObject tagged "Scene" is
 * cached as a lazy singleton, and Start begins FB.Init. Login builds a permission scope and
 * reports back through caller callbacks. GetMyInfos and GetFriendListAppUser fill the public
 * myUser and friendListWithApp fields before calling their handlers; they, like InviteFriends, do
 * nothing when FB.IsLoggedIn is false. ShareThis posts Open Graph actions whose object URLs depend
 * on the server environment chosen in MEngine. The credits section opens a loading screen when a
 * pack is sent, closes it when a payment answer string is parsed, and parses price strings into
 * MEInAppPurchase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Facebook;
using BulkyPix.Unity;

public class BulkyFacebook : MonoBehaviour
{
    
    /////////////////////
    // ZONE VARS
    /////////////////////
    
    public string[] permissions;
    
    /// <summary>
    /// Filled by GetMyInfos from the decoded "me" response; it stays null until that call succeeds
    /// and is replaced on each later success.
    /// </summary>
    public MEFacebookUser myUser = null;
    
    /// <summary>
    /// Friends who use the app, merged by id across GetFriendListAppUser calls. Entries are only
    /// added or renamed there, so ClearFriendList is the only way to drop them.
    /// </summary>
    public List<MEFacebookFriend> friendListWithApp = new List<MEFacebookFriend>();
	
	public enum FacebookStatus_t { WAITING, FACEBOOK_WEBPAGE, OTHER_WEBPAGE}
	
	public static FacebookStatus_t status=FacebookStatus_t.WAITING;
    
    private static BulkyFacebook m_instance = null;
	
	private InAppProductData m_currentProduct = null;
	
	
	/////////////////////
	// ZONE CONSTANTS
	/////////////////////
	public const string SHARE_COMMAND_BEAT="beat";
	public const string SHARE_COMMAND_PASS="pass";
	public const string SHARE_COMMAND_LEARN="learn";
	public const string SHARE_COMMAND_JOIN="join";
	public const string SHARE_COMMAND_WIN="win";
	public const string SHARE_COMMAND_BECOME="become";
	
    /////////////////////
    // ZONE CALL UNITY
    /////////////////////
    
    public static BulkyFacebook Instance{
        get{
            // Looked up once on first access and cached; this assumes a GameObject tagged "Scene"
            // carries this component.
            if(m_instance == null)
                m_instance = GameObject.FindGameObjectWithTag("Scene").GetComponent<BulkyFacebook>();
            return m_instance;
        }
    }
    
    public bool isSessionValid
    {
        get
        {
            // Reads the SDK login flag on every access instead of keeping a copy, so it follows
            // logins and logouts made anywhere.
            return FB.IsLoggedIn;
        }
    }
    
    void Start() {

        // Starts SDK initialisation for this component; the completion callback InitSuccessful has
        // an empty body.
        FB.Init(InitSuccessful);
    }
    
    void InitSuccessful() {
        
    }
    
    /////////////////////
    // ZONE METHOD
    /////////////////////
    
    public void GetMyInfos(System.Action a_handlerInfos, System.Action a_handlerError=null){
        
        // Without a session neither handler is ever called, so a caller waiting on one of them
        // keeps waiting.
        if(isSessionValid)
        {
            FB.API("me", HttpMethod.GET, res =>
            {
                if(res.Error == null){
                    
                    // The response text is decoded with MiniJSON into a Hashtable and handed to
                    // MEFacebookUser.
                    myUser = new MEFacebookUser(MiniJSON.jsonDecode(res.Text) as Hashtable);
                    a_handlerInfos();
                }else{
                    if(a_handlerError!=null){
                        a_handlerError();
                    }
                }
                
            });
        }
    }
    
    public void ClearFriendList(){
        friendListWithApp.Clear();
    }
    
    public void GetFriendListAppUser(System.Action a_handlerFriends){
        
        if(isSessionValid)
        {
            
            // Merges the result into friendListWithApp: a friend whose uid is already listed gets
            // its name updated, otherwise a new entry is appended. For example, a list holding uid
            // 5 "Ann" and a response with 5 "Anna" and 7 "Bob" ends as 5 "Anna" and 7 "Bob".
            FacebookDelegate friendInfos = (FBResult a_friendInfos) =>
            {
                
                Hashtable hash = String.IsNullOrEmpty(a_friendInfos.Error) ? MiniJSON.jsonDecode (a_friendInfos.Text) as Hashtable : null;
                ArrayList friends = hash != null ? hash["data"] as ArrayList : null;
                // An error, or a response without a data array, still calls the handler and leaves
                // the list unchanged.
                if(friends == null){
                    a_handlerFriends();
                    return;
                }
                
                foreach (Hashtable friend in friends) {
                    
                    string idFriend = friend["uid"].ToString();
                    string nameFriend = friend["name"].ToString();
                    
                    bool found = false;
                    foreach(MEFacebookFriend mefbFriendCurrent in friendListWithApp){
                        
                        if(mefbFriendCurrent.id == idFriend){
                            mefbFriendCurrent.name = nameFriend;
                            found = true;
                            break;
                        }
                    }
                    
                    if(!found){
                        friendListWithApp.Add(new MEFacebookFriend(idFriend, nameFriend));
                    }
                }
                
                a_handlerFriends();
            };
            
            // FQL selecting only friends of the logged-in user whose is_app_user flag is 1; it is
            // URL-escaped before being put into the fql?q= path.
            string FQL = "select uid, name, is_app_user from user where uid in (select uid2 from friend where uid1=me()) and is_app_user=1";
            FB.API ("fql?q=" + WWW.EscapeURL(FQL) , Facebook.HttpMethod.GET,friendInfos);
        }
    }
    
    public void InviteFriends()
    {
		if(isSessionValid)
		{
			FB.AppRequest(
			"Chicken Fighters"
			);
		}
    }
    
    public void Login(System.Action a_handlerSucceeded, System.Action<string> a_handlerFailed=null)
    {
        // When a session already exists, the success handler is called directly and synchronously
        // with no null check, so it must be non-null on that path.
        if (!isSessionValid) {
            
            FacebookDelegate loginCallback = delegate(FBResult res) {
                
                // Success is judged by FB.IsLoggedIn after the callback, not by the result; the
                // failure handler receives the result's error string.
                if(FB.IsLoggedIn){
                    if(a_handlerSucceeded!=null){
                        a_handlerSucceeded();
                    }
                }else{
                    if(a_handlerFailed!=null){
                        a_handlerFailed(res.Error);
                    }
                }
            };
            
            // The base permissions always come first. Because scope starts non-empty, every extra
            // entry is appended after a comma, so permissions {"user_likes"} gives
            // "email,publish_actions,publish_stream,user_likes". Duplicates are not filtered.
            string scope = "email,publish_actions,publish_stream";
			if(permissions!=null) {
				foreach(string permission in permissions) {
					if(!string.IsNullOrEmpty(scope)) {
						scope+=",";
					}
					scope+=permission;
				}
			}
            FB.Login(scope, loginCallback);
            
        }else{
            a_handlerSucceeded();
        }
    }
    
    public void Logout(){
        
        FB.Logout();
    }

    
    /// <summary>
    /// Maps the server environment to the app namespace used in Open Graph action paths; an
    /// environment outside the three cases yields an empty string.
    /// </summary>
    public string GetAppNamespace()
    {
		string url=string.Empty;
		switch(MEngine.Instance.m_ServerEnv)
		{
			case MEngine.ServerEnv.DEV: // dev
				url="chickenfightersdev";
				break;
			case MEngine.ServerEnv.PP: // pp
				url="chickenfighterspp";
				break;
			case MEngine.ServerEnv.PROD: // prod
				url="chicken-fighters";
				break;
		}
        return url;
    }

	/// <summary>
	/// Picks the game server base for the environment and appends the Open Graph route; an
	/// unmatched environment returns only the route.
	/// </summary>
	public string GetServerOpenGraphUrl()
	{
		string url=string.Empty;
		switch(MEngine.Instance.m_ServerEnv)
		{
			case MEngine.ServerEnv.DEV: // dev
				url="http://dev.game-server.example";
				break;
			case MEngine.ServerEnv.PP: // pp
				url="http://pp.game-server.example";
				break;
			case MEngine.ServerEnv.PROD: // prod
				url="https://game-server.example";
				break;
		}
		return url+"/fbcredits/opengraph";
	}
	
	/// <summary>
	/// _args must hold at least three items: title, description, and a bool for explicit sharing; a
	/// non-bool third item makes the cast throw. Command "win" with true posts to
	/// "/me/&lt;namespace&gt;:win?fb:explicitly_shared=true", since bool.ToString gives "True"
	/// before lowering.
	/// </summary>
	public void ShareThis(string _command, params object[] _args)
	{
		string title=_args[0].ToString();
		string description=_args[1].ToString();
		bool explicitAction=(bool)_args[2];
		string url=GetServerOpenGraphUrl();
		string path="/me/"+GetAppNamespace()+":"+_command+"?fb:explicitly_shared="+explicitAction.ToString().ToLower();
		string opgProxy=string.Empty;
		WWWForm pars=new WWWForm();
		// Each command adds one object field. "beat" passes the title unchanged as a profile; the
		// others point at a server page with the title and description URL-escaped, and "join" and
		// "win" share the tournament page. An unknown command posts with no object field.
		switch(_command)
		{
			case SHARE_COMMAND_BEAT:
				pars.AddField("profile", title);
				break;
			case SHARE_COMMAND_PASS:
				pars.AddField("level", url+"/level.php?level="+WWW.EscapeURL(title)+"&description="+WWW.EscapeURL(description)+opgProxy);
				break;
			case SHARE_COMMAND_JOIN:
				pars.AddField("tournament", url+"/tournament.php?title="+WWW.EscapeURL(title)+"&description="+WWW.EscapeURL(description)+opgProxy);
				break;
			case SHARE_COMMAND_LEARN:
				pars.AddField("skill", url+"/skill.php?title="+WWW.EscapeURL(title)+"&description="+WWW.EscapeURL(description)+opgProxy);
				break;
			case SHARE_COMMAND_WIN:
				pars.AddField("tournament", url+"/tournament.php?title="+WWW.EscapeURL(title)+"&description="+WWW.EscapeURL(description)+opgProxy);
				break;
			case SHARE_COMMAND_BECOME:
				pars.AddField("category", url+"/category.php?title="+WWW.EscapeURL(title)+"&description="+WWW.EscapeURL(description)+opgProxy);
				break;
		}
		FacebookDelegate callback = (FBResult res) =>
        {
			if(!String.IsNullOrEmpty(res.Error))
			{
				;
			}
		}
		;
		// Posted without checking isSessionValid, unlike GetMyInfos and GetFriendListAppUser.
		FB.API(path, HttpMethod.POST, callback, pars);
		return;
	}
	
	/////////////////////
	// ZONE FACEBOOK'S CREDITS
	/////////////////////
	
	public void GetPendingPayments()
	{
	}



	public void SendPackToFacebookAPI(InAppProductData _product)
	{
		// Only opens the loading screen; in this class the screen is closed again by the
		// GetPaymentAnswer overloads.
		LoadingManager.instance.OpenLoadingScreen();
	}
	
	void GetPaymentAnswer()
	{
        // An answer without parameters is logged as an error and closes the loading screen without
        // granting anything.
        Debug.LogError("Payment answer is called without parameters !");
		LoadingManager.instance.CloseLoadingScreen(false);
	}

	void GetPaymentAnswer(string _result)
	{
		// Reads transactionId, status and products from a JSON string; any field that is absent
		// keeps the "vide" default.
		JSONInStream buffer= new JSONInStream(_result);
		string transactionId="vide";
		buffer.ContentOptional("transactionId",ref transactionId);
		string paymentStatus="vide";
		buffer.ContentOptional("status",ref paymentStatus);
		string proInfos="vide";
		
		buffer.ContentOptional("products",ref proInfos);
		
		CHICKEN_PRODUCT_ID packId=CHICKEN_PRODUCT_ID.NONE;
		if(proInfos!="vide")
		{
			// products is expected as a Facebook product id and an integer price separated by '|'.
			// Fewer parts or a non-integer price throws here, before the loading screen closes.
			string fproduct = proInfos.Split('|')[0];
			int FBprice = int.Parse(proInfos.Split('|')[1]);

            
			if(fproduct!=string.Empty){

                // Matches the Facebook product id against the credits product list; no match
                // leaves packId at NONE, so nothing is granted.
                InAppProductData productData = MEInAppPurchase.Instance.m_FBCreditsIds.Find(delegate(InAppProductData obj) { 
                    return obj.m_facebookId == fproduct; 
                });
                
                if(productData != null){
                    packId = productData.m_id;
                }
            }
            
            
			if(packId!=CHICKEN_PRODUCT_ID.NONE)
			{
				// Grants the pack, tells the hosting page through Application.ExternalCall that
				// the transaction was treated, then shows a confirmation popup.
				ChickenPacks.handlePack(packId);
				Application.ExternalCall("Facebook.Payments.transactionState", "treated", transactionId);
				MEMenu.AddPopup(UTextManager.GetText("txt__Congratulation"),UTextManager.GetText("txt__ValidPayment"),MEPopupType.Alert);
			}
		}
		
		// Reached on every path that does not throw, including unknown products and a missing
		// products field.
		LoadingManager.instance.CloseLoadingScreen(false);
		
	}
    public void AskProductsPrice()
    {
    }
    
	void GivePriceProducts(string _result)
	{
		// Expects entries separated by ';', each written as product id '|' price, so "a|1;b|2"
		// sets two prices. An entry without '|' throws on informations[1].
		string[] productsInfos=_result.Split(';');
		foreach(string productInfo in productsInfos)
		{
			string[] informations=productInfo.Split('|');
			MEInAppPurchase.Instance.SetPriceFacebookProduct(informations[0],informations[1]);
		}
	}
}
