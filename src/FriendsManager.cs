using BulkyPix.Unity;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

#region Etats

/// <summary>
/// Load state of the shown list: requests set WAIT_LOAD, each parse callback sets LOADED and the
/// shared error handler sets NONE; the OnGUI methods show the loading label for both NONE and
/// WAIT_LOAD.
/// </summary>
public enum STATE_FRIENDSLIST
{
	NONE,
	WAIT_LOAD,
	LOADED,
}

#endregion

/*
 * Classe principale du gestionaire Friends
 * Seul le scriptable peut le faire instancier ( tout les menus )
 */
public class FriendsManager : MonoBehaviour
{
	private MEFacebookFriend m_current_friend;
	/// <summary>
	/// Friends who also use the app, copied from BulkyFacebook.friendListWithApp and sent to the
	/// server to fetch their chickens.
	/// </summary>
	private List<MEFacebookFriend> m_friends_list;
	/// <summary>
	/// Rewritten every frame by OnGUIShowSelectedFriendChicken from m_selected and
	/// m_selectedChicken, and null when either index is out of range; canShowFightButton tests it.
	/// </summary>
	private Chicken m_current_selected_chicken;
	
	private STATE_FRIENDSLIST m_state_friendslist;
	/// <summary>
	/// Kept from inviteFriend until onInvitationFriend, so the nickname typed into the popup can be
	/// read from its m_field after the player confirms.
	/// </summary>
	private MEPopup m_invitation_popup;

    #region Datas
    /// <summary>
    /// Internal friends keyed by server uid, replaced by a new dictionary on each
    /// onFriendsChickensReturn.
    /// </summary>
    private Dictionary<string, FriendsDatas> m_other_friends_data = new Dictionary<string, FriendsDatas>();
	/// <summary>
	/// Facebook friends keyed by Facebook id; loadAnImage looks up the nickname here when a picture
	/// download ends.
	/// </summary>
	private Dictionary<string, FriendsDatas>	m_fb_friends_data = new Dictionary<string, FriendsDatas>();

    //Les datas au centre pour faire les lists dynamiques
    private List<FriendsDatas> m_datas_other_content = new List<FriendsDatas>();
    /// <summary>
    /// Nickname to picture, the form passed to MEGUIList.GUIList; every internal friend gets
    /// m_empty_picture.
    /// </summary>
    private Dictionary<string, Texture2D> m_datas_other_description = new Dictionary<string, Texture2D>();
    private List<FriendsDatas> m_datas_fb_content = new List<FriendsDatas>();
    /// <summary>
    /// Nickname to picture for Facebook friends; each entry starts as m_empty_picture and
    /// loadAnImage replaces it with the downloaded texture.
    /// </summary>
    private Dictionary<string, Texture2D> m_datas_fb_description = new Dictionary<string, Texture2D>();
	/// <summary>
	/// Received and sent invitations, listed by nickname in request mode; setTypeOfList and the
	/// invitation result handlers replace both lists before reloading.
	/// </summary>
	private List<FriendsDatas> m_datas_request_content = new List<FriendsDatas>();
    private List<string> m_datas_request_description = new List<string>();
	private List<FriendsDatas> m_datas_send_request_content = new List<FriendsDatas>();
    private List<string> m_datas_send_request_description = new List<string>();
    #endregion

	/// <summary>
	/// Which list is on screen; the OnGUI, canShow, HasFriendSelected and GetListFriend methods all
	/// branch on it.
	/// </summary>
	STATE_CURRENT_FRIENDSLIST m_current_state = STATE_CURRENT_FRIENDSLIST.FRIENDSLIST_INTERNAL;
	private static FriendsManager m_instance;
    /// <summary>
    /// Indices written back by the GUI lists. The internal and Facebook lists share m_selected, and
    /// setTypeOfList does not reset it, so the OnGUI methods compare it with the list count before
    /// indexing.
    /// </summary>
    int m_selected = 0, m_selectedChicken = 0, m_selectedRequest = 0, m_selectedSendedRequest = 0;
    /// <summary>
    /// -1 means no accessory is chosen for a gift; SetAccessoryGift sets it, and QuitGiftPage or a
    /// successful gift sets it back to -1.
    /// </summary>
    int m_AccessoryGift = -1;
	FriendsDatas m_current_request;
	FriendsDatas m_current_sendedRequest;
	
	/// <summary>
	/// Placeholder picture for every internal friend, and for each Facebook friend until that
	/// friend's download ends.
	/// </summary>
	public Texture2D m_empty_picture;
	/// <summary>
	/// scrollPositionList1 goes with the friend or received-invitation list and scrollPositionList2
	/// with the chicken or sent-invitation list.
	/// </summary>
	Vector2 scrollPositionList1 = Vector2.zero, scrollPositionList2 = Vector2.zero, scrollPositionList3 = Vector2.zero;
	/* Singleton Pattern */
	public static FriendsManager Instance {
		get{ return m_instance; }
		// Only the first assignment sticks: once an instance is stored, later Awake calls leave it
		// in place.
		set { if( m_instance == null )m_instance = value; }
	}

	void Awake ()
	{
		Instance = this;
	}

	public void Start()
	{
		// MEGUIList.m_onSelectionList is a static field, so the manager whose Start runs last sets
		// the handler.
		MEGUIList.m_onSelectionList = OnFriendSelection;
	}

