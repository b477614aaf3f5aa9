/*
 * Wraps each server command the game uses (accounts, friends, chickens, fights, tournaments, shop,
 * currencies, potions, slots, leaderboards) in a static method. Each one packs its arguments into
 * a string-to-string map and hands it to MEServerDialog.Instance.computeCommand together with a
 * reply callback. Most methods first refuse to run unless CFMain.Instance reports the player
 * authenticated. Their callback treats a reply whose text is exactly "must_reconnect" as a lost
 * session: it shows an alert popup, disconnects and routes the text to the error handler. Other
 * failed request states also disconnect before reporting, and every handler receives the raw reply
 * text unparsed. The MonoBehaviour instance, found or added on MEngine's game object, hosts
 * coroutines and keeps a per-chicken avatar texture cache with loading flags, filled by downloads
 * from a URL derived from the server URL.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using BulkyPix.Unity;

/// <summary>
/// A MonoBehaviour so that StartCoroutine is available to the avatar loaders; most members are
/// static and reach the component only through Instance, while the two texture-cache methods are
/// instance methods working on the two maps below.
/// </summary>
public class HttpRequests : MonoBehaviour {
	
	/// <summary>
	/// Avatar cache keyed by chicken id. A key mapped to null means no texture is ready yet,
	/// whether a download is running or none has been started; loadMyUrl writes the finished or
	/// fallback texture here by id.
	/// </summary>
	protected Dictionary<int, Texture> m_chickens_texture = new Dictionary<int, Texture>();
	/// <summary>
	/// Per-chicken download flag: set to true when a download is started and left true after
	/// loadMyUrl stores the texture, so later lookups return the cached texture instead of
	/// downloading again. Only invalidateTextureLoadedForChicken sets it back to false, which makes
	/// the next lookup start a fresh download.
	/// </summary>
	protected Dictionary<int, bool> m_chickens_loading = new Dictionary<int, bool>();
	
	//getter
	protected static HttpRequests m_instance = null;
	/// <summary>
	/// Lazily resolves the singleton: it looks for the component on MEngine's object, adds one
	/// there if none exists, and caches the result in m_instance. The static loaders go through
	/// this because coroutines need a live MonoBehaviour to run on.
	/// </summary>
	public static HttpRequests Instance { get { if(m_instance == null) { m_instance = MEngine.Instance.GetComponent<HttpRequests>(); } if(m_instance == null) { m_instance = MEngine.Instance.gameObject.AddComponent<HttpRequests>(); } return m_instance; } }
	
	/// <summary>
	/// Registers a new account through add_user with no authentication precheck. Only pwd is
	/// flagged true in md5Fields; the four other fields are flagged false. On DONE the handler
	/// receives the raw reply. On any other state the error handler receives a fixed message rather
	/// than the server text, and nothing is disconnected.
	/// </summary>
	public static void Suscribe (string a_lastname, string a_firstname, string a_login, string a_email, string a_pwd, Action<string> a_handler, Action<string> a_handlerError) {
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		json.Add("lastname", a_lastname);
		json.Add("firstname", a_firstname);
		json.Add("login", a_login);
		json.Add("email", a_email);
		json.Add("pwd", a_pwd);
		
		// Keys mirror the json map one for one; this flag map travels as the fourth argument to
		// computeCommand, and a field missing from it simply has no flag entry.
		Dictionary<string, bool> md5Fields = new Dictionary<string, bool>();
		md5Fields.Add("lastname", false);
		md5Fields.Add("firstname", false);
		md5Fields.Add("login", false);
		md5Fields.Add("email", false);
		md5Fields.Add("pwd", true);
		
		MEServerDialog.Instance.computeCommand(
			"add_user",
			(a_request) => {
				// Only the DONE state counts as success here, and the reply text is not inspected,
				// so no reply value is handled as a lost session in this method.
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
						if(a_handler != null) { a_handler(a_request.m_result); }	
				}
				else {
					if(a_handlerError != null) { a_handlerError("Erreur de connexion"); }
				}
			},
			json, md5Fields, null);
	}
	
	
	/// <summary>
	/// Logs in through the login command with no authentication precheck, sending the login
	/// unflagged and the password flagged true in md5Fields. Failures reach the error handler with
	/// the server text; there is no popup and no disconnect on this path.
	/// </summary>
	public static void Login (string a_login, string a_pwd, Action<string> a_handler, Action<string> a_handlerError) {
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		json.Add("login", a_login);
		json.Add("pwd", a_pwd);
		
		Dictionary<string, bool> md5Fields = new Dictionary<string, bool>();
		md5Fields.Add("login", false);
		md5Fields.Add("pwd", true);
		
		MEServerDialog.Instance.computeCommand(
			"login",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_handler != null) { a_handler(a_request.m_result); }	
				}
				else {
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			},
			json, md5Fields, null);
	}
	
	/// <summary>
	/// Sends send_message_text to one receiver with a message id stored under type_message, without
	/// the authentication precheck. Both handlers default to null, so a fire-and-forget call is
	/// allowed; neither field is flagged in md5Fields.
	/// </summary>
	public static void SendChatMessage (string a_receiverID, string a_messageID, Action<string> a_handler = null, Action<string> a_handlerError = null) {
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		json.Add("id_recever", a_receiverID);
		json.Add("type_message", a_messageID);

		Dictionary<string, bool> md5Fields = new Dictionary<string, bool>();
		md5Fields.Add("id_recever", false);
		md5Fields.Add("type_message", false);
		
		
		MEServerDialog.Instance.computeCommand(
			"send_message_text",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			},
			json, md5Fields, null);
	}
	
	/// <summary>
	/// Convenience form that polls check_message and routes the reply into
	/// CFMain.Instance.ReadChatMessages; no error handler is given, so failures are dropped.
	/// </summary>
	public static void GetChatMessages () {
		GetChatMessages(CFMain.Instance.ReadChatMessages, null);
	}
	
	/// <summary>
	/// Sends check_message with an empty body and an empty flag map; the reply is forwarded as is,
	/// with no must_reconnect check and no disconnect on failure.
	/// </summary>
	static void GetChatMessages(Action<string> a_handler, Action<string> a_handlerError) {
		Dictionary<string, string> json = new Dictionary<string, string>();
		Dictionary<string, bool> md5Fields = new Dictionary<string, bool>();
	
		MEServerDialog.Instance.computeCommand(
			"check_message",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			},
			json, md5Fields, null);
	}
	
	/// <summary>
	/// Links a Facebook id to an existing account identified by login and password, through
	/// associate_fb with create set to "0". AssociateCreateFB uses the same command with create "1"
	/// and no password. There is no authentication precheck and no disconnect on failure.
	/// </summary>
	public static void AssociateFB (string a_fbId, string a_login, string a_pwd, Action<string> a_handler, Action<string> a_handlerError) {
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		json.Add("login", a_login);
		json.Add("pwd", a_pwd);
		json.Add("fb_id", a_fbId);
		json.Add("create", "0");
		
		Dictionary<string, bool> md5Fields = new Dictionary<string, bool>();
		md5Fields.Add("login", false);
		md5Fields.Add("pwd", true);
		md5Fields.Add("fb_id", false);
		md5Fields.Add("create", false);
		
		MEServerDialog.Instance.computeCommand(
			"associate_fb",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_handler != null) { a_handler(a_request.m_result); }	
				}
				else {
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}, json, md5Fields, null);
	}
	
	/// <summary>
	/// Links a Facebook id to the account already logged in through associate_auth_fb. A
	/// must_reconnect reply triggers the session-lost popup and a disconnect; other failed states
	/// only reach the error handler and do not disconnect.
	/// </summary>
	public static void AssociateAuthFB (string a_fbId, Action<string> a_handler, Action<string> a_handlerError) {
		
		// Shared precheck: when not authenticated, the error handler receives
		// "must_be_auth_to_perform" and no request is sent. The handler is invoked here without a
		// null check, so callers must pass a non-null error handler.
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();		
		json.Add("fb_id", a_fbId);
				
		Dictionary<string, bool> md5Fields = new Dictionary<string, bool>();
		md5Fields.Add("fb_id", false);
		
		MEServerDialog.Instance.computeCommand(
			"associate_auth_fb",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					// Exact string comparison: only a reply equal to "must_reconnect" takes the
					// session-lost path. The popup receives localisation keys, and
					// Disconnect(false) is requested before the error handler runs.
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						// Returning here keeps the success handler from also firing for the same
						// reply.
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }	
				}
				else {
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			},
			json, md5Fields, null);
	}
	
	/// <summary>
	/// Creates a new account bound to a Facebook id by sending associate_fb with create "1", the
	/// names and the login, and no password; every field is flagged false. There is no
	/// authentication precheck and no disconnect on failure.
	/// </summary>
	public static void AssociateCreateFB (string a_fbId, string a_lastname, string a_firstname, string a_login, Action<string> a_handler, Action<string> a_handlerError) {
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		json.Add("lastname", a_lastname);
		json.Add("firstname", a_firstname);
		json.Add("login", a_login);
		json.Add("fb_id", a_fbId);
		json.Add("create", "1");
		
		Dictionary<string, bool> md5Fields = new Dictionary<string, bool>();
		md5Fields.Add("lastname", false);
		md5Fields.Add("firstname", false);
		md5Fields.Add("login", false);
		md5Fields.Add("fb_id", false);
		md5Fields.Add("create", false);
		
		MEServerDialog.Instance.computeCommand(
			"associate_fb",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_handler != null) { a_handler(a_request.m_result); }	
				}
				else {
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}, json, md5Fields, null);
	}
	
	/// <summary>
	/// Logs in with a Facebook id and token through login_fb, calling computeCommand without a flag
	/// map. Success forwards the raw reply; any other state disconnects without the alert popup and
	/// then calls the error handler.
	/// </summary>
	public static void LoginFB (string a_fbId, string a_fbToken, Action<string> a_handler, Action<string> a_handlerError) {
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		json.Add("fb_id", a_fbId);
		json.Add("fb_token", a_fbToken);
		
		MEServerDialog.Instance.computeCommand(
			"login_fb",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_handler != null) { a_handler(a_request.m_result); }	
				}
				else {
					CFMain.Instance.Disconnect(false);					
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			},
			json);
	}
	
	/// <summary>
	/// Asks get_fbfriend_chicks for the chickens of the given Facebook friends, sending all their
	/// ids as one comma-joined fb_id value. A null list throws at the loop and an empty list sends
	/// an empty fb_id. Replies follow the shared pattern of popup, disconnect and error for
	/// must_reconnect, and disconnect plus error for failed states.
	/// </summary>
	public static void getFBFriendsChickens(List<MEFacebookFriend> a_fbIds, Action<string> a_handler, Action<string> a_handlerError) {
		
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		// Comma join: friends with ids "11", "22" and "33" give "11,22,33", because a separator is
		// added whenever the accumulated string is already non-empty.
		string fbIds = string.Empty;
		foreach(var fbId in a_fbIds) {
			if(fbIds != string.Empty) { fbIds += ","; } fbIds += fbId.id;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		json.Add("fb_id", fbIds);
	
		MEServerDialog.Instance.computeCommand(
			"get_fbfriend_chicks",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}	
					
					if(a_handler != null) { a_handler(a_request.m_result); }	
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}
			,json);
	}
	
	/// <summary>
	/// Fetches the chickens of in-game friends through get_friend_chicks with an empty body and the
	/// shared reply handling.
	/// </summary>
	public static void getNormalFriendsChickens (Action<string> a_handler, Action<string> a_handlerError){
		
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		MEServerDialog.Instance.computeCommand(
			"get_friend_chicks",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }	
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}, json);
	}
	
	/// <summary>
	/// Sends a friend invitation by nickname under friend_name through invite_friend; the long
	/// overload below targets a numeric user id through a different command.
	/// </summary>
	public static void inviteFriend(string a_nickname, Action<string> a_handler, Action<string> a_handlerError) {
		
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		json.Add("friend_name", a_nickname);
	
		MEServerDialog.Instance.computeCommand(
			"invite_friend",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }	
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}, json);
	}
	
	
	/// <summary>
	/// Invitation by numeric user id through invite_friend_byid, with the id sent as its decimal
	/// string under id_friend, so 42 becomes "42".
	/// </summary>
	public static void inviteFriend(long a_uid, Action<string> a_handler, Action<string> a_handlerError) {
		
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		json.Add("id_friend", a_uid.ToString());
	
		MEServerDialog.Instance.computeCommand(
			"invite_friend_byid",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }	
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}, json);
	}
	
	
	/// <summary>
	/// Fetches the get_invitations list with an empty body; getSendedInvitations is the same call
	/// with a different command name.
	/// </summary>
	public static void getInvitations(Action<string> a_handler, Action<string> a_handlerError) {
		
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}

		Dictionary<string, string> json = new Dictionary<string, string>();

		MEServerDialog.Instance.computeCommand(
			"get_invitations",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }	
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}, json);
	}
	
	/// <summary>
	/// Same shape as getInvitations, with the get_sended_invitations command.
	/// </summary>
	public static void getSendedInvitations(Action<string> a_handler, Action<string> a_handlerError) {
		
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		MEServerDialog.Instance.computeCommand(
			"get_sended_invitations",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }	
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}, json);
	}
	
	/// <summary>
	/// Answers an invitation from the player whose id is sent under id_requester; a_accept true
	/// sends accept "1" and false sends "0".
	/// </summary>
	public static void answerInvitations(string a_friend_id, bool a_accept, Action<string> a_handler, Action<string> a_handlerError) {
		
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		json.Add("id_requester", a_friend_id);
		json.Add("accept", a_accept ? "1" : "0");
		
		
		MEServerDialog.Instance.computeCommand(
			"answer_invitation",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}, json);
	}
	
	/// <summary>
	/// Withdraws an invitation through cancel_invitation, identified by the other player's id under
	/// id_requested.
	/// </summary>
	public static void cancelInvitations(string a_friend_id, Action<string> a_handler, Action<string> a_handlerError) {
		
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		json.Add("id_requested", a_friend_id);
		
		MEServerDialog.Instance.computeCommand(
			"cancel_invitation",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}, json);
	}
	
	/// <summary>
	/// Removes a friend through remove_friend, with the friend id sent under id_friend.
	/// </summary>
	public static void removeFriend(string a_friend_id, Action<string> a_handler, Action<string> a_handlerError) {
		
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		json.Add("id_friend", a_friend_id);
		
		MEServerDialog.Instance.computeCommand(
			"remove_friend",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}, json);
	}
	
	/// <summary>
	/// Updates account details through reset_infos. The new pwd and old_pwd are the two fields
	/// flagged true in md5Fields. The first-name key is spelled "fistname" in both maps, which must
	/// stay in step. The flag map is passed but no image map.
	/// </summary>
	public static void ResetInfos(string a_lastname, string a_fistname, string a_login, string a_pwd, string a_oldPwd, Action<string> a_handler, Action<string> a_handlerError) {
		
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		json.Add("lastname", a_lastname);
		json.Add("fistname", a_fistname);
		json.Add("login", a_login);
		json.Add("pwd", a_pwd);
		json.Add("old_pwd", a_oldPwd);
		
		Dictionary<string, bool> md5Fields = new Dictionary<string, bool>();
		md5Fields.Add("lastname", false);
		md5Fields.Add("fistname", false);
		md5Fields.Add("login", false);
		md5Fields.Add("pwd", true);
		md5Fields.Add("old_pwd", true);
		
		MEServerDialog.Instance.computeCommand(
			"reset_infos",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}, json, md5Fields);
	}
	
	/// <summary>
	/// Creates a chicken through create_chicken with its name and numeric type. The optional
	/// ascendant id is sent as father only when it is positive, so the default -1 and also 0 send
	/// no father key. Example: createChicken("Rex", 2, h, e, 17) sends name "Rex", type "2" and
	/// father "17".
	/// </summary>
	public static void createChicken(string a_chickname, int a_type, Action<string> a_handler, Action<string> a_handlerError, int a_id_ascendant = -1) {
		
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		json.Add("name", a_chickname);
		json.Add("type", a_type.ToString());
		
		if(a_id_ascendant > 0){ json.Add("father", a_id_ascendant.ToString());	}
		
		MEServerDialog.Instance.computeCommand(
			"create_chicken",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}, json);
	}
	
	
	/// <summary>
	/// Requests the listed chickens through get_chickens. A null list is treated like an empty one
	/// and sends ids as an empty string; [4, 8] becomes "4,8".
	/// </summary>
	public static void getChickens(List<int> a_chicken_ids, Action<string> a_handler, Action<string> a_handlerError) {
		
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		string chickenIDs = string.Empty;
		if(a_chicken_ids != null) {
			foreach(var chickenID in a_chicken_ids) {
				if(chickenIDs.Length > 0) { chickenIDs += ","; } chickenIDs += chickenID.ToString();
			}
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		json.Add("ids", chickenIDs);
		
		MEServerDialog.Instance.computeCommand(
			"get_chickens",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}, json);
	}

	/// <summary>
	/// Requests an opponent for the given chicken through matchmaking, with its id sent under
	/// id_chicken.
	/// </summary>
	public static void matchmaking(string a_chicken_id, Action<string> a_handler, Action<string> a_handlerError) {
		
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		json.Add("id_chicken", a_chicken_id);
		
		
		MEServerDialog.Instance.computeCommand(
			"matchmaking",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}, json);
	}
	
	/// <summary>
	/// Starts a friendly fight through friendlyFight, sending the player's chicken, each weapon as
	/// a numbered key, the opponent id and the opponent's chicken id. A null weapon list throws in
	/// the loop and an empty one sends no weapon keys.
	/// </summary>
	public static void fight(int a_my_chicken_id, List<int> a_my_weaponIds, int oponent_id, int oponent_chicken_id, Action<string> a_handler, Action<string>  a_handlerError) {
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		json.Add("id_chicken", a_my_chicken_id.ToString());
		
		// Weapon keys are numbered from 1 in list order, so [12, 40] yields id_chicken_weapon_1 =
		// "12" and id_chicken_weapon_2 = "40"; the counter keeps keys distinct even when the same
		// weapon id appears twice.
		var index=1;
		foreach(var wid in a_my_weaponIds )
		{
			
			json.Add("id_chicken_weapon_" + index, wid.ToString());
			index++;
		}
		
		json.Add("id_oponent", oponent_id.ToString());
		json.Add("id_chicken_oponent", oponent_chicken_id.ToString());
		
		MEServerDialog.Instance.computeCommand(
			"friendlyFight",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}
			, json);
	}
	
	/// <summary>
	/// Same body as fight, including the numbered weapon keys, sent as the deathFight command; here
	/// the opponent fields are added before the weapons.
	/// </summary>
	public static void deathFight(int a_my_chicken_id, List<int> a_my_weaponIds, int oponent_id, int oponent_chicken_id, Action<string> a_handler, Action<string>  a_handlerError) {
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		json.Add("id_chicken", a_my_chicken_id.ToString());
		json.Add("id_oponent", oponent_id.ToString());
		json.Add("id_chicken_oponent", oponent_chicken_id.ToString());
		
		var index=1;
		foreach(var wid in a_my_weaponIds )
		{
			
			json.Add("id_chicken_weapon_" + index, wid.ToString());
			index++;
		}

		
		MEServerDialog.Instance.computeCommand(
			"deathFight",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}
			, json);
	}
	
	
	/// <summary>
	/// Fetches the tournament data of the given chicken through get_my_tmt.
	/// </summary>
	public static void getTournament(int a_my_chicken_id,Action<string> a_handler, Action<string>  a_handlerError) {
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		json.Add("id_chicken", a_my_chicken_id.ToString());
		
		MEServerDialog.Instance.computeCommand(
			"get_my_tmt",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}
			, json);
	}
	
	/// <summary>
	/// Enters the given chicken into a tournament through subscribe_tmt.
	/// </summary>
	public static void subscribeTournament(int a_my_chicken_id, Action<string> a_handler, Action<string>  a_handlerError){
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		json.Add("id_chicken", a_my_chicken_id.ToString());
		
		MEServerDialog.Instance.computeCommand(
			"subscribe_tmt",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}
			, json);
	}
	
	/// <summary>
	/// Takes the chicken out of a tournament through get_out_tmt. Here the session-lost popup
	/// receives texts already resolved through UTextManager.GetText instead of the raw keys that
	/// most other methods pass.
	/// </summary>
	public static void getOutTournament(int a_my_chicken_id, Action<string> _handler, Action<string>  _handlerError){
		if(CFMain.Instance.isAuthentified() == false){
			_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		json.Add("id_chicken", a_my_chicken_id.ToString());
		
		MEServerDialog.Instance.computeCommand(
			"get_out_tmt",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup(UTextManager.GetText("txt__ErrorSessionLose"), UTextManager.GetText("txt__MustReconnectMSG"), MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(_handlerError != null) { _handlerError(a_request.m_result); }
						return;
					}
					if(_handler != null) { _handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(_handlerError != null) { _handlerError(a_request.m_result); }
				}
			}
			, json);	
	}
	
	
	/// <summary>
	/// Requests one tournament fight through get_fight_tmt, identified by the chicken, tournament
	/// and fight ids, each sent as a decimal string.
	/// </summary>
	public static void getXMLFightTournament(int a_my_chicken_id, int a_tournament_id, int a_fight_id,Action<string> a_handler, Action<string>  a_handlerError) {
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		json.Add("id_chicken", a_my_chicken_id.ToString());
		json.Add("id_tournament", a_tournament_id.ToString());
		json.Add("id_fight", a_fight_id.ToString());
		
		MEServerDialog.Instance.computeCommand(
			"get_fight_tmt",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}
			, json);
	}
	
	/// <summary>
	/// Saves a chicken's appearance through set_category. Each colour string is sent only when it
	/// is not empty, and each of beak, paws and comb only when it is zero or above, so "" or a
	/// negative number omits that part; evolved is always sent. Example: beak 0 and paws -1 send
	/// beak "0" and no paws key.
	/// </summary>
	public static void setGraphicsCaract(int a_my_chicken_id, string rgbSkin, string rgbEyes, string rgbBeak, string rgbComb, string rgbPaws, int beak, int paws, int comb, int evolved, Action<string> a_handler, Action<string> a_handlerError){
		
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		json.Add("id_chicken", a_my_chicken_id.ToString());
		if (rgbSkin != string.Empty) json.Add("rgbSkin", rgbSkin);
		if (rgbEyes != string.Empty) json.Add("rgbEyes", rgbEyes);
		if (rgbPaws != string.Empty) json.Add("rgbPaws", rgbPaws);
		if (rgbBeak != string.Empty) json.Add("rgbBeak", rgbBeak);
		if (rgbComb != string.Empty) json.Add("rgbComb", rgbComb);
		if (beak >= 0) json.Add("beak", beak.ToString());
		if (paws >= 0) json.Add("paws", paws.ToString());
		if (comb >= 0) json.Add("comb", comb.ToString());
		json.Add("evolved", evolved.ToString());

		
		MEServerDialog.Instance.computeCommand(
			"set_category",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}, json);
	}
	
	
	/// <summary>
	/// Sends stat changes through set_caract as two parallel comma lists, stat ids (the ChickenStat
	/// value cast to int) and their values. Both are built in the same enumeration pass, so
	/// position i in one list matches position i in the other. An empty map sends two empty strings
	/// and a null map throws in the loop.
	/// </summary>
	public static void setCaracteristics(int a_my_chicken_id, Dictionary<ChickenStat, int> a_values, Action<string> a_handler, Action<string> a_handlerError){
		
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		string caractStr = string.Empty; string valuesStr = string.Empty;
		foreach(var value in a_values) {
			// Only caractStr is tested for the separator; this is enough because both strings grow
			// in the same step. Example: stat 3 set to 10 and stat 5 set to 2 give caract "3,5"
			// and values "10,2".
			if(caractStr != string.Empty) { caractStr += ','; valuesStr += ','; }
			caractStr += ((int)value.Key).ToString();
			valuesStr += value.Value.ToString();
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		json.Add("id_chicken", a_my_chicken_id.ToString());
		json.Add("caract", caractStr);
		json.Add("values", valuesStr);
		
		MEServerDialog.Instance.computeCommand(
			"set_caract",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}
			, json);
	}
	
	/// <summary>
	/// Renames a chicken through set_name, sending its id and the new name.
	/// </summary>
	public static void setChickenName(int a_my_chicken_id, string a_name, Action<string> a_handler, Action<string> a_handlerError){
		
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		json.Add("id_chicken", a_my_chicken_id.ToString());
		json.Add("name", a_name);
		
		MEServerDialog.Instance.computeCommand(
			"set_name",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}
			, json);
	}
	
	/// <summary>
	/// Unlocks an ability for a chicken through unlock_ability, with the ability number sent under
	/// id_ability.
	/// </summary>
	public static void unlockAbility (int a_my_chicken_id, int a_ability, Action<string> a_handler, Action<string> a_handlerError) {
		
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();		
		json.Add("id_chicken", a_my_chicken_id.ToString());
		json.Add("id_ability", a_ability.ToString());
		
		
		MEServerDialog.Instance.computeCommand(
			"unlock_ability",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}
			, json);
	}
	
	/// <summary>
	/// Fetches the available inventory items through getAvailableItems with an empty body.
	/// </summary>
	public static void getAvailableItemsInInventory (Action<string> a_handler, Action<string> a_handlerError) {
		
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();	
		
		
		MEServerDialog.Instance.computeCommand(
			"getAvailableItems",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}
			, json);
	}
	
	/// <summary>
	/// Buys one accessory by id through buyItem; the reply text is passed to the handler unparsed.
	/// </summary>
	public static void buyItem (int a_id_accessory, Action<string> a_handler, Action<string> a_handlerError) {
		
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		json.Add("id_accessory", a_id_accessory.ToString());
		
		MEServerDialog.Instance.computeCommand(
			"buyItem",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}
			, json);
	}
	
	/// <summary>
	/// Equips an accessory on a chicken through equipItem, sending both ids.
	/// </summary>
	public static void equipItem (int a_my_chicken_id, int a_id_accessory, Action<string> a_handler, Action<string> a_handlerError) {
		
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		json.Add("id_chicken", a_my_chicken_id.ToString());
		json.Add("id_accessory", a_id_accessory.ToString());
		
		MEServerDialog.Instance.computeCommand(
			"equipItem",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}
			, json);
	}
	
	/// <summary>
	/// Removes an accessory from a chicken through unEquipItem, with the same two fields as
	/// equipItem.
	/// </summary>
	public static void unEquipItem (int a_my_chicken_id, int a_id_accessory, Action<string> a_handler, Action<string> a_handlerError) {
		
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}

		Dictionary<string, string> json = new Dictionary<string, string>();		
		json.Add("id_chicken", a_my_chicken_id.ToString());
		json.Add("id_accessory", a_id_accessory.ToString());
		
		
		MEServerDialog.Instance.computeCommand(
			"unEquipItem",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}
			, json);
	}
	
	/// <summary>
	/// Sends an accessory to a friend as a gift through give_gift, with the accessory id under
	/// id_gift; calling ToString on the string friend id returns the same text.
	/// </summary>
	public static void giveGiftToFriend(string a_id_friend, int a_id_accessory, Action<string> a_handler, Action<string> a_handlerError) {
		
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}

		Dictionary<string, string> json = new Dictionary<string, string>();		
		json.Add("id_friend", a_id_friend.ToString());
		json.Add("id_gift", a_id_accessory.ToString());
		
		
		MEServerDialog.Instance.computeCommand(
			"give_gift",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}
			, json);
	}
	
	/// <summary>
	/// Polls get_gifts and hands the reply to CFMain.Instance.NewGifts. No error handler is given,
	/// and neither overload runs the authentication precheck.
	/// </summary>
	public static void GetGift () {
		GetGifts(CFMain.Instance.NewGifts, null);
	}
	
	/// <summary>
	/// Empty body with an empty flag map. A DONE reply always reaches the handler, with no
	/// must_reconnect check and no disconnect on failure.
	/// </summary>
	static void GetGifts(Action<string> a_handler, Action<string> a_handlerError) {
		Dictionary<string, string> json = new Dictionary<string, string>();
		Dictionary<string, bool> md5Fields = new Dictionary<string, bool>();
	
		MEServerDialog.Instance.computeCommand(
			"get_gifts",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			},
			json, md5Fields, null);
	}
	
	
	/// <summary>
	/// Fetches the current daily rank through get_daily_rank. The popup texts are resolved through
	/// UTextManager, and on a failed state the error handler receives a_request.connexionError
	/// rather than m_result.
	/// </summary>
	public static void GetCurrentDailyRank(Action<string> _handler, Action<string> _handlerError) {
		if(CFMain.Instance.isAuthentified() == false){
			_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		MEServerDialog.Instance.computeCommand(
			"get_daily_rank",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect") {
						MEMenu.AddPopup(UTextManager.GetText("txt__ErrorSessionLose"), UTextManager.GetText("txt__MustReconnectMSG"), MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(_handlerError != null) { _handlerError(a_request.m_result); }
						return;
					}
					
					if(_handler != null) { _handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					// This is the only path in these methods that reports connexionError instead
					// of the reply text.
					if(_handlerError != null) { _handlerError(a_request.connexionError); }
				}
			},json);
	}
	
	
	/// <summary>
	/// Stores a daily rank through set_daily_rank, sent under dailyRank as a decimal string.
	/// </summary>
	public static void SaveCurrentDailyRank(int daily_rank, Action<string> _handler, Action<string> _handlerError) {
		if(CFMain.Instance.isAuthentified() == false){
			_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		json.Add("dailyRank", daily_rank.ToString());
		
		MEServerDialog.Instance.computeCommand(
			"set_daily_rank",
			(_request) => {
				// The must_reconnect test runs before the state test, so that reply text takes the
				// session-lost path whatever the request state is.
				if(_request.m_result == "must_reconnect") {
					MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
					CFMain.Instance.Disconnect(false);
					if(_handlerError != null) { _handlerError(_request.m_result); }
					return;
				}
				
				if(_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(_handler != null) { _handler(_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(_handlerError != null) { _handlerError(_request.m_result); }
				}
			},json);
	}
	
	
	
	//MONEY
	public static void getMyMoney(Action<string> a_handler, Action<string>  a_handlerError) {
		// Fetches the player's currency balances through get_money with an empty body and the
		// shared reply handling.
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		MEServerDialog.Instance.computeCommand(
			"get_money",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}
			, json);
	}
	
	/// <summary>
	/// Credits currency through win_money. Only positive amounts are sent: addMoney(5, 0, ...)
	/// sends eggs "5" and no plume key, and zero or negative values for both send an empty body.
	/// </summary>
	public static void addMoney(int a_eggs, int a_plume, Action<string> a_handler, Action<string> a_handlerError) {
		
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		if(a_eggs > 0) json.Add("eggs", a_eggs.ToString());
		if(a_plume > 0) json.Add("plume", a_plume.ToString());
		
		
		MEServerDialog.Instance.computeCommand(
			"win_money",
			(a_request) => {
				// As in SaveCurrentDailyRank, must_reconnect is checked before the request state.
				if(a_request.m_result == "must_reconnect"){
					MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
					return;
				}
				
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}
			, json);
	}
	
	/// <summary>
	/// Debits currency through spend_money with the same positive-only fields as addMoney, but
	/// must_reconnect is checked only on a DONE reply.
	/// </summary>
	public static void spendMoney(int a_eggs, int a_plume, Action<string> a_handler, Action<string> a_handlerError) {
		
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		if(a_eggs > 0) json.Add("eggs", a_eggs.ToString());
		if(a_plume > 0) json.Add("plume", a_plume.ToString());
		
		
		MEServerDialog.Instance.computeCommand(
			"spend_money",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}
			, json);
	}
	
	
	/// <summary>
	/// Fetches the player's potion stock through get_potions with an empty body.
	/// </summary>
	public static void getMyPotions(Action<string> a_handler, Action<string>  a_handlerError) {
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		MEServerDialog.Instance.computeCommand(
			"get_potions",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}
			, json);
	}
	
	/// <summary>
	/// Sets the on or off state of the three potion kinds through enable_potions. Each is always
	/// sent, as "1" or "0", so the server receives all three every time.
	/// </summary>
	public static void enablePotions(bool _potionHulkEnable, bool _potionFireEnable, bool _potionResurectEnable, Action<string> a_handler, Action<string> a_handlerError){
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		json.Add("hulk", _potionHulkEnable ? "1" : "0");
		json.Add("fire", _potionFireEnable ? "1" : "0");
		json.Add("resurect", _potionResurectEnable ? "1" : "0");
		
		MEServerDialog.Instance.computeCommand(
			"enable_potions",
			(a_request) => {
				// must_reconnect is tested before the request state here, as in addPotions.
				if(a_request.m_result == "must_reconnect"){
					MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
					return;
				}
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}
			, json);
		
	}
	
	/// <summary>
	/// Adds potions through add_potions; only positive counts are sent, so addPotions(0, 3, 0, ...)
	/// sends only fire "3".
	/// </summary>
	public static void addPotions (int a_potionHulk, int a_potionFire, int a_potionResurect, Action<string> a_handler, Action<string> a_handlerError){
		
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		if(a_potionHulk > 0) json.Add("hulk", a_potionHulk.ToString());
		if(a_potionFire > 0) json.Add("fire", a_potionFire.ToString());
		if(a_potionResurect > 0) json.Add("resurect", a_potionResurect.ToString());
		
		
		MEServerDialog.Instance.computeCommand(
			"add_potions",
			(a_request) => {
				// The lost-session test comes before the state test, so it applies to any request
				// state.
				if(a_request.m_result == "must_reconnect"){
					MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
					return;
				}
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}
			, json);
	}
	
	/// <summary>
	/// Removes potions through spend_potions with the same positive-only fields as addPotions,
	/// checking must_reconnect only on a DONE reply.
	/// </summary>
	public static void spendPotions(int a_potionHulk, int a_potionFire, int a_potionResurect, Action<string> a_handler, Action<string> a_handlerError){
		
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		if(a_potionHulk > 0) json.Add("hulk", a_potionHulk.ToString());
		if(a_potionFire > 0) json.Add("fire", a_potionFire.ToString());
		if(a_potionResurect > 0) json.Add("resurect", a_potionResurect.ToString());
		
		
		MEServerDialog.Instance.computeCommand(
			"spend_potions",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}
			, json);
	}
	
	/// <summary>
	/// Sends the complete accessory id list to save_accessories as one comma-separated string under
	/// id_accessories.
	/// </summary>
	public static void EraseAccessoryList(List <int> id_accessories ,Action<string> a_handler, Action<string> a_handlerError){
		if (CFMain.Instance.isAuthentified () == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		string id_accessories_str = string.Empty;
		// The comma goes after every element except the last: [2, 9, 9] becomes "2,9,9",
		// duplicates are kept, and an empty list gives "". A null list throws at Count.
		for (int i = 0; i < id_accessories.Count; i++){
			id_accessories_str += id_accessories[i];
			if (i < id_accessories.Count - 1)
				id_accessories_str += ",";
		}
		
		json.Add("id_accessories", id_accessories_str);
		
		
		MEServerDialog.Instance.computeCommand(
			"save_accessories",
			(a_request) =>{
				if (a_request.connexionState == MEHTTP_STATE_t.DONE){
					if (a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if (a_handlerError != null){
							a_handlerError(a_request.m_result);
						}
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if (a_handlerError != null){
						a_handlerError(a_request.m_result);
					}
				}
				
				
			}
			, json);
		
			
	}
	
	/// <summary>
	/// Sends save_chickens with the caller's map as the request body. The same dictionary object
	/// goes to computeCommand, so the caller chooses every key and value.
	/// </summary>
	public static void EraseChickenList(Dictionary<string, string> a_chickenList ,Action<string> a_handler, Action<string> a_handlerError){
		if (CFMain.Instance.isAuthentified () == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		MEServerDialog.Instance.computeCommand(
			"save_chickens",
			(a_request) =>{
				if (a_request.connexionState == MEHTTP_STATE_t.DONE){
					if (a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if (a_handlerError != null){
							a_handlerError(a_request.m_result);
						}
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if (a_handlerError != null){
						a_handlerError(a_request.m_result);
					}
				}
			}
			, a_chickenList);
		
		
	}
	
	//ACTION SYSTEM
	public static void challengeFriendInDeathFight(string a_id_chicken, string a_id_friend_chick ,Action<string> a_handler, Action<string> a_handlerError){
		// Challenges a friend's chicken to a death fight through death_challenge, sending the
		// player's chicken id and the target chicken id.
		if (CFMain.Instance.isAuthentified () == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}

		Dictionary<string, string> json = new Dictionary<string, string>();

		json.Add("my_id_chick", a_id_chicken.ToString());
		json.Add("id_chick_chall", a_id_friend_chick.ToString());

		MEServerDialog.Instance.computeCommand(
			"death_challenge",
			(a_request) => {
				if (a_request.connexionState == MEHTTP_STATE_t.DONE){
					
					if (a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if (a_handlerError != null){
							a_handlerError(a_request.m_result);
						}
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if (a_handlerError != null){
						a_handlerError(a_request.m_result);
					}
				}
			}
			, json);
	}
	
	/// <summary>
	/// Fetches death challenges for the chicken through get_death_challenge;
	/// getChallengeInDeathFightToFriends sends the same body to get_launch_challenge.
	/// </summary>
	public static void getChallengeInDeathFightFromFriends(string a_id_chicken,Action<string> a_handler, Action<string> a_handlerError){
		if (CFMain.Instance.isAuthentified () == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		json.Add("my_id_chick", a_id_chicken.ToString());
		
		MEServerDialog.Instance.computeCommand(
			"get_death_challenge",
			(a_request) => {
				if (a_request.connexionState == MEHTTP_STATE_t.DONE){
					if (a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if (a_handlerError != null){
							a_handlerError(a_request.m_result);
						}
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if (a_handlerError != null){
						a_handlerError(a_request.m_result);
					}
				}
			}
			, json);
	}
	
	
	/// <summary>
	/// Same body as the method above, sent to get_launch_challenge.
	/// </summary>
	public static void getChallengeInDeathFightToFriends(string a_id_chicken,Action<string> a_handler, Action<string> a_handlerError){
		if (CFMain.Instance.isAuthentified () == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		json.Add("my_id_chick", a_id_chicken.ToString());
		
		MEServerDialog.Instance.computeCommand(
			"get_launch_challenge",
			(a_request) => {
				if (a_request.connexionState == MEHTTP_STATE_t.DONE){
					if (a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if (a_handlerError != null){
							a_handlerError(a_request.m_result);
						}
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if (a_handlerError != null){
						a_handlerError(a_request.m_result);
					}
				}
			}
			, json);
	}
	
	/// <summary>
	/// Answers a death challenge by id through deathChallenge, a command name distinct from
	/// death_challenge used to issue one; accept true sends "1" and false sends "0".
	/// </summary>
	public static void answerDeathChallenge(string a_id_challenge, bool accept ,Action<string> a_handler, Action<string> a_handlerError){
		if (CFMain.Instance.isAuthentified () == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}

		Dictionary<string, string> json = new Dictionary<string, string>();

		json.Add("id_challenge", a_id_challenge.ToString());
		json.Add("accept", accept ? "1" : "0");

		MEServerDialog.Instance.computeCommand(
			"deathChallenge",
			(a_request) => {
				if (a_request.connexionState == MEHTTP_STATE_t.DONE){
					if (a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if (a_handlerError != null){
							a_handlerError(a_request.m_result);
						}
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if (a_handlerError != null){
						a_handlerError(a_request.m_result);
					}
				}
			}
			, json);
	}
	
	/// <summary>
	/// Requests getDeathChallengeFight with an empty body and the shared reply handling.
	/// </summary>
	public static void getDeathChallengeFight(string a_id_chicken,Action<string> a_handler, Action<string> a_handlerError){
		if (CFMain.Instance.isAuthentified () == false){
			a_handlerError("must_be_auth_to_perform");
			return;
		}

		Dictionary<string, string> json = new Dictionary<string, string>();

		MEServerDialog.Instance.computeCommand(
			"getDeathChallengeFight",
			(a_request) => {
				if (a_request.connexionState == MEHTTP_STATE_t.DONE){
					if (a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if (a_handlerError != null){
							a_handlerError(a_request.m_result);
						}
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if (a_handlerError != null){
						a_handlerError(a_request.m_result);
					}
				}
			}
			, json);
	}
	
	/// <summary>
	/// Fetches the slot count through get_slots, calling computeCommand with only the command and
	/// the callback, without a body map.
	/// </summary>
	public static void GetNbSlots (Action<string> a_handler, Action<string> a_handlerError) {
		if (CFMain.Instance.isAuthentified () == false) {
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		MEServerDialog.Instance.computeCommand(
			"get_slots",
			(a_request) => {
				if (a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if (a_request.m_result == "must_reconnect") {
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if (a_handlerError != null) {
							a_handlerError(a_request.m_result);
						}
						return;
					}
					
					if (a_handler != null) {
						a_handler(a_request.m_result);
					}
				}
				else {
					CFMain.Instance.Disconnect(false);
					if (a_handlerError != null) {
						a_handlerError(a_request.m_result);
					}
				}
			});
	}
	
	/// <summary>
	/// Requests one more chicken slot through add_slot, with no body map.
	/// </summary>
	public static void AddSlot (Action<string> a_handler, Action<string> a_handlerError) {
		if (CFMain.Instance.isAuthentified () == false) {
			a_handlerError("must_be_auth_to_perform");
			return;
		}

		// The local total is raised as soon as the request is issued, before any reply; neither
		// callback path adjusts it.
		ChickenManager.Instance.nbSlotsTotal++;
		
		MEServerDialog.Instance.computeCommand(
			"add_slot",
			(a_request) => {
				if (a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if (a_request.m_result == "must_reconnect") {
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if (a_handlerError != null) {
							a_handlerError(a_request.m_result);
						}
						return;
					}
					
					if (a_handler != null) {
						a_handler(a_request.m_result);
					}
				}
				else {
					CFMain.Instance.Disconnect(false);
					if (a_handlerError != null) {
						a_handlerError(a_request.m_result);
					}
				}
			});
	}
	
	/// <summary>
	/// Unlocks a background by id through unlock_bg, sent under bg_id.
	/// </summary>
	public static void UnlockBG (int a_bg_id, Action<string> a_handler, Action<string> a_handlerError) {
		if (CFMain.Instance.isAuthentified () == false) {
			a_handlerError("must_be_auth_to_perform");
			return;
		}

		Dictionary<string, string> json = new Dictionary<string, string>();
		json.Add("bg_id", a_bg_id.ToString());
	
		MEServerDialog.Instance.computeCommand(
			"unlock_bg",
			(a_request) => {
				if (a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if (a_request.m_result == "must_reconnect") {
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if (a_handlerError != null) {
							a_handlerError(a_request.m_result);
						}
						return;
					}
					
					if (a_handler != null) {
						a_handler(a_request.m_result);
					}
				}
				else {
					CFMain.Instance.Disconnect(false);
					if (a_handlerError != null) {
						a_handlerError(a_request.m_result);
					}
				}
			}
			, json);
	}
	
	/// <summary>
	/// Requests unlock_money_multi with no body map and the shared reply handling.
	/// </summary>
	public static void UnlockMoneyMultiplicator (Action<string> a_handler, Action<string> a_handlerError) {
		if (CFMain.Instance.isAuthentified () == false) {
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		MEServerDialog.Instance.computeCommand(
			"unlock_money_multi",
			(a_request) => {
				if (a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if (a_request.m_result == "must_reconnect") {
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if (a_handlerError != null) {
							a_handlerError(a_request.m_result);
						}
						return;
					}
					
					if (a_handler != null) {
						a_handler(a_request.m_result);
					}
				}
				else {
					CFMain.Instance.Disconnect(false);
					if (a_handlerError != null) {
						a_handlerError(a_request.m_result);
					}
				}
			}
			);
	}
	
	/// <summary>
	/// Requests unlock_xp_multi with no body map; otherwise identical to UnlockMoneyMultiplicator.
	/// </summary>
	public static void UnlockXPMultiplicator (Action<string> a_handler, Action<string> a_handlerError) {
		if (CFMain.Instance.isAuthentified () == false) {
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		MEServerDialog.Instance.computeCommand(
			"unlock_xp_multi",
			(a_request) => {
				if (a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if (a_request.m_result == "must_reconnect") {
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if (a_handlerError != null) {
							a_handlerError(a_request.m_result);
						}
						return;
					}
					
					if (a_handler != null) {
						a_handler(a_request.m_result);
					}
				}
				else {
					CFMain.Instance.Disconnect(false);
					if (a_handlerError != null) {
						a_handlerError(a_request.m_result);
					}
				}
			}
			);
	}
	
	
	/// <summary>
	/// Captures a region of the active render target into a new texture and uploads it as PNG
	/// through update_chicken_picture. The texture is returned in every case, including when not
	/// authenticated, in which case nothing is uploaded. On a failed request state it calls
	/// Disconnect(true), where the other methods pass false.
	/// </summary>
	public static Texture printAndSendPicture(string chicken_id, Rect a_viewport, Action<string> a_handler, Action<string>  a_handlerError){
		
		// Width and height are truncated to int, so a 200.7 by 150.2 viewport gives a 200 by 150
		// RGB24 texture with mipmaps enabled.
		Texture2D zone = new Texture2D((int)a_viewport.width, (int)a_viewport.height, TextureFormat.RGB24, true);
		// ReadPixels copies from whatever render target is active when this runs and writes at the
		// texture origin; Apply then uploads the pixels so the returned texture shows them.
		zone.ReadPixels(new Rect(a_viewport.x, a_viewport.y, a_viewport.width, a_viewport.height), 0, 0);
		zone.Apply();
		
		if(CFMain.Instance.isAuthentified() == false){
			a_handlerError("must_be_auth_to_perform");
			return zone;
		}
		
		// The capture is encoded only after the precheck, so an unauthenticated call skips the
		// encoding and returns the raw texture.
		byte[] bytes = zone.EncodeToPNG();
	
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		Dictionary<string, byte[]> pngs = new Dictionary<string, byte[]>();
		
		json.Add("id_chicken", chicken_id.ToString());		
		// The PNG bytes travel in a separate byte map under chicken_png, passed as the fifth
		// argument with a null flag map.
		pngs.Add("chicken_png", bytes );
		
		MEServerDialog.Instance.computeCommand(
			"update_chicken_picture",
			(a_request) => {
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if(a_handlerError != null) { a_handlerError(a_request.m_result); }
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(true);					
					if(a_handlerError != null) { a_handlerError(a_request.m_result); }
				}
			}
			, json, null, pngs);
		
		return zone;
	}
	
	
	/// <summary>
	/// Records an evolution for the chicken through update_last_evolution, sending only its id.
	/// </summary>
	public static void UpdateLastEvolutionTimeStamp(int a_id_chicken ,Action<string> a_handler, Action<string> a_handlerError){

		if (CFMain.Instance.isAuthentified () == false) {
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		json.Add("id_chicken", a_id_chicken.ToString());
		
		MEServerDialog.Instance.computeCommand(
			"update_last_evolution",
			(a_request) => {
				if (a_request.connexionState == MEHTTP_STATE_t.DONE){
					if (a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if (a_handlerError != null){
							a_handlerError(a_request.m_result);
						}
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if (a_handlerError != null){
						a_handlerError(a_request.m_result);
					}
				}
			}
			, json);
		
		
	}
	
	/// <summary>
	/// Records a match date for the chicken through update_last_match. The double is truncated
	/// toward zero before sending, so 1500.9 becomes "1500"; values outside the int range do not
	/// convert to a meaningful number.
	/// </summary>
	public static void UpdateLastMatchDate(int a_id_chicken, double a_dateMatch ,Action<string> a_handler, Action<string> a_handlerError){
		//On envoi la requête au serveur et on joue avec les callbacks
		if (CFMain.Instance.isAuthentified () == false) {
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		json.Add("id_chicken", a_id_chicken.ToString());
		json.Add("date_match", ((int)a_dateMatch).ToString());
		
		MEServerDialog.Instance.computeCommand(
			"update_last_match",
			(a_request) => {
				if (a_request.connexionState == MEHTTP_STATE_t.DONE){
					if (a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if (a_handlerError != null){
							a_handlerError(a_request.m_result);
						}
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if (a_handlerError != null){
						a_handlerError(a_request.m_result);
					}
				}
			}
			, json);
	}
	
	/// <summary>
	/// Builds an avatar URL by dropping the last path segment of the server URL and appending the
	/// avatar script with the id. Example: a server URL "x/api/s" and id "7" give
	/// "x/api/avatars/avatchicken.php?id=7". A server URL with no '/' makes LastIndexOf return -1
	/// and Substring throw.
	/// </summary>
	public static string GetUrlAvatar(string idUser) {
		
		string serverBaseUrl = MEngine.Instance.getServerUrl().Substring(0, MEngine.Instance.getServerUrl().LastIndexOf("/"));
		return serverBaseUrl + "/avatars/avatchicken.php?id=" + idUser;
	}
	
	
	
	//==========================
	//Textures Management
	//==========================
	//Cas des chickens	
	public void invalidateTextureLoadedForChicken(int a_id_chicken = -1){
		
		// Marks a chicken's avatar as stale: the loading flag becomes false and the cached texture
		// null, creating either entry if it is missing, so the next getTextureImgOfChicken call
		// starts a fresh download. The default id -1 is an ordinary key here.
		if(m_chickens_loading.ContainsKey(a_id_chicken) == false){
			m_chickens_loading.Add(a_id_chicken, false);
		}else {
			m_chickens_loading[a_id_chicken] = false;
		}
		
		if(m_chickens_texture.ContainsKey(a_id_chicken) == false){
			m_chickens_texture.Add(a_id_chicken, null);
		}else {
			m_chickens_texture[a_id_chicken] = null;
		}
	}
	
	/// <summary>
	/// Returns the cached avatar or null, starting a download when none has been started. With a
	/// texture entry and no flag, or a false flag, it clears the texture, sets the flag, starts
	/// loadMyUrl and returns the now-null entry. With a true flag it returns whatever is cached:
	/// null while the download runs, the texture afterwards. With no texture entry it adds a null
	/// one, sets the flag, starts a download and returns null.
	/// </summary>
	public Texture getTextureImgOfChicken(int a_id_chicken = -1){
				
		if(m_chickens_texture.ContainsKey(a_id_chicken) == true){
			if(!m_chickens_loading.ContainsKey(a_id_chicken)) {
				m_chickens_texture[a_id_chicken] = null;
				// Setting the flag before the coroutine starts means a second call during the same
				// download lands in the true-flag case and does not start another one.
				m_chickens_loading.Add(a_id_chicken, true);
				
				string urlAvatar = GetUrlAvatar(a_id_chicken.ToString());
				if(urlAvatar == null || urlAvatar == string.Empty){ return null; }
				StartCoroutine(loadMyUrl(urlAvatar, a_id_chicken));
				
			}
			else if(!m_chickens_loading[a_id_chicken]) {
				
				m_chickens_texture[a_id_chicken] = null;
				m_chickens_loading[a_id_chicken] = true;
				
				string urlAvatar = GetUrlAvatar(a_id_chicken.ToString());
				if(urlAvatar == null || urlAvatar == string.Empty){ return null; }
				StartCoroutine(loadMyUrl(urlAvatar, a_id_chicken));
			}
			
			// Reached by all three cases above; in the two download branches the entry was just
			// cleared, so this returns null.
			return m_chickens_texture[a_id_chicken];
		}else {
			// First request for this id: a null entry is added and the flag is forced to true, so
			// repeated calls while downloading return null without new downloads.
			m_chickens_texture.Add(a_id_chicken, null);
			
			if(m_chickens_loading.ContainsKey(a_id_chicken) == false){
				m_chickens_loading.Add(a_id_chicken, true);
			}else if(m_chickens_loading[a_id_chicken] == false) {
				m_chickens_loading[a_id_chicken] = true;
			}
			
			string urlAvatar = GetUrlAvatar(a_id_chicken.ToString());
			if(urlAvatar == null || urlAvatar == string.Empty){ return null; }
			StartCoroutine(loadMyUrl(urlAvatar, a_id_chicken));
			return null;
		}
		
	}
	
	
	/// <summary>
	/// Downloads a chicken's avatar and hands the texture, paired with the chicken, to a_handler
	/// instead of storing it in the cache. The coroutine runs on the component from Instance, which
	/// is created on demand; a_chicken must be non-null because its ID is read first.
	/// </summary>
	public static void loadChickenImage(Chicken a_chicken, Action<Chicken, Texture> a_handler) {
		
		string urlAvatar = GetUrlAvatar(a_chicken.ID.ToString());
		if(urlAvatar == null || urlAvatar == string.Empty){ return; }
		Instance.StartCoroutine(loadMyUrl(urlAvatar, a_chicken.ID, a_chicken, a_handler));
	}
	
	
	/// <summary>
	/// Coroutine that downloads url with WWW, waits for it to finish, then delivers a texture. With
	/// both a handler and a chicken it calls the handler; otherwise it writes into the Instance
	/// cache under a_id_chicken. A null or empty error counts as success. Any error delivers a
	/// fallback texture from Resources instead, which is null when that resource is absent. The
	/// loading flag is left unchanged.
	/// </summary>
	public static IEnumerator loadMyUrl (string url, int a_id_chicken, Chicken a_chicken = null, Action<Chicken, Texture> a_handler = null) {
		
		WWW www = new WWW(url);
		
		// Yielding the WWW object suspends the coroutine until the download ends, whether it
		// succeeded or failed.
		yield return www;
		
		if (www.error == null || www.error == string.Empty){
			if(a_handler != null && a_chicken != null) {
				a_handler(a_chicken, www.texture);
			}else {
				// The indexer assignment adds the key if it is missing, so a download started
				// without a prior cache entry still lands in the cache.
				Instance.m_chickens_texture[a_id_chicken] = www.texture;
			}
		}else{
			if(a_handler != null && a_chicken != null) {
				a_handler(a_chicken, Resources.Load("Texture/chickenPlayer", typeof(Texture)) as Texture);
			}else {
				Instance.m_chickens_texture[a_id_chicken] = Resources.Load("Textures/chickenPlayer", typeof(Texture)) as Texture;
			}
		}
	}
	
	
	
	
	/// <summary>
	/// Fetches a leaderboard page starting at offset start. The command comes from a_type:
	/// TOURNAMENT, FRIENDLY and DEATH map to top_tournament, top_friendlyfight and top_deathfight,
	/// and any other value keeps the initial top_tournament.
	/// </summary>
	public static void GetTopLeaderBoard (int start, typeLeaderBoard a_type, Action<string> a_handler, Action<string> a_handlerError) {
		if (CFMain.Instance.isAuthentified() == false) {
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		json.Add("start", start.ToString());
		
		string a_path = "top_tournament";
		
		switch(a_type){
		
		case typeLeaderBoard.TOURNAMENT:
			a_path = "top_tournament";
			break;
			
		case typeLeaderBoard.FRIENDLY:
			a_path = "top_friendlyfight";
			break;
			
		case typeLeaderBoard.DEATH:
			a_path = "top_deathfight";
			break;
		}
		
		MEServerDialog.Instance.computeCommand(
			a_path,
			(a_request) => {
				if (a_request.connexionState == MEHTTP_STATE_t.DONE){
					
					if (a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if (a_handlerError != null){
							a_handlerError(a_request.m_result);
						}
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if (a_handlerError != null){
						a_handlerError(a_request.m_result);
					}
				}
			},
			json);
	}
	
	
	
	/// <summary>
	/// Fetches the leaderboard position of chicken a_id. The command comes from a_type through
	/// my_position_tournament, my_position_friendlyfight or my_position_deathfight, and any
	/// unlisted value keeps the initial tournament path.
	/// </summary>
	public static void GetMyPositionLeaderBoard (int a_id, typeLeaderBoard a_type, Action<string> a_handler, Action<string> a_handlerError) {
		if (CFMain.Instance.isAuthentified() == false) {
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		json.Add("id_chicken", a_id.ToString());
		
		string a_path = "my_position_tournament";
		
		switch(a_type){	
		case typeLeaderBoard.TOURNAMENT:
			a_path = "my_position_tournament";
			break;
			
		case typeLeaderBoard.FRIENDLY:
			a_path = "my_position_friendlyfight";
			break;
			
		case typeLeaderBoard.DEATH:
			a_path = "my_position_deathfight";
			break;
		}
		
		MEServerDialog.Instance.computeCommand(
			a_path,
			(a_request) => {
				if (a_request.connexionState == MEHTTP_STATE_t.DONE){
					
					if (a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if (a_handlerError != null){
							a_handlerError(a_request.m_result);
						}
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if (a_handlerError != null){
						a_handlerError(a_request.m_result);
					}
				}
			},
			json);
	}
	
	
	/// <summary>
	/// Requests the leaderboard size for a_type through nb_tournament, nb_friendlyfight or
	/// nb_deathfight with an empty body; an enum value not listed in the switch keeps the initial
	/// path string.
	/// </summary>
	public static void GetNbPagesLeaderboard (typeLeaderBoard a_type, Action<string> a_handler, Action<string> a_handlerError) {
		if (CFMain.Instance.isAuthentified() == false) {
			a_handlerError("must_be_auth_to_perform");
			return;
		}
		
		Dictionary<string, string> json = new Dictionary<string, string>();
		
		string a_path = "nbtournament";
		
		switch(a_type){
		
		case typeLeaderBoard.TOURNAMENT:
			a_path = "nb_tournament";
			break;
			
		case typeLeaderBoard.FRIENDLY:
			a_path = "nb_friendlyfight";
			break;
			
		case typeLeaderBoard.DEATH:
			a_path = "nb_deathfight";
			break;
		}
		
		MEServerDialog.Instance.computeCommand(
			a_path,
			(a_request) => {
				if (a_request.connexionState == MEHTTP_STATE_t.DONE){
					
					if (a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						if (a_handlerError != null){
							a_handlerError(a_request.m_result);
						}
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					CFMain.Instance.Disconnect(false);
					if (a_handlerError != null){
						a_handlerError(a_request.m_result);
					}
				}
			},
			json);
	}
	
	
	
	/// <summary>
	/// Fetches purchasable packs for the platform id "fbcredits" through get_packs, without the
	/// authentication precheck and with explicit null flag and image maps. Only a success handler
	/// exists: a must_reconnect reply shows the popup and disconnects without any callback. A
	/// failed state disconnects only when the player is already unauthenticated, again without any
	/// callback.
	/// </summary>
	public static void GetPacksProductIds(Action<string> a_handler) {
		Dictionary<string, string> json = new Dictionary<string, string>();
		json.Add("id_platform", "fbcredits");
		
		MEServerDialog.Instance.computeCommand(
			"get_packs",
			(a_request) => {
				string ss = a_request.ToString();
				if(a_request.connexionState == MEHTTP_STATE_t.DONE) {
					if(a_request.m_result == "must_reconnect"){
						MEMenu.AddPopup("txt__ErrorSessionLose", "txt__MustReconnectMSG", MEPopupType.Alert);
						CFMain.Instance.Disconnect(false);
						return;
					}
					if(a_handler != null) { a_handler(a_request.m_result); }
				}
				else {
					// An authenticated player whose pack request fails stays connected, and the
					// caller is not told.
					if (CFMain.Instance.isAuthentified () == false){
						CFMain.Instance.Disconnect(false);
					}
				}
			}
			,json, null, null);
	}
}
