using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using BulkyPix.Unity;

public class CFMain : MonoBehaviour
{	
	CF_STATE_GLOBAL	m_state				= CF_STATE_GLOBAL.DISCONNECTED;
	CF_FB_STATE_GLOBAL	m_fb_state;
	
	public MEPage m_authenticatedPage;
	private MEPage m_loggoutPage;
	public MEPage m_createAccountPage;
	public MEPage m_LoginPage;
	public MEPage m_create_associate_fb_account;
	public MEPage m_create_associate_mobile_fb_account;

	static byte[] key_priv	 = MEUtilities.HexStringDecode("5638850CBA2C4A101EA8DA81FA2D82119AA4A1E4444E5D39");
	
	public Texture2D m_connectedIcon;
	public Texture2D m_disconnectedIcon;
	
	private static bool m_lastAnswerOnCreation = false;	
	
	protected string m_oldID			= string.Empty;
	protected string m_oldlastName		= string.Empty;
	protected string m_oldfirstName		= string.Empty;
	protected string m_oldmail			= string.Empty;
	protected string m_oldFacebookID	= string.Empty;
	protected string m_oldpwdEncrypted	= string.Empty;
	
	protected static CFMain m_instance;
	public static CFMain Instance
	{
		get
		{
			return m_instance;
		}
	}
	
	public string m_login;
	public string m_password;
	
	/**
	 * \brief Called by the unity framework to awake game objects BEFORE everything starts
	 */
	void Awake()
	{
		m_instance = this;
		
		#if UNITY_WEBPLAYER
		MEServerDialog.m_hash_key = "HASH_KEY_WEB_PLACEHOLDER";
		#endif
		
		#if UNITY_IPHONE && !UNITY_EDITOR
		MEServerDialog.m_hash_key = "HASH_KEY_IOS_PLACEHOLDER";
		#endif
		
		#if UNITY_ANDROID && !UNITY_EDITOR
		MEServerDialog.m_hash_key = "HASH_KEY_ANDROID_PLACEHOLDER";
		#endif

		// GUIManager 1ere initialisation
		GUIManager.InitInstance();
		
		// important a faire avant les summon pour eviter un bug
		MenuManager mm = MenuManager.instance;
	}
		
	
	public void SetPageAddress ( string a_address )
	{
		
		// check if we are in facebook webpage
#if UNITY_WEBPLAYER
		if ( a_address.Contains( "facebook" ) )
		{		
			BulkyFacebook.status = BulkyFacebook.FacebookStatus_t.FACEBOOK_WEBPAGE;
		}
		else
			BulkyFacebook.status = BulkyFacebook.FacebookStatus_t.OTHER_WEBPAGE;
#endif
		
		autoLogin( true );
	}
		
	public void autoLogin( bool a_force = false )
	{
		
		MEMenu.AddPopup( UTextManager.GetText("txt__Loading"), UTextManager.GetText("txt__PleaseWait"),  MEPopupType.Load  , (MEAction)null);


		if ( m_state == CF_STATE_GLOBAL.DISCONNECTED )
		{			
			
#if UNITY_WEBPLAYER			
			if ( !a_force && Application.isWebPlayer && BulkyFacebook.status == BulkyFacebook.FacebookStatus_t.UNKNOWN )
			{
				Application.ExternalEval("isUnityOnFacebook('ChickenFight','SetPageAddress')");
				return;
			}
#endif
						
			string login 		= MEProfile.GetValue( MEProfile.PROFILE_DATA_t.MAIL );
	        string password 	= MEProfile.GetValue( MEProfile.PROFILE_DATA_t.PASSWORD );
	        string fb_id 		= MEProfile.FacebookID;
	        bool isFBLastConnection = MEProfile.isFBLastConnection;
			
			if ( BulkyFacebook.status == BulkyFacebook.FacebookStatus_t.FACEBOOK_WEBPAGE )
			{
				_loggin("", "", true, true);
			}
			// "launch" mobile connection
			else if ( Application.internetReachability != NetworkReachability.NotReachable && isFBLastConnection && fb_id != string.Empty && !Application.isEditor)
			{
				_loggin("", "", true, true);
			}
			// no preview, no FBconnect
	        else if ( Application.internetReachability != NetworkReachability.NotReachable && login != string.Empty && password != string.Empty )
	        {	       
	
				m_login = login;
		        m_password = MEUtilities.decryptMsg( password, key_priv, key_priv, ENCRYPT_METHOD_t.TRIPLE_DES, CipherMode.CBC );
		        _loggin( m_login, m_password );			
			}
			else
			{				
				_errorLoggedIn();
			}
		}
	}	
	
	
	public void BulkyLogin( string _login, string _password, bool _fblogin )
	{
		MEMenu.AddPopup( UTextManager.GetText("txt__Loading"), UTextManager.GetText("txt__PleaseWait"),  MEPopupType.Load  , (MEAction)null);


		m_login 		= string.Empty;
       	m_password	 	= string.Empty;
		if ( !_fblogin )
		{
			m_login 		= _login;
			m_password	 	= _password;
		}
		_loggin( m_login, m_password, _fblogin, false );
		MEMenu.RemovePopup( UTextManager.GetText("txt__Loading") );
	}
	