	// Procedure d'initialisation initFriendsList
	public void initFriendsList( STATE_CURRENT_FRIENDSLIST askState = STATE_CURRENT_FRIENDSLIST.FRIENDSLIST_INTERNAL )
	{
		 // Unlike setTypeOfList, this opens no loading popup and keeps the current requests. In
		 // internal mode it sends both the Facebook friend request (when a session is valid) and
		 // the server request, so either parse callback may set LOADED first.
		 m_current_state = askState;
		m_state_friendslist = STATE_FRIENDSLIST.WAIT_LOAD;
		m_current_friend = null;
		m_current_selected_chicken = null;

		if( m_current_state == STATE_CURRENT_FRIENDSLIST.FRIENDSLIST_INTERNAL || m_current_state == STATE_CURRENT_FRIENDSLIST.FRIENDSLIST_FACEBOOK )
		{
		    if( BulkyFacebook.Instance.isSessionValid )
		    {
		        BulkyFacebook.Instance.GetFriendListAppUser( getFriendsChicken );
		    }
		}

		// remplissage de m_other_friends_data depuis la base
		if( m_current_state == STATE_CURRENT_FRIENDSLIST.FRIENDSLIST_INTERNAL )
		{
			HttpRequests.getNormalFriendsChickens( onFriendsChickensReturn, onErrorFriendChickenReturn );
		}
	}

	/// <summary>
	/// Callback given to Login by setTypeOfList: once logged in, it fetches the player's own
	/// Facebook data and then runs requestFriendsChicken.
	/// </summary>
	void initFBInfos()
	{
		if( BulkyFacebook.Instance.isSessionValid )
		{
			BulkyFacebook.Instance.GetMyInfos( requestFriendsChicken );
		}
	}

	/// <summary>
	/// The friend list request at the end goes out whatever the player answers, because the
	/// association popup only calls back into onAcceptAssociate.
	/// </summary>
	void requestFriendsChicken()
	{
		// si on est connecte a FB mais pas connecte a la base KSK en tant que compte FB associe
		if( BulkyFacebook.Instance.isSessionValid && CFMain.Instance.isAuthentified() && MEProfile.FacebookID == "-1" )
		{
            MEMenu.AddPopup(UTextManager.GetText("txt__AssociateAccount"),UTextManager.GetText("txt__AssociateMessage"),
				MEPopupType.Confirm,onAcceptAssociate);
		}
		BulkyFacebook.Instance.GetFriendListAppUser(getFriendsChicken);
	}

	void onAcceptAssociate( bool a_accept )
	{
		// Declining, or a session that ended while the popup was open, sends nothing.
		if( BulkyFacebook.Instance.isSessionValid && a_accept )
		{
			// A failed link goes through the shared friend-list error handler, so it also shows
			// the no-friends alert and sets the state to NONE.
			HttpRequests.AssociateAuthFB( BulkyFacebook.Instance.myUser.id, onReturnAcceptAssociate, onErrorFriendChickenReturn );
		}
	}

	void onReturnAcceptAssociate( string a_ret )
	{
        
	}

	/// <summary>
	/// Callback of GetFriendListAppUser: it reads the list BulkyFacebook filled and asks the server
	/// for those friends' chickens.
	/// </summary>
	void getFriendsChicken()
	{
		m_friends_list = BulkyFacebook.Instance.friendListWithApp;

		getChickenForFriend( );
	}

	/// <summary>
	/// Builds the Graph API picture address for a Facebook id; loadAnImage downloads it.
	/// </summary>
	string getProfileUrlWithID( string a_fb_id )
	{
		return "https://graph.facebook.com/" + a_fb_id + "/picture";
	}

	void getChickenForFriend( )
	{
		// With no Facebook list, nothing is requested and the state stays as it was.
		if( m_friends_list != null )
		{
			HttpRequests.getFBFriendsChickens( m_friends_list, onFBFriendChickenReturn, onErrorFriendChickenReturn );
		}
	}

    /// <summary>
    /// Parses the internal friend reply: each record holds uid, nickname and optional chicken XML.
    /// It rebuilds the uid dictionary and the two GUI collections, marks the list LOADED and closes
    /// interface 5, the one that setTypeOfList's loading popup precedes.
    /// </summary>
    void onFriendsChickensReturn( string a_data )
    {
		// New objects instead of Clear, so a list that GetListFriend already handed out keeps the
		// old contents.
		m_other_friends_data = new Dictionary<string, FriendsDatas>();

        // reset datas for GUI list
		m_datas_other_content = new List<FriendsDatas>();
        m_datas_other_description = new Dictionary<string, Texture2D>();
        
        string[] datas = a_data.Split('\u0003');

        foreach (string data in datas)
        {
            string[] vars = data.Split('\u0002');

            // A record needs at least uid and nickname; a repeated uid overwrites the earlier
            // entry's nickname and chickens.
            if (vars.Length > 1)
            {
                string uid = vars[0];
                string nickname = vars[1];

				// store in memory
				if(!m_other_friends_data.ContainsKey(uid))
					m_other_friends_data.Add(uid,new FriendsDatas());

				m_other_friends_data[uid].m_uid = uid;
				m_other_friends_data[uid].m_nickname = nickname;
				m_other_friends_data[uid].m_chickens = new List<Chicken>();

				// Only a friend whose third field holds non-blank chicken XML reaches the GUI
				// collections below; one without it stays only in m_other_friends_data.
				if(vars.Length > 2 && vars[2].Trim().Length > 0)
				{
					System.Xml.XmlDocument doc = MEData.LoadXML(vars[2].Trim(),false);

					foreach(System.Xml.XmlNode node in doc.GetElementsByTagName("chicken"))
					{
						// Each chicken is added first and then filled from its node through the
						// last index of the list.
						m_other_friends_data[uid].m_chickens.Add(new Chicken(false));
						m_other_friends_data[uid].m_chickens[m_other_friends_data[uid].m_chickens.Count - 1].SetFromXmlNode(node);
					}

	                // stock name and friend ID for next use
	                if (!m_datas_other_content.Exists(obj => obj.m_uid == uid)) // check doubly
	                    m_datas_other_content.Add(m_other_friends_data[uid]);

	                // Keyed by nickname, so a second friend with a nickname already present adds
	                // nothing here while still being added to m_datas_other_content.
	                if (!m_datas_other_description.ContainsKey(m_other_friends_data[uid].m_nickname)) // check doubly
	                    m_datas_other_description.Add(m_other_friends_data[uid].m_nickname, m_empty_picture);
				}
            }
        }

		m_state_friendslist = STATE_FRIENDSLIST.LOADED;
        PopupManager.instance.CloseInterface(5);
    }

	/// <summary>
	/// Parses the Facebook friend reply: each record holds Facebook id, uid, nickname and optional
	/// chicken XML. It rebuilds the dictionary and GUI collections, starts one picture download per
	/// new nickname and marks the list LOADED.
	/// </summary>
	void onFBFriendChickenReturn( string a_data )
	{
		m_fb_friends_data = new Dictionary<string, FriendsDatas>();

        // reset datas for GUI list
        m_datas_fb_content = new List<FriendsDatas>();
        m_datas_fb_description = new Dictionary<string, Texture2D>();

		string[] datas = a_data.Split( '\u0003' );
		
		foreach( string data in datas )
		{
			string[] vars = data.Split( '\u0002' );

			// Records with fewer than three fields are skipped, and a repeated Facebook id keeps
			// its first record because of the continue below.
			if( vars.Length > 2 )
			{
				string fid = vars[0];
				string uid = vars[1];
				string nickname = vars[2];

				if(m_fb_friends_data.ContainsKey(fid))
					continue;


				// store in memory
				m_fb_friends_data.Add(fid,new FriendsDatas());
				m_fb_friends_data[fid].m_fid = fid;
				m_fb_friends_data[fid].m_uid = uid;
				m_fb_friends_data[fid].m_nickname = nickname;
				m_fb_friends_data[fid].m_chickens = new List<Chicken>();

				if(vars.Length > 3 && vars[3].Trim().Length > 0)
				{
					System.Xml.XmlDocument doc = MEData.LoadXML(vars[3],false);
				
				
					foreach(System.Xml.XmlNode node in doc.GetElementsByTagName("chicken") )
					{
						Chicken tmp = new Chicken(false);
						tmp.SetFromXmlNode(node);
						// Chickens whose CATEGORY is NONE after parsing are dropped, so a friend
						// may end up with an empty chicken list.
						if(tmp.CATEGORY != Category.NONE)
						{
							m_fb_friends_data[fid].m_chickens.Add(tmp);
						}

					}
				}

				// stock name and friend ID for next use
				if(!m_datas_fb_content.Contains(m_fb_friends_data[fid]))
					m_datas_fb_content.Add(m_fb_friends_data[fid]);

                if (!m_datas_fb_description.ContainsKey(m_fb_friends_data[fid].m_nickname))
                {
                    m_datas_fb_description.Add(m_fb_friends_data[fid].m_nickname, m_empty_picture);
					// The placeholder just added stays until the coroutine finishes, and only the
					// first friend with a given nickname starts a download.
					StartCoroutine(loadAnImage(getProfileUrlWithID(fid),fid));
                }
			}

			
		}
		m_state_friendslist = STATE_FRIENDSLIST.LOADED;
	}

	/// <summary>
	/// Waits for the WWW download, then stores its texture under the nickname found from the
	/// Facebook id in m_fb_friends_data as it is at completion time.
	/// </summary>
	private IEnumerator loadAnImage( string a_url, string a_uid )
	{
		WWW mwww = new WWW( a_url );

		yield return mwww;

		m_datas_fb_description[m_fb_friends_data[a_uid].m_nickname] = mwww.texture;
	}

    /// <summary>
    /// Shared error callback for every friend, invitation and link request: sets NONE so the GUI
    /// shows the loading label, closes interface 5 and shows the no-friends alert.
    /// </summary>
    void onErrorFriendChickenReturn(string a_error)
    {
        m_state_friendslist = STATE_FRIENDSLIST.NONE;
        PopupManager.instance.CloseInterface(5);
		MEMenu.AddPopup(string.Empty, UTextManager.GetText("txt__nofriends"), MEPopupType.Alert);
    }

	public void setTypeOfList( STATE_CURRENT_FRIENDSLIST a_type )
	{
		
		// The loading popup opens first; in internal mode onFriendsChickensReturn or the error
		// handler closes interface 5, and in Facebook mode both branches close it at once.
		MEMenu.AddPopup(UTextManager.GetText("txt__Loading"), UTextManager.GetText("txt__PleaseWait"), MEPopupType.Load, (MEAction)null);
		m_current_state = a_type;

		switch( m_current_state )
		{
			case STATE_CURRENT_FRIENDSLIST.FRIENDSLIST_INTERNAL :
				m_state_friendslist = STATE_FRIENDSLIST.WAIT_LOAD;
				m_current_friend = null;
				m_current_selected_chicken = null;
				m_current_request = null;
				m_current_sendedRequest = null;
				
				// remplissage de m_other_friends_data depuis la base
				HttpRequests.getNormalFriendsChickens( onFriendsChickensReturn, onErrorFriendChickenReturn );
				break;

			case STATE_CURRENT_FRIENDSLIST.FRIENDSLIST_FACEBOOK :
				m_state_friendslist = STATE_FRIENDSLIST.WAIT_LOAD;
				m_current_friend = null;
				m_current_selected_chicken = null;
				m_current_request = null;
				m_current_sendedRequest = null;

				if( BulkyFacebook.Instance != null && BulkyFacebook.Instance.isSessionValid )
				{
					PopupManager.instance.CloseInterface(5);
					requestFriendsChicken();
				}
				else {
                    PopupManager.instance.CloseInterface(5);
                    // Without a session, this logs in first and continues through initFBInfos and
                    // requestFriendsChicken.
                    BulkyFacebook.Instance.Login(initFBInfos);
				}
				break;

			case STATE_CURRENT_FRIENDSLIST.FRIENDSLIST_REQUEST :
				m_state_friendslist = STATE_FRIENDSLIST.WAIT_LOAD;
				m_current_friend = null;
				m_current_selected_chicken = null;
				m_current_request = null;
				m_current_sendedRequest = null;
				m_datas_request_content = new List<FriendsDatas>();
				m_datas_send_request_content = new List<FriendsDatas>();
				
				// remplissage de m_my_request depuis la base
				HttpRequests.getInvitations( onInvitationReceived, onErrorFriendChickenReturn );
				// Two requests in flight: each callback sets LOADED, so the state turns LOADED
				// when the first of the two returns.
				HttpRequests.getSendedInvitations( onSendedInvitationReceived, onErrorFriendChickenReturn );
				break;

			default :
				break;
		}
	}