	public void Login( bool fb_login )
	{
		MEMenu.AddPopup( UTextManager.GetText("txt__Loading"), UTextManager.GetText("txt__PleaseWait"),  MEPopupType.Load  , (MEAction)null);


		m_login 		= string.Empty;
       	m_password	 	= string.Empty;
		if ( !fb_login )
		{
			m_login 		= MEMenu.formData[ "loggin_field" ];
	        m_password 		= MEMenu.formData[ "password_field" ];
		}
		_loggin( m_login, m_password, fb_login, false );
		MEMenu.RemovePopup( UTextManager.GetText("txt__Loading") );
	}	
		
	public void Loggout()
	{		
		// no error handling	
		if ( m_state != CF_STATE_GLOBAL.DISCONNECTED )
		{
			MEProfile.lastName				= string.Empty;
			MEProfile.firstName				= string.Empty;
			MEServerDialog.m_sessid			= string.Empty;
			MEProfile.mail					= string.Empty;
			MEProfile.password				= string.Empty;
			MEProfile.isFBLastConnection	= false;
			MEProfile.Save();
		
			_LoggedOut();
		}
	}	
		
	public void setDisconnectOnConnect()
	{		
		// no error handling	
		if ( m_state != CF_STATE_GLOBAL.DISCONNECTED )
		{
			MEProfile.id				= m_oldID;
			MEProfile.lastName			= m_oldlastName;
			MEProfile.firstName			= m_oldfirstName;
			MEProfile.mail				= m_oldmail;
			MEProfile.FacebookID		= m_oldFacebookID;
			MEProfile.password			= m_oldpwdEncrypted;
			MEProfile.Save();
		
			_LoggedOut();
		}
	}
	
	
	/**
	 * \brief Disconnect player
	 */
	public void Disconnect( bool a_error = false )
	{
		if ( a_error )
		{
			// popup d'info
			MEMenu.AddPopup( "_ErrorUnreachableServer", "_ErrorUnreachableServerMSG", MEPopupType.Alert , (MEAction)null);
		}
		
		m_state = CF_STATE_GLOBAL.DISCONNECTED;

		if(this.OnDisconnection != null)
		{
			this.OnDisconnection();
		}
	}
	
	public void BulkyAssociateAccount( bool _isCreated, string _name, string _login = "", string _password = "")
	{
		if ( _isCreated )
		{			
			string lastName = "unknown";
			string firstName = "unknown";
			string nickName = _name;
			
			MEProfile.isFBLastConnection = true;
			
			HttpRequests.AssociateCreateFB( BulkyFacebook.Instance.myUser.id, firstName, lastName , nickName ,  delegate ( string _result ) {
					
				if ( !checkErrorAndShowPopUpAccordingly ( _result ) )
				{
					m_fb_state = CF_FB_STATE_GLOBAL.ASSOCIATED;				
					_loggedIn( _result );
				}
				else
				{
					BulkyFacebook.Instance.Logout();
				}
				
			}, delegate( string _error ) { });
		}
		else
		{				
			
			m_login 		= _login;
			m_password	 	= _password;
			
			HttpRequests.AssociateFB( BulkyFacebook.Instance.myUser.id, m_login, m_password,  delegate ( string _result ) {
	
				if ( !checkErrorAndShowPopUpAccordingly ( _result ) )
				{				
					m_fb_state = CF_FB_STATE_GLOBAL.ASSOCIATED;
					
					_loggin( "", "", true, false );
				}
				else
				{
					BulkyFacebook.Instance.Logout();
				}
				
			}, delegate( string _error ) { } );
		}
	}
	
	public void BulkyAssociateCurrentAccount( bool m_isCreated = false )
	{
		BulkyAssociateAccount( m_isCreated, m_login, m_login, m_password );
	}
	