	/// <summary>
	/// Rebuilds the received-invitation list from uid and nickname records; records with one field,
	/// such as the empty one left by a trailing separator, are skipped.
	/// </summary>
	void onInvitationReceived( string a_data )
	{
		m_datas_request_content = new List<FriendsDatas> ();

		string[] datas = a_data.Split( '\u0003' );
		
		foreach( string data in datas )
		{
			string[] vars = data.Split( '\u0002' );
			
			if( vars.Length > 1 )
			{
				string uid = vars[0];
				string nickname = vars[1];

				// store in memory
				FriendsDatas newFriend = new FriendsDatas();
				newFriend.m_uid = uid;
				newFriend.m_nickname = nickname;
				m_datas_request_content.Add( newFriend );
			}
		}
		m_state_friendslist = STATE_FRIENDSLIST.LOADED;
	}


	/// <summary>
	/// Only the first record of the reply is shown. An empty reply splits into one empty field and
	/// returns before any popup. Answering the popup either way calls CheckInvitations again, so
	/// pending invitations come up one popup at a time.
	/// </summary>
	void InvitationPopup( string a_data )
	{
		m_datas_request_content = new List<FriendsDatas> ();
		
		string[] datas = a_data.Split( '\u0003' );

		if(datas.Length > 0)
		{
			string[] data = datas[0].Split( '\u0002' );

			if( data.Length <= 1 )
				return;

			string uid =data[0];
			string nickname = data[1];
			
			// store in memory
			FriendsDatas newFriend = new FriendsDatas();
			newFriend.m_uid = uid;
			newFriend.m_nickname = nickname;
		
			// The nickname replaces the {login} token in the localized message; uid is captured by
			// the lambda for the answer request.
			MEMenu.AddPopup(UTextManager.GetText("txt__InvitationReceived"), UTextManager.GetText("txt__InvitedMessage").Replace("{login}",nickname),
				MEPopupType.Confirm,(bool a_accept)=>{ HttpRequests.answerInvitations( uid, a_accept,
				(string a_result)=>{ CheckInvitations();}, (string a_error) => {} ); } );
		
		}
	}

	/// <summary>
	/// Errors are ignored here, so a failed check shows nothing.
	/// </summary>
	public void CheckInvitations ()
	{
		HttpRequests.getInvitations( InvitationPopup, (string a_error)=>{}  );
	}

	void onSendedInvitationReceived( string a_data )
	{
		m_datas_send_request_content = new List<FriendsDatas> ();
		
		string[] datas = a_data.Split( '\u0003' );
		
		foreach( string data in datas )
		{
			string[] vars = data.Split( '\u0002' );
			
			if( vars.Length > 1 )
			{
				string uid = vars[0];
				string nickname = vars[1];
				
				// store in memory
				FriendsDatas newFriend = new FriendsDatas();
				newFriend.m_uid = uid;
				newFriend.m_nickname = nickname;
				m_datas_send_request_content.Add( newFriend );
			}
		}
		m_state_friendslist = STATE_FRIENDSLIST.LOADED;
	}

    public bool isCurrentState(STATE_CURRENT_FRIENDSLIST a_type)
    {
        return m_current_state == a_type;
    }

	/// <summary>
	/// True only in request mode once OnGUIShowFriendList has stored a received invitation; the
	/// sent-invitation check below works the same way through OnGUIShowFriendsChicken.
	/// </summary>
	public bool canShowRequestButton()
	{
		return isCurrentState( STATE_CURRENT_FRIENDSLIST.FRIENDSLIST_REQUEST ) && m_current_request != null;
	}

	public bool canShowSendedRequestButton()
	{
		return isCurrentState( STATE_CURRENT_FRIENDSLIST.FRIENDSLIST_REQUEST ) && m_current_sendedRequest != null;
	}

    /// <summary>
    /// Needs a chicken picked in the internal or Facebook list by OnGUIShowSelectedFriendChicken.
    /// </summary>
    public bool canShowFightButton()
    {
        return ( isCurrentState( STATE_CURRENT_FRIENDSLIST.FRIENDSLIST_FACEBOOK ) || isCurrentState( STATE_CURRENT_FRIENDSLIST.FRIENDSLIST_INTERNAL ) ) && m_current_selected_chicken != null;
    }
	
	public void inviteFriend()
	{
		// The popup reference is kept so onInvitationFriend can read the typed nickname.
		m_invitation_popup = MEMenu.AddPopup("Invite A friend","Enter his Nickname:", MEPopupType.Ask, onInvitationFriend);
	}

	public void InviteFacebookFriend( FriendsDatas _friend )
	{

	}

	public void onInvitationFriend( bool a_answer )
	{
		if( a_answer )
		{
			// The nickname is read and the reference cleared before the request goes out.
			string field = m_invitation_popup.m_field;
			m_invitation_popup = null;
			
			HttpRequests.inviteFriend( field, onRequestInvitationFriend, onErrorFriendChickenReturn );
		}
	}
	
	public void onRequestInvitationFriend( string a_data )
	{
		// Only the exact reply "ok" refreshes; any other reply leaves the lists and state
		// unchanged. The accept, refuse and cancel handlers below follow the same pattern.
		if(a_data.CompareTo("ok") == 0)
		{
			MEMenu.AddPopup("Invitation","Invitation Sended", MEPopupType.Notif);
			
			// Same reset-and-reload as request mode in setTypeOfList: the selection is cleared and
			// both invitation lists are fetched again.
			m_state_friendslist = STATE_FRIENDSLIST.WAIT_LOAD;
			m_current_friend = null;
			m_current_selected_chicken = null;
			m_current_request = null;
			m_current_sendedRequest = null;
			m_datas_request_content = new List<FriendsDatas> ();
			m_datas_send_request_content = new List<FriendsDatas> ();
			
			// remplissage de m_my_request depuis la base
			HttpRequests.getInvitations( onInvitationReceived, onErrorFriendChickenReturn );
			HttpRequests.getSendedInvitations( onSendedInvitationReceived, onErrorFriendChickenReturn );
		}
	}
	
	public void acceptInvitation ()
	{
		if( m_current_request != null )
		{
			// Uses the received invitation stored by OnGUIShowFriendList; with none selected
			// nothing is sent.
			HttpRequests.answerInvitations( m_current_request.m_uid, true, onReturnInvitation, onErrorFriendChickenReturn );
		}
	}
	
	public void onReturnInvitation( string a_data )
	{
		if(a_data.CompareTo("ok") == 0)
		{
			MEMenu.AddPopup("Invitation","Invitation Accept", MEPopupType.Notif);
			
			m_state_friendslist = STATE_FRIENDSLIST.WAIT_LOAD;
			m_current_friend = null;
			m_current_selected_chicken = null;
			m_current_request = null;
			m_current_sendedRequest = null;
			m_datas_request_content = new List<FriendsDatas> ();
			m_datas_send_request_content = new List<FriendsDatas> ();
			
			// remplissage de m_my_request depuis la base
			HttpRequests.getInvitations( onInvitationReceived, onErrorFriendChickenReturn );
			HttpRequests.getSendedInvitations( onSendedInvitationReceived, onErrorFriendChickenReturn );
		}
	}
	
	public void refuseInvitation ()
	{
		if( m_current_request != null )
			HttpRequests.answerInvitations( m_current_request.m_uid, false, onRefuseInvitation, onErrorFriendChickenReturn );
	}

	public void onRefuseInvitation( string a_data )
	{
		if(a_data.CompareTo("ok") == 0)
		{
			MEMenu.AddPopup("Invitation","Invitation Refused", MEPopupType.Notif);
			
			m_state_friendslist = STATE_FRIENDSLIST.WAIT_LOAD;
			m_current_friend = null;
			m_current_selected_chicken = null;
			m_current_request = null;
			m_current_sendedRequest = null;
			m_datas_request_content = new List<FriendsDatas> ();
			m_datas_send_request_content = new List<FriendsDatas> ();
			
			// remplissage de m_my_request depuis la base
			HttpRequests.getInvitations( onInvitationReceived, onErrorFriendChickenReturn );
			HttpRequests.getSendedInvitations( onSendedInvitationReceived, onErrorFriendChickenReturn );
		}
	}
	
	public void cancelInvitation ()
	{
		if( m_current_sendedRequest != null )
			HttpRequests.cancelInvitations( m_current_sendedRequest.m_uid, onCancelInvitation, onErrorFriendChickenReturn );
	}
	
	public void onCancelInvitation( string a_data )
	{
		if(a_data.CompareTo("ok") == 0)
		{
			MEMenu.AddPopup("Invitation","Invitation Cancelled", MEPopupType.Notif);
			
			m_state_friendslist = STATE_FRIENDSLIST.WAIT_LOAD;
			m_current_friend = null;
			m_current_selected_chicken = null;
			m_current_request = null;
			m_current_sendedRequest = null;
			m_datas_request_content = new List<FriendsDatas> ();
			m_datas_send_request_content = new List<FriendsDatas> ();
			
			// remplissage de m_my_request depuis la base
			HttpRequests.getInvitations( onInvitationReceived, onErrorFriendChickenReturn );
			HttpRequests.getSendedInvitations( onSendedInvitationReceived, onErrorFriendChickenReturn );
		}
	}

	/// <summary>
	/// Starts a fight of type DEATH_FRIENDS between the player's current chicken and a friend's
	/// chicken. The fight type is set before the request, whatever the reply. A reply of
	/// "not_enough_energy" starts nothing, any other reply is parsed as XML for StartFight, and
	/// errors are ignored.
	/// </summary>
	public void BulkyDeathLaunch( int _friendId, int _chickenId, List<int> my_weaponIds )
	{
		SelectOpponent.Instance.m_currentFightType = FightType.DEATH_FRIENDS;
			
		// start fight against chicken WITH HTTP
		HttpRequests.deathFight( ChickenManager.Instance.CurrentChicken.m_stats[ChickenStat.id], my_weaponIds, _friendId, _chickenId, (string a_result)=> {
		
			if( a_result != "not_enough_energy" )
			{
				ChickenManager.Instance.ParticipateFight(false);
				
				ChickenFight.Instance.StartFight( MEData.LoadXML(a_result,false) );
			}
		}, (string a_error)=>{} );
	}
	