	/**
	 * \brief Associate facebook account to app account
	 */
	public void AssociateAccount( bool m_isCreated )
	{
		
		if ( m_isCreated )
		{			
			string lastName = "unknown";
			string firstName = "unknown";
			string nickName = MEMenu.formData["create_nickname_field"];
			
			MEProfile.isFBLastConnection = true;
			
			HttpRequests.AssociateCreateFB( BulkyFacebook.Instance.myUser.id, firstName, lastName , nickName ,  delegate ( string _result ) {
				
				if ( !checkErrorAndShowPopUpAccordingly ( _result ) )
				{
					m_fb_state = CF_FB_STATE_GLOBAL.ASSOCIATED;				
					_loggedIn( _result );
				}
				
			}, delegate( string _error ) { /*nothing */ } );
		}
		else
		{			
			m_login 		= MEMenu.formData[ "loggin_nickname_field" ];
	        m_password 		= MEMenu.formData[ "loggin_password_field" ];
			
			HttpRequests.AssociateFB( BulkyFacebook.Instance.myUser.id, m_login, m_password,  delegate ( string _result ) {
	
				if ( !checkErrorAndShowPopUpAccordingly ( _result ) )
				{				
					m_fb_state = CF_FB_STATE_GLOBAL.ASSOCIATED;
					_loggin( "", "", true, false );
				}
				
			}, delegate( string _error ) { /*nothing */ } );
		}
	}
	
	public void AssociateConnectedAccount()
	{
		if ( m_state == CF_STATE_GLOBAL.AUTHENTICATED )
		{		
			HttpRequests.AssociateAuthFB( BulkyFacebook.Instance.myUser.id, delegate ( string _result ) {
	
				if ( !checkErrorAndShowPopUpAccordingly ( _result ) )
				{				
					m_fb_state = CF_FB_STATE_GLOBAL.ASSOCIATED;
				}
				
			}, delegate( string _error ) { Disconnect( false/*Don't show local popup*/ ); } );
		}
	}
		
	static public bool checkErrorAndShowPopUpAccordingly( string a_result, bool showPopUp = true )
	{
		if ( a_result == "error" )
		{
			if ( showPopUp )
				MEMenu.AddPopup(  UTextManager.GetText("txt__ConnectionError"), UTextManager.GetText("txt__ConnectionError"),  MEPopupType.Alert , (MEAction)null);
			return true;
		}
		else if ( a_result == "invalid_mail" )
		{
			if ( showPopUp )
				MEMenu.AddPopup(  UTextManager.GetText("txt__ConnectionError"), UTextManager.GetText("txt__ConnectionErrorMail"),  MEPopupType.Alert , (MEAction)null);
			return true;
		}
		else if ( a_result == "invalid_pwd" )
		{
			if ( showPopUp )
				MEMenu.AddPopup(  UTextManager.GetText("txt__ConnectionError"), UTextManager.GetText("txt__ConnectionErrorPwd"),  MEPopupType.Alert , (MEAction)null);
			return true;
		}
		else if ( a_result == "invalid_firstname" )
		{
			if ( showPopUp )
				MEMenu.AddPopup(  UTextManager.GetText("txt__ConnectionError"), UTextManager.GetText("txt__FormFieldMissing"),  MEPopupType.Alert , (MEAction)null);
			return true;
		}
		else if ( a_result == "invalid_name" )
		{
			if ( showPopUp )
				MEMenu.AddPopup(  UTextManager.GetText("txt__ConnectionError"), UTextManager.GetText("txt__FormFieldMissing"),  MEPopupType.Alert , (MEAction)null);
			return true;
		}
		else if ( a_result == "invalid_nickname" )
		{
			if ( showPopUp )
				MEMenu.AddPopup(  UTextManager.GetText("txt__ConnectionError"), UTextManager.GetText("txt__FormFieldMissing"),  MEPopupType.Alert , (MEAction)null);
			return true;
		}
		else if ( a_result == "wrong_login" )
		{
			if ( showPopUp )
				MEMenu.AddPopup(  UTextManager.GetText("txt__ConnectionError"), UTextManager.GetText("txt__ConnectionErrorPwd"),  MEPopupType.Alert , (MEAction)null);
			return true;
		}
		else if ( a_result == "account_already_associate" )
		{
			if ( showPopUp )
				MEMenu.AddPopup(  UTextManager.GetText("txt__ConnectionError"), UTextManager.GetText("txt__facebook_already_linked"),  MEPopupType.Alert , (MEAction)null);
			return true;
		}
		else if ( a_result == "login_already_exists" )
		{
			if ( showPopUp )
				MEMenu.AddPopup(  UTextManager.GetText("txt__ConnectionError"), UTextManager.GetText("txt__ConnectionErrorAlreadyExists"),  MEPopupType.Alert , (MEAction)null);
			return true;
		}
		else if ( a_result == "email_already_used" )
		{
			if ( showPopUp )
				MEMenu.AddPopup(  UTextManager.GetText("txt__ConnectionError"), UTextManager.GetText("txt__SuscribeMailAlreadyUsed"),  MEPopupType.Alert , (MEAction)null);
			return true;
		}
		else if ( a_result == "internal_error" )
		{
			if ( showPopUp )
				MEMenu.AddPopup(  UTextManager.GetText("txt__ConnectionError"), UTextManager.GetText("txt__ConnectionError"),  MEPopupType.Alert , (MEAction)null);			
			return true;
		}
		else if ( a_result == "invalid_login" )
		{
			if ( showPopUp )
				MEMenu.AddPopup(  UTextManager.GetText("txt__ConnectionError"), UTextManager.GetText("txt__ConnectionErrorCommon"),  MEPopupType.Alert , (MEAction)null);
			return true;
		}
		
		return false;
	}
	
	public void CreateAccount(  string pseudo, string email, string mdp, string mdp2 )
	{	
		if ( mdp != mdp2 || mdp.Length == 0 )
		{
			MEMenu.AddPopup(  UTextManager.GetText("txt__SuscribeFail"), UTextManager.GetText("txt__FormFieldPwdError"),  MEPopupType.Alert , (MEAction)null);
			return;	
		}
		
		MEProfile.GlobalState		= MEProfile.MEPROFILE_GLOBAL_STATUS_t.CONNECT;
		
		string lastName 			= "Unknown";
		string firstName 			= "Unknown";
		
		m_login 	= pseudo;
        m_password 	= mdp;
				
		PopupBase.PopupConfig config = new PopupBase.PopupConfig();
		
		config.SetText("Title", UTextManager.GetText( "txt__Loading" ));
		config.SetText("Message", UTextManager.GetText( "txt__PleaseWait" ));
		GUIManager.OpenPopup(GUIConstants.PopupType.Load, true, new System.Object[] { config } );
		
		
		HttpRequests.Suscribe( lastName, firstName, m_login, email, m_password,  delegate ( string _result ) {
		
			MEMenu.RemovePopup( UTextManager.GetText( "txt__Loading" ) );
			
			// invalid login case
			// renvoie une chaine de caracteres	

			if (  !checkErrorAndShowPopUpAccordingly ( _result ) )
			{
				_loggin( m_login, m_password, false, false, true );					
			}
			
		}, delegate( string _error ) {
			
			// Alert network error
			PopupManager.instance.CloseInterface((int)GUIConstants.PopupType.Load);
			
			MEMenu.AddPopup(  UTextManager.GetText("txt__ConnectionError"), UTextManager.GetText("txt__ConnectionErrorCommon"),  MEPopupType.Alert , (MEAction)null);			
		} );
	}

	public bool isAuthentified()
	{
		return m_state == CF_STATE_GLOBAL.AUTHENTICATED;
	}
		
	public bool isAssociated()
	{
		return m_fb_state == CF_FB_STATE_GLOBAL.ASSOCIATED;
	}
	
	public bool isFacebookEmbedApp()
	{
		if ( BulkyFacebook.status == BulkyFacebook.FacebookStatus_t.FACEBOOK_WEBPAGE )
			return true;
		
		return false;
	}
		