	/// <summary>
	/// Same flow as BulkyDeathLaunch with the fight type MULTI_FRIENDLY and HttpRequests.fight.
	/// </summary>
	public void BulkyBattleLaunch ( int _friendId, int _chickenId, List<int> my_weaponIds )
	{
		SelectOpponent.Instance.m_currentFightType = FightType.MULTI_FRIENDLY;
		
		// start fight against chicken WITH HTTP
		HttpRequests.fight( ChickenManager.Instance.CurrentChicken.m_stats[ChickenStat.id], my_weaponIds, _friendId, _chickenId, (string a_result)=> {
			
			if( a_result != "not_enough_energy" )
			{
				ChickenManager.Instance.ParticipateFight(false);
				
				ChickenFight.Instance.StartFight( MEData.LoadXML(a_result,false) );
			}
		}, (string a_error)=>{} );
	}

    #region GUIs Functions
    /// <summary>
    /// Runs one frame step later, after the loading popup from OnFriendSelection has been added,
    /// then sends the chickens to SelectOpponent and closes interface 5.
    /// </summary>
    public IEnumerator triggerSelection( int a_selection )
	{
        yield return new WaitForEndOfFrame();
		// This indexes the Facebook list while it is on screen, and the internal list otherwise.
		List<FriendsDatas> list = isCurrentState( STATE_CURRENT_FRIENDSLIST.FRIENDSLIST_FACEBOOK ) ? m_datas_fb_content : m_datas_other_content;
		SelectOpponent.Instance.SetOpponentList( list[a_selection].m_chickens );
        PopupManager.instance.CloseInterface(5);
    }

    public void OnFriendSelection(int a_selection)
    {
		// Does nothing while the active page's name starts with "Gift".
		if( !MEMenu.pageActive.name.StartsWith("Gift") )
		{
			MEMenu.AddPopup(UTextManager.GetText("txt__Loading"), UTextManager.GetText("txt__PleaseWait"), MEPopupType.Load, (MEAction)null);
        	StartCoroutine( triggerSelection(a_selection) );
		}
    }

	/// <summary>
	/// Draws the left-hand list for the current mode and returns a_rect unchanged. In request mode
	/// it also refreshes m_current_request every frame from the selected index.
	/// </summary>
	public Rect OnGUIShowFriendList( Rect a_rect )
	{
		if( m_current_state == STATE_CURRENT_FRIENDSLIST.FRIENDSLIST_INTERNAL )
		{
			if(m_state_friendslist == STATE_FRIENDSLIST.WAIT_LOAD  || m_state_friendslist == STATE_FRIENDSLIST.NONE)
			{
				GUILayout.Label( UTextManager.GetText("txt__Loading") );
			}
			else
			{
				// Internal and Facebook modes both write into m_selected.
				m_selected = MEGUIList.GUIList( m_datas_other_description, m_selected, scrollPositionList1, a_rect );
			}
		}
		else if( m_current_state == STATE_CURRENT_FRIENDSLIST.FRIENDSLIST_FACEBOOK )
		{
			if(m_state_friendslist == STATE_FRIENDSLIST.WAIT_LOAD  || m_state_friendslist == STATE_FRIENDSLIST.NONE)
			{
				GUILayout.Label( UTextManager.GetText("txt__Loading") );
			}
			else
			{
                m_selected = MEGUIList.GUIList(m_datas_fb_description, m_selected, scrollPositionList1, a_rect);
			}
		}
		else if( m_current_state == STATE_CURRENT_FRIENDSLIST.FRIENDSLIST_REQUEST )
		{
			if(m_state_friendslist == STATE_FRIENDSLIST.WAIT_LOAD  || m_state_friendslist == STATE_FRIENDSLIST.NONE)
			{
				GUILayout.Label( UTextManager.GetText("txt__Loading") );
			}
			else
			{
				List<GUIContent> gc = new List<GUIContent>();
				foreach(FriendsDatas src in m_datas_request_content)
				{
					gc.Add(new GUIContent(src.m_nickname));
				}
				m_selectedRequest = MEGUIList.GUIList( gc.ToArray(), m_selectedRequest, scrollPositionList1, a_rect );
				// An index past the end, for example 2 in a list of two, leaves m_current_request
				// as it was, which is null just after a reload.
				if(m_selectedRequest < m_datas_request_content.Count)
					m_current_request = m_datas_request_content[m_selectedRequest];
			}
		}
		return a_rect;
	}