	//
	// Private methods
	//
		
	
	// init connection
	protected void _loggin( string a_login, string a_password, bool a_facebook = false, bool a_auto = true, bool a_creation = false )
	{
		if ( m_state == CF_STATE_GLOBAL.DISCONNECTED )
		{
		   BulkyFacebook.Instance.ClearFriendList();
		}

		if ( !a_facebook )
        {
			if ( BulkyFacebook.Instance.isSessionValid )
			{
				BulkyFacebook.Instance.Logout();
			}
						
        	MEProfile.isFBLastConnection = false;
					
	        HttpRequests.Login( a_login, a_password,  delegate ( string _result )
			{

					// invalid login case
					// renvoie une chaine de caracteres	

					if (  checkErrorAndShowPopUpAccordingly ( _result, ( !a_auto ) ? true : false ) )
					{
						if ( a_auto )
						{
							_errorLoggedIn();
						}
					}
					else if ( _result != string.Empty )
					{
						_loggedIn( _result, a_creation );
					}
					else
					{					
						_errorLoggedIn();
					}
			
        		
			}, delegate( string _error ) {				
	
				{					
					// invalid connection	
					_errorLoggedIn();					
				}
				
			} );
		}
		else
		{
			MEProfile.isFBLastConnection = true;
	
			BulkyFacebook.Instance.Login( delegate()						
			{
				BulkyFacebook.Instance.GetMyInfos( delegate()
				{
					HttpRequests.LoginFB( BulkyFacebook.Instance.myUser.id, FB.AccessToken,  delegate ( string _result ) {
				
						// invalid login case
						// renvoie une chaine de caracteres
						if ( _result == "error" || _result == "wrong_login" || _result == "internal_error" )
						{
							// popup d'info
							MEMenu.AddPopup( UTextManager.GetText("txt__ConnectionError"), UTextManager.GetText("txt__ConnectionFail"), MEPopupType.Alert , (MEAction)null);
							
							// force knetwork disconnection
							_errorLoggedIn();
						}
						else if ( _result == "not_exists" )
						{
							// pseudo						
							MEProfile.firstName			= BulkyFacebook.Instance.myUser.firstName;
							MEProfile.lastName			= BulkyFacebook.Instance.myUser.lastName;
							m_fb_state 					= CF_FB_STATE_GLOBAL.NOT_ASSOCIATED;
							PopupManager.instance.CloseInterface((int)GUIConstants.PopupType.Load);
															
							if ( BulkyFacebook.status == BulkyFacebook.FacebookStatus_t.FACEBOOK_WEBPAGE )
							{
								if ( m_create_associate_fb_account != null )
								{
									GUIManager.GotoMenu( m_create_associate_fb_account );
								}
							}
							else
							{
								if ( m_create_associate_mobile_fb_account != null )
								{
									ChickenManager.Instance.CheckLastSave( false, false, false );
								}
							}
							
							return;
						}
						else
						{								
							MEProfile.firstName			= BulkyFacebook.Instance.myUser.firstName;
							MEProfile.lastName			= BulkyFacebook.Instance.myUser.lastName;
							m_fb_state 					= CF_FB_STATE_GLOBAL.ASSOCIATED;
							
							_loggedIn( _result, a_creation );
						}
					
					}, delegate( string _error ) { 
						
						// force knetwork disconnection
						_errorLoggedIn();
						
					} );
				}, delegate() { 
						
						// force knetwork disconnection
						_errorLoggedIn();
						
					} );
			}, delegate( string _error ) { 
					
				// force network disconnection
				_errorLoggedIn();
				
			} );
		}
	}
	
	public void linkCurrentToFb(bool forceLink = false)
	{
		
		MEProfile.isFBLastConnection = true;

		BulkyFacebook.Instance.Login( delegate()						
		{
			BulkyFacebook.Instance.GetMyInfos( delegate()
			{
				HttpRequests.LoginFB( BulkyFacebook.Instance.myUser.id, FB.AccessToken,  delegate ( string _result ) {
			
					// invalid login case
					// renvoie une chaine de caracteres
					if ( _result == "error" || _result == "wrong_login" || _result == "internal_error" )
					{
						// popup d'info
						MEMenu.AddPopup( UTextManager.GetText("txt__ConnectionError"), UTextManager.GetText("txt__ConnectionFail"), MEPopupType.Alert , (MEAction)null);
						
						// force knetwork disconnection
						_errorLoggedIn();
					}
					else if ( _result == "not_exists" )
					{
						// pseudo						
						MEProfile.firstName			= BulkyFacebook.Instance.myUser.firstName;
						MEProfile.lastName			= BulkyFacebook.Instance.myUser.lastName;
						AssociateConnectedAccount();
						return;
					}
					else
					{
						m_fb_state 					= CF_FB_STATE_GLOBAL.ASSOCIATED;
						_loggedIn( _result );
					}
				
				}, delegate( string _error ) { 
					
					// force knetwork disconnection
					_errorLoggedIn();
					
				} );
			}, delegate() { 
					
					// force knetwork disconnection
					_errorLoggedIn();
					
				} );
		}, delegate( string _error ) { 
				
			// force network disconnection
			_errorLoggedIn();
			
		} );
	}
	
		 
	
	// logged in
	private void _loggedIn( string a_result, bool a_creation = false )
	{
		PopupManager.instance.CloseInterface((int)GUIConstants.PopupType.Load);
		
		m_state = CF_STATE_GLOBAL.AUTHENTICATED;
		
		string[] infos 	= a_result.Split( '\x02' );
		
		// check correctness of the result
		if ( infos.Length < 7 )
		{
			return;
		}
		
		m_oldID				= MEProfile.id;
		m_oldlastName		= MEProfile.lastName;
		m_oldfirstName		= MEProfile.firstName;
		m_oldmail			= MEProfile.mail;
		m_oldFacebookID		= MEProfile.FacebookID;
		m_oldpwdEncrypted	= MEProfile.password;
		
		bool oldId			= infos[0] == MEProfile.id;
		bool creationId		= MEProfile.id == "-1";
		
		MEProfile.id			= infos[0].Trim();
		MEProfile.lastName		= infos[3];
		MEProfile.firstName		= infos[2];	
		MEServerDialog.m_sessid	= infos[6];
		MEProfile.mail			= infos[1];
		MEProfile.FacebookID	= infos[5];
		
        string encr1			= MEUtilities.encryptMsg( m_password, key_priv, key_priv, ENCRYPT_METHOD_t.TRIPLE_DES, CipherMode.CBC );
		MEProfile.password		= encr1;
		
		MEProfile.Save();
		
		if ( m_authenticatedPage != null )
		{
			GUIManager.GotoMenu( m_authenticatedPage );
		}
		
		if ( a_creation && creationId )
		{
			if ( this.EraseFromLocalSave != null )
			{
				this.EraseFromLocalSave();
			}
		}
		else
		{
			AskForConnection( delegate( bool a_answer ) {
				if ( this.OnEnterApp != null && !a_answer )
				{
					this.OnEnterApp( true, oldId, creationId );
				}
			} );
		}
	}
	
		
	// error logged in
	private void _errorLoggedIn()
	{
		// move to loggedover
		m_state = CF_STATE_GLOBAL.DISCONNECTED;
		
		if ( MEProfile.id != string.Empty 
			&& MEProfile.id.Length > 0
			&& MEProfile.id != "-1" )
        {
        
        }
		else
		{
			MEProfile.id	= "-1";
		}

		AskForConnection( delegate( bool a_answer ) {
			if ( this.OnEnterApp != null && !a_answer )
			{
				this.OnEnterApp( false, false, false );
			}
		} );		
	}
	
		
	// logged out
	protected void _LoggedOut()
	{
		Disconnect();

		if(this.OnLogeddOut != null)
		{
			this.OnLogeddOut();
		}
		
		if ( m_loggoutPage != null )
		{
			GUIManager.GotoMenu( m_loggoutPage );
		}
	}
	
		
	// utility
	private bool isSameId( string a_id )
	{
		return ( a_id == MEProfile.id );
	}
	
	public void OnLoggedIn()
	{
		DateTime lastServerDate = new DateTime();
		if ( Instance && Instance.isAuthentified() && DateTime.TryParse(MEProfile.lastDateSave, out lastServerDate))
		{
			string a_command = "get_last_save_date";        	
			Dictionary<string, string> a_params = new Dictionary<string, string>();
        	MEServerDialog.Instance.computeCommand( a_command, getLastSaveDateCallback, a_params );
		}
	}
		
	public void getLastSaveDateCallback(MEHttpConnection a_conn)
	{
		DateTime lastServerDate = new DateTime();
		if (DateTime.TryParse( a_conn.m_result, out lastServerDate))
		{
			DateTime test;
			string strLocalDate = "unknown";
			if( DateTime.TryParse(MEProfile.lastDateSave, out test))
			{
				strLocalDate = test.ToString();
			}

			MEMenu.AddPopup( UTextManager.GetText("txt__WARNING"), UTextManager.GetText("txt__SavePopupMsg_0").Replace("{DateServer}", lastServerDate.ToString()).Replace("{LocalDate}", strLocalDate), MEPopupType.Confirm , new System.Action<bool>(OnAnswerOfPopup));
		}
	}
	
		
	/**
	 * \brief Return des connexion icons
	 */
	public Texture2D DisplayConnec()
	{
		if ( Application.isPlaying )
		{
			return (( isAuthentified() ) ? m_connectedIcon : m_disconnectedIcon);
		}
		
		return new Texture2D( 0, 0 );
	}
		
	
	
	public void OnAnswerOfPopup( bool a_answer )
	{
		OnEnterApp( true, true, false );
	}
    
	
	public void onReturnOfFBPopup()
	{
		MEMenu.AddPopup( UTextManager.GetText("txt__FB_Share_Popup"), UTextManager.GetText("txt__FB_Share_MESSAGE_OK"), MEPopupType.Alert , (MEAction)null);
	}
	