	/// <summary>
	/// Draws the chickens of the friend at m_selected as "name LVL:n" entries, or the sent
	/// invitations in request mode; it returns early when m_selected is past the end of the list.
	/// </summary>
	public Rect OnGUIShowFriendsChicken( Rect a_rect )
	{
		if( m_current_state == STATE_CURRENT_FRIENDSLIST.FRIENDSLIST_INTERNAL )
		{
			if(m_state_friendslist == STATE_FRIENDSLIST.WAIT_LOAD  || m_state_friendslist == STATE_FRIENDSLIST.NONE)
			{
				GUILayout.Label( UTextManager.GetText("txt__Loading") );
			}
			else
			{
				FriendsDatas friend = null;
				if( m_selected >= m_datas_other_content.Count )
					return a_rect;
				friend = m_datas_other_content[m_selected];

				if(friend != null)
				{
					List<GUIContent> gc = new List<GUIContent>();
					foreach( Chicken chick in friend.m_chickens )
					{
						gc.Add( new GUIContent(chick.m_name + " LVL:" + chick.m_stats[ChickenStat.level]) );
					}
					// m_selectedChicken is not reset when m_selected changes, so
					// OnGUIShowSelectedFriendChicken checks it against the new friend's chicken
					// count.
					m_selectedChicken = MEGUIList.GUIList( gc.ToArray(), m_selectedChicken, scrollPositionList2, a_rect );
				}
			}
		}
		else if( m_current_state == STATE_CURRENT_FRIENDSLIST.FRIENDSLIST_FACEBOOK )
		{
			if(m_state_friendslist == STATE_FRIENDSLIST.WAIT_LOAD  || m_state_friendslist == STATE_FRIENDSLIST.NONE)
			{
				GUILayout.Label( UTextManager.GetText("txt__Loading") );
			}
			else
			{
				FriendsDatas friend = null;
				if( m_selected >= m_datas_fb_content.Count )
					return a_rect;
				friend = m_datas_fb_content[m_selected];

				if(friend != null)
				{
					List<GUIContent> gc = new List<GUIContent>();
					foreach( Chicken chick in friend.m_chickens )
					{
						gc.Add( new GUIContent(chick.m_name + " LVL:" + chick.m_stats[ChickenStat.level]) );
					}
					m_selectedChicken = MEGUIList.GUIList( gc.ToArray(), m_selectedChicken, scrollPositionList2, a_rect );
				}
			}
		}
		else if( m_current_state == STATE_CURRENT_FRIENDSLIST.FRIENDSLIST_REQUEST )
		{
			if(m_state_friendslist == STATE_FRIENDSLIST.WAIT_LOAD  || m_state_friendslist == STATE_FRIENDSLIST.NONE)
			{
				GUILayout.Label( UTextManager.GetText("txt__Loading") );
			}
			else
			{
				List<GUIContent> gc = new List<GUIContent>();
				foreach(FriendsDatas src in m_datas_send_request_content)
				{
					gc.Add(new GUIContent(src.m_nickname));
				}
				// Refreshes m_current_sendedRequest from the index each frame, which
				// cancelInvitation and canShowSendedRequestButton read.
				m_selectedSendedRequest = MEGUIList.GUIList( gc.ToArray(), m_selectedSendedRequest, scrollPositionList2, a_rect );
				if(m_selectedSendedRequest < m_datas_send_request_content.Count)
					m_current_sendedRequest = m_datas_send_request_content[m_selectedSendedRequest];
			}
		}
		return a_rect;
	}

	/// <summary>
	/// Shows the stats of the chicken picked in the internal or Facebook list and stores it in
	/// m_current_selected_chicken; any out-of-range index stores null instead, which hides the
	/// fight button.
	/// </summary>
	public Rect OnGUIShowSelectedFriendChicken( Rect a_rect )
	{
		if( m_current_state == STATE_CURRENT_FRIENDSLIST.FRIENDSLIST_INTERNAL )
		{
			if(m_state_friendslist == STATE_FRIENDSLIST.WAIT_LOAD  || m_state_friendslist == STATE_FRIENDSLIST.NONE)
			{
				GUILayout.Label( UTextManager.GetText("txt__Loading") );
			}
			else
			{
				FriendsDatas friend = null;

				if( m_selected >= m_datas_other_content.Count )
				{
					m_current_selected_chicken = null;
					return a_rect;
				}
				friend = m_datas_other_content[m_selected];

				if(friend != null)
				{
					if( m_selectedChicken >= friend.m_chickens.Count )
					{
						m_current_selected_chicken = null;
						return a_rect;
					}
					m_current_selected_chicken = friend.m_chickens[m_selectedChicken];
					if( m_current_selected_chicken != null )
					{
						GUILayout.BeginVertical();
						
						GUILayout.Label("Chicken "+m_current_selected_chicken.m_name, GUILayout.Width(a_rect.width) );
						GUILayout.Label("Level: "+m_current_selected_chicken.m_stats[ChickenStat.level].ToString() , GUILayout.Width(a_rect.width));
						GUILayout.Label("Evaluation: "+m_current_selected_chicken.m_stats[ChickenStat.evaluation].ToString(), GUILayout.Width(a_rect.width));
						GUILayout.Label("Intelligence: "+m_current_selected_chicken.m_stats[ChickenStat.intelligence].ToString(), GUILayout.Width(a_rect.width));
						GUILayout.Label("Strength: "+m_current_selected_chicken.m_stats[ChickenStat.strength].ToString(), GUILayout.Width(a_rect.width));
						// The label "Defense" shows the stamina stat.
						GUILayout.Label("Defense: "+m_current_selected_chicken.m_stats[ChickenStat.stamina].ToString(), GUILayout.Width(a_rect.width));
						
						GUILayout.EndVertical();
					}
				}
			}
		}
		else if( m_current_state == STATE_CURRENT_FRIENDSLIST.FRIENDSLIST_FACEBOOK )
		{
			if(m_state_friendslist == STATE_FRIENDSLIST.WAIT_LOAD  || m_state_friendslist == STATE_FRIENDSLIST.NONE)
			{
				GUILayout.Label( UTextManager.GetText("txt__Loading") );
			}
			else
			{
				FriendsDatas friend = null;
				
				if( m_selected >= m_datas_fb_content.Count )
				{
					m_current_selected_chicken = null;
					return a_rect;
				}
				friend = m_datas_fb_content[m_selected];
				
				if(friend != null)
				{
					if( m_selectedChicken >= friend.m_chickens.Count )
					{
						m_current_selected_chicken = null;
						return a_rect;
					}
					m_current_selected_chicken = friend.m_chickens[m_selectedChicken];
					if( m_current_selected_chicken != null )
					{
						GUILayout.BeginVertical();
						
						GUILayout.Label("Chicken "+m_current_selected_chicken.m_name, GUILayout.Width(a_rect.width) );
						GUILayout.Label("Level: "+m_current_selected_chicken.m_stats[ChickenStat.level].ToString() , GUILayout.Width(a_rect.width));
						GUILayout.Label("Evaluation: "+m_current_selected_chicken.m_stats[ChickenStat.evaluation].ToString(), GUILayout.Width(a_rect.width));
						GUILayout.Label("Intelligence: "+m_current_selected_chicken.m_stats[ChickenStat.intelligence].ToString(), GUILayout.Width(a_rect.width));
						GUILayout.Label("Strength: "+m_current_selected_chicken.m_stats[ChickenStat.strength].ToString(), GUILayout.Width(a_rect.width));
						GUILayout.Label("Defense: "+m_current_selected_chicken.m_stats[ChickenStat.stamina].ToString(), GUILayout.Width(a_rect.width));

						GUILayout.EndVertical();
					}
				}
			}
		}

		return a_rect;
	}
    #endregion