	public string GetName()
	{
		if ( isAuthentified() )
		{
			return " " +  MEProfile.mail + ((m_fb_state == CF_FB_STATE_GLOBAL.ASSOCIATED) ? "(facebook)":string.Empty);
		}
		return " " +  UTextManager.GetText("txt__Dresseur") + " " + UTextManager.GetText("txt__disconnectedToken");		
	}
	
	
	public bool isWebPlayer()
	{
		return Application.isWebPlayer;
	}
	
	//
	// actions diverses
	//
	public void changeLanguage()
	{		
		MEMenu.AddPopup( UTextManager.GetText("txt__Loading"), UTextManager.GetText("txt__PleaseWait"),  MEPopupType.Load, (MEAction)null);
		
		StartCoroutine( TriggerLanguageChanges( (LANGUAGES)(int.Parse( MEMenu.formData[ "language_field" ] )+1) ) );
	}
		
	private IEnumerator TriggerLanguageChanges (LANGUAGES a_IdLanguage)
	{
		yield return new WaitForSeconds(0.25f);
	
		// yield on the end of frame cos we need to wait for close all the pop ups. And so wait the 2eme frame is mandatory
		yield return new WaitForEndOfFrame();
		
		// while there s some pop up closed all of them
		while ( MEMenu.IsPopUpActive() )
		{
			MEMenu.RemoveCurrentPopup( false, true );
		}
			
	}
	
	
	/**
	* \brief Check the app state:
	* - if not authentified , ask for connection
	*/
	public void CheckEnterApp()
	{
    	// si le profil de recup du serveur est invalide (par defaut id -1)
    	// on propose a l'utilisateur de faire un login
        if ( !((CFMain)CFMain.Instance).isAuthentified() && ChickenManager.Instance.NotInitialized())
        {
			if ( m_lastAnswerOnCreation )
			{
				autoLogin( false );
    		}
		}
	}
	
	static internal void AskForConnection( System.Action<bool> a_handleAnswer = null )
	{
		if ( !CFMain.Instance.isAuthentified() )
		{
			MEMenu.RemovePopup( UTextManager.GetText("txt__Loading"), true );
						
	    	if (int.Parse(MEProfile.id) > 0)
	    	{    			
	    		// propose to relog to user (not popup askski type)
				MEMenu.AddPopup(   UTextManager.GetText("txt__Relog") ,  UTextManager.GetText("txt__RelogContent")  ,  MEPopupType.Confirm , delegate ( bool a_answer ) {
				
					      
	   				m_lastAnswerOnCreation = a_answer;
	
					if ( a_handleAnswer != null )
						a_handleAnswer( a_answer );
					
	        		if ( a_answer )
	        		{							
						GUIManager.GotoMenu( GUIConstants.MenuType.ConnectionPage );
					}
				} ,null, Instance.m_disconnectedIcon ); 
	    	}
	    	else
	    	{
				MEMenu.AddPopup(   UTextManager.GetText("txt__CreateAccountPopupTitle") ,  UTextManager.GetText("txt__CreateAccountPopupContent")  ,  MEPopupType.Confirm , delegate ( bool a_answer ) {
				
	    			m_lastAnswerOnCreation = a_answer;
					
	        		if ( a_handleAnswer != null )
						a_handleAnswer( a_answer );
	 					
	        		if ( a_answer )
	        		{				
						GUIManager.GotoMenu( GUIConstants.MenuType.ConnectionPage );
					}
					
				} );
			}
		}
		else
		{			
			if ( a_handleAnswer != null )
				a_handleAnswer( false );// do nothing
		}
	}

	
	// read message and save it
	public void ReadChatMessages(string _answer)
	{		
		if (!_answer.StartsWith("<"))
			return;
		
		System.Xml.XmlDocument xmlFile = new System.Xml.XmlDocument();
		xmlFile.XmlResolver = null;
		xmlFile.LoadXml(_answer);
		foreach (System.Xml.XmlNode node in xmlFile.ChildNodes )
		{
			if (node.Name == "messages")
			{
				foreach (System.Xml.XmlNode node2 in node.ChildNodes)
				{
					if (node2.Name == "message")
					{
						int _msgID = int.Parse(node2.Attributes["type_message"].Value);
						string _msg = node2.Attributes["message_text"].Value;
						string _sender = node2.Attributes["sender_name"].Value;
						
						m_chatMessageList.Add(new CFMain.ChatMessage(_sender, _msgID, _msg));
					}
				}
			}
		}
		
		ManageChat(false);
	}
	