    #region Gift Functions

	/// <summary>
	/// Clears the chosen accessory so that AccessoryGiftId reads -1 again.
	/// </summary>
	public void QuitGiftPage()
	{
		m_AccessoryGift = -1;
	}

    /// <summary>
    /// Converts the page to its menu type and continues with the overload below.
    /// </summary>
    public void SetAccessoryGift(MEPage a_toGo, ChickenAccessory accessory)
    {
        SetAccessoryGift( GUIConstants.GetMenuType(a_toGo) , accessory);
    }

    public void SetAccessoryGift(GUIConstants.MenuType a_toGo, ChickenAccessory accessory)
    {
        // An accessory whose id is -1 cannot be gifted: the error popup shows and no navigation
        // happens.
        m_AccessoryGift = accessory.m_id;
        if (m_AccessoryGift != -1)
        {
            GUIManager.GotoMenu(a_toGo);
        }
        else
        {
            MEMenu.AddPopup("Erreur", "une erreur avec l'offre de cadeau a ete detectee", MEPopupType.Alert);
        }
    }

	/// <summary>
	/// Gifts to the friend at m_selected in the internal list, whatever the mode. The success
	/// lambda reads m_AccessoryGift when the reply arrives, so it removes one of whatever accessory
	/// is chosen at that moment, then clears it and goes back one page.
	/// </summary>
	public void GiveAccessoryToFriend()
	{
		// chope la liste des accessoires
		HttpRequests.giveGiftToFriend( m_datas_other_content[m_selected].m_uid, m_AccessoryGift, (string a_result)=>
		{
			ChickenManager.Instance.RemoveOneAccessory(m_AccessoryGift);
			MEMenu.AddPopup("Cadeau envoye", "votre cadeau a bien ete envoye a votre ami", MEPopupType.Alert);
			m_AccessoryGift = -1;
			MEMenu.GoBackPage();
		}
		, (string a_error) =>
		{
			MEMenu.AddPopup("Erreur", "Votre cadeau n'a pu etre envoye a votre ami", MEPopupType.Alert);
		} );
	}

	/// <summary>
	/// Same gift flow as above for an explicit friend.
	/// </summary>
	public void GiveAccessoryToFriend(FriendsDatas _friend)
	{
		HttpRequests.giveGiftToFriend( _friend.m_uid, m_AccessoryGift, (string a_result)=>
		{
			ChickenManager.Instance.RemoveOneAccessory(m_AccessoryGift);
			MEMenu.AddPopup("Cadeau envoye", "votre cadeau a bien ete envoye a votre ami", MEPopupType.Alert);
			m_AccessoryGift = -1;
			MEMenu.GoBackPage();
		}
		, (string a_error) =>
		{
			MEMenu.AddPopup("Erreur", "Votre cadeau n'a pu etre envoye a votre ami", MEPopupType.Alert);
		} );
	}

    /// <summary>
    /// Outside play mode it returns a new 0x0 texture and does not call ChickenAccessoryManager.
    /// </summary>
    public Texture2D ShowGift()
    {
        if (Application.isPlaying)
        return ChickenAccessoryManager.GetAccessory(m_AccessoryGift).m_image;

        else return new Texture2D(0,0);
    }
    #endregion

	/// <summary>
	/// In both internal and Facebook modes this checks the internal list at m_selected; request
	/// mode always gives false.
	/// </summary>
	public bool HasFriendSelected()
	{
		if( m_current_state == STATE_CURRENT_FRIENDSLIST.FRIENDSLIST_INTERNAL || m_current_state == STATE_CURRENT_FRIENDSLIST.FRIENDSLIST_FACEBOOK )
		{
			return m_datas_other_content.Count > m_selected && m_datas_other_content[m_selected] != null;
		}
		return false;
	}
	
	/// <summary>
	/// Removes the friend at m_selected in the internal list. On success setTypeOfList reloads the
	/// current mode, which also opens its loading popup, and SelectOpponent is reinitialised.
	/// </summary>
	public void removeFriend()
	{
		HttpRequests.removeFriend( m_datas_other_content[m_selected].m_uid, (string a_result) => { 
			MEMenu.AddPopup(UTextManager.GetText("txt__Success"), UTextManager.GetText("txt__FriendRemoved"), MEPopupType.Notif);
			setTypeOfList( m_current_state );
            SelectOpponent.Instance.Reinit();
        }, (string a_error)=>{ 
			MEMenu.AddPopup(UTextManager.GetText("txt__Error"), UTextManager.GetText("txt__FriendRemoveError"), MEPopupType.Notif);
		} );
	}

	public STATE_FRIENDSLIST GetStateList()
	{
		return m_state_friendslist;
	}

	/// <summary>
	/// Returns the live list object for the current mode, or null in request mode; the next reply
	/// replaces the field with a new list and does not change the one returned.
	/// </summary>
	public List<FriendsDatas> GetListFriend()
	{
		if( m_current_state == STATE_CURRENT_FRIENDSLIST.FRIENDSLIST_FACEBOOK )
		{
			return m_datas_fb_content;
		}
		if( m_current_state == STATE_CURRENT_FRIENDSLIST.FRIENDSLIST_INTERNAL )
		{
			return m_datas_other_content;
		}
		return null;
	}

    /// <summary>
    /// -1 while no accessory is chosen for a gift.
    /// </summary>
    public int AccessoryGiftId { get { return m_AccessoryGift; } }
}