	// manage a list of messages
	public void ManageChat(bool _unUsedDelegateParam = false)
	{		
		// the answered chat popup goes first: the popup manager refuses a second one while it is current
		PopupManager.instance.CloseInterface((int)GUIConstants.PopupType.ChatPopup);
		if (m_chatMessageList.Count > 0)
		{
			CFMain.ChatMessage _chat = m_chatMessageList[0];
			if (_chat != null)
			{
				OpenChatPopup(_chat.sender, _chat.GetMessage());
			}
			m_chatMessageList.RemoveAt(0);
		}
	}
	
	// open a chat popup
	public void OpenChatPopup(string _sender, string _message)
	{		
		string _text = UTextManager.GetText("txt__ChatMessageFrom");
		_text += " " + _sender;
		_text += " :\n";
		_text += _message;
		
		PopupBase.PopupConfig _config = new PopupBase.PopupConfig();		 
		_config.SetText("Title", UTextManager.GetText( "txt__ChatMessageTitle" ));
		_config.SetText("Message", _text);
		_config.OnClose = null;
		_config.OnAnswer = ManageChat;
		_config.displayTime = -1;
		
		GUIManager.OpenPopup(GUIConstants.PopupType.ChatPopup, false, new System.Object[] {_config});	
	}
	
	// read the gifts and save them
	public void NewGifts( string _answer )
	{
		if (!_answer.StartsWith("<"))
			return;
		
		System.Xml.XmlDocument xmlFile = new System.Xml.XmlDocument();
		xmlFile.XmlResolver = null;
		xmlFile.LoadXml(_answer);
		foreach (System.Xml.XmlNode node in xmlFile.ChildNodes )
		{
			if (node.Name == "gifts")
			{
				foreach (System.Xml.XmlNode node2 in node.ChildNodes)
				{
					if (node2.Name == "gift")
					{
						int _giftID = int.Parse(node2.Attributes["gift_id"].Value);
						string _sender = node2.Attributes["sender_name"].Value;
						
						m_friendGiftList.Add(new CFMain.FriendGift(_sender, _giftID));
						
						ChickenAccessoryManager.AddBulkyAccessory(_giftID);
					}
				}
			}
		}
		
		if (m_friendGiftList.Count > 0)
			ChickenManager.Instance.UpdateChickenProfile(false, false);
		ManageGift(false);
	}
	
	// manage a list of gifts
	public void ManageGift(bool _unUsedDelegateParam = false)
	{
		
		if (m_friendGiftList.Count > 0)
		{
			CFMain.FriendGift _gift = m_friendGiftList[0];
			m_friendGiftList.RemoveAt(0);
			if (_gift != null)
			{
				OpenGiftPopup(_gift.sender, _gift.giftID);
			}
		}
	}
	
	// open a gift popup
	public void OpenGiftPopup(string _sender, int _giftID)
	{
		if (_giftID < 0)//reject non existant gifts
		{
			ManageGift(false);
			return;
		}
		
		string _text = UTextManager.GetText("txt__ChatMessageFrom");
		_text += " " + _sender;
		
		PopupBase.PopupConfig _config = new PopupBase.PopupConfig();		 
		_config.SetText("Title", UTextManager.GetText( "txt__FreeGifts" ));
		_config.SetText("Message", _text);
		_config.OnClose = null;
		_config.OnAnswer = ManageGift;
		_config.displayTime = -1;
		
		PopupManager.instance.AddInterfaceLater((int)GUIConstants.PopupType.Gift, 0.1, _config, _giftID);	
	}
	
	
	private List<FriendGift> m_friendGiftList = new List<FriendGift>();
	private List<ChatMessage> m_chatMessageList = new List<ChatMessage>();
	
	public class ChatMessage
	{
		public string sender;
		public int messageID;
		public string messageText;
		
		public ChatMessage(string _sender, int _messageID, string _messageText)
		{
			this.sender = _sender;
			this.messageID = Mathf.Clamp(_messageID, -1, TextKey.CHAT_MSG_LIST.Length-1);
			this.messageText = _messageText;			
		}
		
		public string GetMessage()
		{
			if (this.messageID == -1)
				return this.messageText;
			
			return BulkyPix.Unity.UTextManager.GetText( TextKey.CHAT_MSG_LIST[this.messageID] );
		}
	}
	
	public class FriendGift
	{
		public string sender;
		public int giftID = -1;
		
		public FriendGift(string _sender, int _giftID)
		{
			this.sender = _sender;
			this.giftID = _giftID;
		}
	}
	
	public System.Action<bool, bool, bool> OnEnterApp;
	public System.Action EraseFromLocalSave;
	
	public System.Action OnMustAssociate;
	public System.Action OnLogeddIn;	
	public System.Action OnLogeddOut;
	public System.Action OnDisconnection;
}
