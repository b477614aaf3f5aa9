/*
 * Runs a two-player chicken fight over a GameKit peer session. Entering the page resets state,
 * subscribes to peer events and opens the peer picker, and the first connection starts an exchange
 * of chicken data. Both sides talk through onMessageReceived using text messages whose type and
 * payload are separated by the character with code 1. The challenger marks itself as server and
 * the other side accepts; the challenger then generates the fight XML, sends it and starts the
 * fight, while the receiver starts the same fight from that XML. m_state tracks the link, m_game
 * the fight kind and m_game_state the challenge handshake, and the handlers check them before
 * acting.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using BulkyPix.Unity;

public class BluetoothFight : MonoBehaviour
{
	/// <summary>
	/// Connection stage; the challenge methods and the sendFight handler require CONNECTED before
	/// they send or accept anything.
	/// </summary>
	private BTFIGHT_STATE_t     m_state;
	private BTFIGHT_GAME_t      m_game;
	/// <summary>
	/// Handshake state of the current challenge: WAITING after a challenge is sent or received,
	/// ACCEPTED once answered, REFUSED when cancelled or reset.
	/// </summary>
	private BTFIGHT_GAMESTATE_t m_game_state;
	private BTFIGHT_LISTSTATE_t m_list_state;
	private bool                m_isDiscovereable;
	private List<string>        m_devices;
	private List<string>        m_devices_ids;
	private Vector2             m_scrollPosition;
	/// <summary>
	/// The peer's chicken, built from its MyInfo message; the challenge methods and the fight
	/// handlers do nothing while it is null.
	/// </summary>
	private Chicken             m_friendsChicken;
	public  MEPage              m_selection;
	public  MEPage              m_challenge;
	public  MEPage              m_outPage;
	/// <summary>
	/// True on the side that sent the challenge; that side generates and sends the fight.
	/// </summary>
	private bool                m_server;
	private int                 m_server_score;
	private int m_selected = -1;
	/// <summary>
	/// Peer recorded on the first connection, so disconnections of any other peer are ignored.
	/// </summary>
	private string m_peerId = string.Empty;

	#region singleton
	private static BluetoothFight m_instance = null;
	public static BluetoothFight Instance 
	{
		get
		{
			return m_instance;
		}
		// Only the first assignment is kept; a later BluetoothFight calling Start leaves the
		// existing instance in place.
		set
		{
			if (m_instance == null)
			{
				m_instance = value;
			}
		}
	}
	#endregion

	// Use this for initialization
	void Start ()
	{
		m_server = false;
		m_peerId = string.Empty;
		m_devices     = new List<string>();
		m_devices_ids = new List<string>();
		m_list_state  = BTFIGHT_LISTSTATE_t.REFRESHING;
		m_game        = BTFIGHT_GAME_t.UNCHOOSE;
		m_game_state  = BTFIGHT_GAMESTATE_t.REFUSED;
		m_state       = BTFIGHT_STATE_t.NONE;
		Instance = this;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Resets all session state and clears any previous GameKit session. It subscribes to the peer
	/// events before showing the picker, so the handlers are in place before a connection can be
	/// reported, and ends in INIT with the loading menu shown.
	/// </summary>
	public void OnEnterPage()
	{
		m_isDiscovereable = false;
		m_server      = false;
		m_peerId = string.Empty;
		m_devices     = new List<string>();
		m_devices_ids = new List<string>();
		m_list_state  = BTFIGHT_LISTSTATE_t.REFRESHING;
		m_game        = BTFIGHT_GAME_t.UNCHOOSE;
		m_game_state  = BTFIGHT_GAMESTATE_t.REFUSED;
		m_state       = BTFIGHT_STATE_t.WAITING_INIT;
		m_list_state  = BTFIGHT_LISTSTATE_t.REFRESHING;
		GameKitBinding.invalidateSession();
		GameKitManager.peerConnectedEvent += onConnection;
		GameKitManager.peerDisconnectedEvent += onDisconnection;
		GameKitManager.peerPickerCancelledEvent += onCancel;
		GameKitBinding.showPeerPicker(true);
		GameKitBinding.setAutoConnectPeers(false);
		m_state = BTFIGHT_STATE_t.INIT;
		GUIManager.GotoMenu("Chargement");
	}

	private void startWaitingConnections()
	{
		m_state      = BTFIGHT_STATE_t.INIT;
		m_list_state = BTFIGHT_LISTSTATE_t.REFRESHING;
	}

	/// <summary>
	/// Dispatches on the first token; payloads such as XML travel in the second. For example,
	/// "MyInfo" + char 1 + "&lt;root&gt;…" splits into two tokens, and a bare "GetYourInfo" into
	/// one.
	/// </summary>
	public void onMessageReceived(string a_message)
	{
		string[] tokens = a_message.Split('\x0001');

		if (tokens.Length <= 0)
		{
			return;
		}

		// on regarde le type de message
		string[] peers = GameKitBinding.getConnectedPeers();
		switch (tokens[0])
		{
			// Replies with this side's current chicken, serialised under a root element, so the
			// peer can build its opponent from it.
			case "GetYourInfo":
			{
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.Encoding = Encoding.UTF8;
				StringBuilder str = new StringBuilder();
				XmlWriter writer = XmlWriter.Create(str, settings);
				writer.WriteStartDocument();
				writer.WriteStartElement("root");
				ChickenManager.Instance.CurrentChicken.generateXML(writer, -1);
				writer.WriteEndElement();
				writer.Flush();
				writer.Close();
				string sendXml = str.ToString();
				string res = GameKitBinding.sendData(gameObject.name, "onMessageReceived", "MyInfo" + '\x0001' + sendXml, false);
			} break;
			case "MyInfo":
			{
				if (tokens.Length <= 1)
				{
					return;
				}
				// Only the first chicken element is used and becomes the opponent. The loading
				// popup then closes and the challenge menu opens whether or not an element was
				// found.
				XmlDocument doc = MEData.LoadXML(tokens[1]);
				
				foreach (XmlNode node in doc.GetElementsByTagName("chicken"))
				{
					m_friendsChicken = new Chicken(false);
					m_friendsChicken.SetFromXmlNode(node);
					SetCurrentEnnemy();
					break;
				}
				PopupManager.instance.CloseInterface(5);
				if (m_challenge != null)
				{
					GUIManager.GotoMenu(m_challenge);
				}
				else
				{
					GUIManager.GotoMenu("ChickenBTChallenge");
				}
			} break;
			// A received challenge. The non-challenger records the fight kind and accepts at once
			// through acceptChallenge. If this side has itself sent a challenge, the crossing one
			// is refused and the server role is dropped.
			case "deathFight":
			{
				if (!m_server)
				{
					m_game_state = BTFIGHT_GAMESTATE_t.WAITING;
					m_game       = BTFIGHT_GAME_t.DEATH_FIGHT;
					acceptChallenge();
				}
				else
				{
					m_game_state = BTFIGHT_GAMESTATE_t.REFUSED;
					m_server = false;
				}
			} break;
			case "friendFight":
			{
				if (!m_server)
				{
					m_game_state = BTFIGHT_GAMESTATE_t.WAITING;
					m_game       = BTFIGHT_GAME_t.FRIEND_FIGHT;
					acceptChallenge();
				}
				else
				{
					m_game_state = BTFIGHT_GAMESTATE_t.REFUSED;
					m_server = false;
				}
			} break;
			// The challenger, still WAITING, generates the fight from its own chicken and the
			// opponent. It sends the result as sendFight and starts it locally, so both sides run
			// the same fight XML. A death fight uses FightType.DEATH, otherwise BLUETOOTH.
			case "acceptDeathFight":
			{
				if (m_friendsChicken != null && m_game_state == BTFIGHT_GAMESTATE_t.WAITING)
				{
					m_game       = BTFIGHT_GAME_t.DEATH_FIGHT;
					m_game_state = BTFIGHT_GAMESTATE_t.ACCEPTED;
					XmlDocument fightDoc = ChickenFight.Instance.GenerateFight(ChickenManager.Instance.CurrentChicken, ChickenManager.Instance.Opponent, true, m_game == BTFIGHT_GAME_t.DEATH_FIGHT ? FightType.DEATH : FightType.BLUETOOTH);
					SelectOpponent.Instance.m_currentFightType = FightType.BLUETOOTH;
					string xml = MEData.GetXMLAsString(fightDoc);
					GameKitBinding.sendData(gameObject.name, "onMessageReceived", "sendFight" + '\x0001' + xml, false);
					ChickenFight.Instance.StartFight(fightDoc);
				}
			} break;
			// Same as acceptDeathFight, but keeps the fight kind chosen when the challenge was
			// sent.
			case "acceptFight":
			{
				if (m_friendsChicken != null && m_game_state == BTFIGHT_GAMESTATE_t.WAITING)
				{
					m_game_state = BTFIGHT_GAMESTATE_t.ACCEPTED;
					XmlDocument fightDoc = ChickenFight.Instance.GenerateFight(ChickenManager.Instance.CurrentChicken, ChickenManager.Instance.Opponent, true, m_game == BTFIGHT_GAME_t.DEATH_FIGHT ? FightType.DEATH : FightType.BLUETOOTH);
					SelectOpponent.Instance.m_currentFightType = FightType.BLUETOOTH;
					string xml = MEData.GetXMLAsString(fightDoc);
					GameKitBinding.sendData(gameObject.name, "onMessageReceived", "sendFight" + '\x0001' + xml, false);
					ChickenFight.Instance.StartFight(fightDoc);
				}
			} break;
			// The peer refused: the challenge loading popup closes and this side may challenge
			// again.
			case "cancelFight":
			{
				m_game_state = BTFIGHT_GAMESTATE_t.REFUSED;
				MEMenu.RemovePopup(UTextManager.GetText("txt__Loading"), true);
				m_server = false;
			} break;
			// Receiver side: the fight starts only while connected, with an opponent known and a
			// challenge pending or accepted. XML that loads as null is ignored.
			case "sendFight":
			{
				if (tokens.Length <= 1)
				{
					return;
				}
				if (m_friendsChicken == null || m_state != BTFIGHT_STATE_t.CONNECTED
				    || (m_game_state != BTFIGHT_GAMESTATE_t.WAITING && m_game_state != BTFIGHT_GAMESTATE_t.ACCEPTED))
				{
					return;
				}
				XmlDocument fightDoc = MEData.LoadXML(tokens[1]);
				if (fightDoc == null)
				{
					return;
				}
				ChickenFight.Instance.StartFight(fightDoc);		
			} break ;
		}
	}

	/// <summary>
	/// Shows the alert only when a connection attempt was pending, then returns to the selection
	/// page.
	/// </summary>
	void onErrorConnection(string a_message)
	{
		PopupManager.instance.CloseInterface(5);
		if (m_state == BTFIGHT_STATE_t.WAITING_CONNEXION)
		{
			MEMenu.AddPopup(UTextManager.GetText("txt__Error"), UTextManager.GetText("txt__CannotConnectDeviceBT"), MEPopupType.Alert, null, null, null, 0f);
		}

		m_state = BTFIGHT_STATE_t.DISCONNECTED;
		if (m_selection != null)
		{
			GUIManager.GotoMenu(m_selection);
		}
	}

	void onScanModeChanged(bool a_discovereable)
	{
		m_isDiscovereable = a_discovereable;
	}

	void onPendingConnection(bool a_isServer)
	{
		if (a_isServer)
		{
			m_state = BTFIGHT_STATE_t.WAITING_CONNEXION;
		}
	}

	/// <summary>
	/// Only the first connection of a session is taken: it records the peer and asks it for its
	/// chicken data. The popup opened here is closed when MyInfo arrives or the link drops.
	/// </summary>
	void onConnection(string peerId)
	{
		PopupManager.instance.OpenInterface(5);

		if (m_state != BTFIGHT_STATE_t.CONNECTED)
		{
			m_peerId = peerId;
			m_state = BTFIGHT_STATE_t.CONNECTED;

			string res = GameKitBinding.sendData(gameObject.name, "onMessageReceived", "GetYourInfo", true);

			string[] peers = GameKitBinding.getConnectedPeers();
		}
	}

	/// <summary>
	/// Reacts only to the recorded peer; the menu changes only when no fight was accepted.
	/// </summary>
	void onDisconnection(string peerId)
	{
		if (m_state != BTFIGHT_STATE_t.DISCONNECTED && m_peerId == peerId)
		{
			m_state = BTFIGHT_STATE_t.DISCONNECTED;
			m_peerId = string.Empty;
			PopupManager.instance.CloseInterface(5);

			if (m_game_state != BTFIGHT_GAMESTATE_t.ACCEPTED && m_selection != null)
			{
				GUIManager.GotoMenu(m_selection);
			}
		}
	}

	/// <summary>
	/// Picker dismissed: the session is torn down and the outPage menu is shown if one is set.
	/// </summary>
	void onCancel()
	{
		GameKitBinding.invalidateSession();
		PopupManager.instance.CloseInterface(5);
		if (m_outPage != null)
		{
			GUIManager.GotoMenu(m_outPage);
		}
	}

	public List<string> getListOfDevice()
	{
		return m_devices;
	}

	public BTFIGHT_LISTSTATE_t GetListState()
	{
		return m_list_state;
	}

	public void refreshList()
	{
		m_devices = new List<string>();
	}

	public void setDiscovereable()
	{
	}

	public bool isDiscovereable()
	{
		return m_isDiscovereable;
	}

	public bool isAServer()
	{
		return m_server;
	}

	protected int m_incr;

	public void SetCurrentEnnemy()
	{
		ChickenManager.Instance.Opponent = m_friendsChicken;
	}

	public Rect OnGUIShowEnnemy(Rect a_rect)
	{
		if (m_friendsChicken == null)
		{
			GUILayout.Label("INTERNAL ERROR");
			return a_rect;
		}
		return a_rect;
	}

	/// <summary>
	/// Draws into the rect of the BTList element of an MEPage on the same object when one is
	/// present, otherwise into a_rect, and returns a_rect unchanged.
	/// </summary>
	public Rect OnGUIShowDeviceList(Rect a_rect)
	{
		Rect r = a_rect;
		MEPage page = gameObject.GetComponent<MEPage>();
		if (page != null)
		{
			MEGUIElement elt = page.m_elementsList.Find(delegate(MEGUIElement element)
			                                            {
				return element.name == "BTList";
			});
			if (elt != null)
			{
				r = elt.rect;
			}
		}
		if (m_list_state == BTFIGHT_LISTSTATE_t.DONE)
		{
			m_selected = MEGUIList.GUIList(m_devices.ToArray(), m_selected, m_scrollPosition, r);
		}
		else
		{
			// m_incr counts calls and adds one dot at 3000, 6000 and 9000. At 12000 the dot is
			// added and then cleared, so the label cycles from no dots up to three.
			if (m_incr % 3000 == 0) toAppend += ".";
			if (m_incr % 12000 == 0) 
			{
				toAppend = string.Empty;
				m_incr = 0;
			}
			m_incr++;
			GUILayout.Label(UTextManager.GetText("txt__Loading") + toAppend, MEMenu.GUISkin.GetStyle("helloLabel"));
		}
		return a_rect;
	}
	protected string toAppend = string.Empty;


	/// <summary>
	/// Returns an empty string when nothing valid is selected.
	/// </summary>
	public string getSelectedPhoneName()
	{
		if (m_selected >= 0 && m_selected < m_devices.Count)
		{
			return m_devices[m_selected];
		}
		return string.Empty;
	}


	/// <summary>
	/// Clamped to 0..Count; for example, 7 with three devices becomes 3, and -1 becomes 0.
	/// </summary>
	public void setSelectedIndex(int selectedIndex)
	{
		m_selected = selectedIndex;
		m_selected = Mathf.Clamp(m_selected, 0, m_devices.Count);
	}

	

	/// <summary>
	/// Clamps the stored index as well, so the initial -1 becomes 0 after this call.
	/// </summary>
	public int getSelectedIndex()
	{
		m_selected = Mathf.Clamp(m_selected, 0, m_devices.Count);
		return m_selected;
	}

	/// <summary>
	/// Requires a selection inside the list, and only moves the state to WAITING_CONNEXION, the
	/// state in which onErrorConnection shows its alert.
	/// </summary>
	public void connectToSelectedDevice()
	{
		if (m_selected >= 0 && m_selected < m_devices.Count)
		{
			if (m_state != BTFIGHT_STATE_t.WAITING_CONNEXION)
			{
				m_state = BTFIGHT_STATE_t.WAITING_CONNEXION;
			}
		}
	}

	/// <summary>
	/// The challenger marks itself as server, sends its challenge and waits for the peer's answer.
	/// </summary>
	public void challengeOnDeathFight()
	{
		// Does nothing while no opponent is known, the link is down, or a challenge is already
		// pending or accepted. The loading popup shown here is removed by the cancelFight handler.
		if (m_friendsChicken != null && m_state == BTFIGHT_STATE_t.CONNECTED && m_game_state != BTFIGHT_GAMESTATE_t.ACCEPTED && m_game_state != BTFIGHT_GAMESTATE_t.WAITING) 
		{
			m_server     = true;
			m_game       = BTFIGHT_GAME_t.DEATH_FIGHT;
			m_game_state = BTFIGHT_GAMESTATE_t.WAITING;
			MEMenu.AddPopup(UTextManager.GetText("txt__Loading"), UTextManager.GetText("txt__Message_Challenge_BT_Send"), MEPopupType.Load, null, null, null, 0f);
			GameKitBinding.sendData(gameObject.name, "onMessageReceived", "deathFight", false);
		}
	}

	/// <summary>
	/// Same guard as challengeOnDeathFight, but shows no loading popup.
	/// </summary>
	public void challengeOnFriendFight()
	{
		if (m_friendsChicken != null && m_state == BTFIGHT_STATE_t.CONNECTED && m_game_state != BTFIGHT_GAMESTATE_t.ACCEPTED && m_game_state != BTFIGHT_GAMESTATE_t.WAITING) 
		{
			m_server     = true;
			m_game       = BTFIGHT_GAME_t.FRIEND_FIGHT;
			m_game_state = BTFIGHT_GAMESTATE_t.WAITING;
			GameKitBinding.sendData(gameObject.name, "onMessageReceived", "friendFight", false);
		}
	}

	/// <summary>
	/// Only the non-challenger with a pending challenge can accept. It always answers acceptFight,
	/// so the challenger keeps the fight kind it chose.
	/// </summary>
	public void acceptChallenge()
	{
		if (m_friendsChicken != null && m_state == BTFIGHT_STATE_t.CONNECTED && !m_server && m_game_state == BTFIGHT_GAMESTATE_t.WAITING) 
		{
			m_game_state = BTFIGHT_GAMESTATE_t.ACCEPTED;
			GameKitBinding.sendData(gameObject.name, "onMessageReceived", "acceptFight", false);
		}
	}

	/// <summary>
	/// Closes the page popup and tells the challenger, whose cancelFight handler resets its own
	/// state.
	/// </summary>
	public void refuseChallenge()
	{
		if (m_friendsChicken != null && m_state == BTFIGHT_STATE_t.CONNECTED && !m_server && m_game_state == BTFIGHT_GAMESTATE_t.WAITING) 
		{
			m_game_state = BTFIGHT_GAMESTATE_t.REFUSED;
			PopupManager.instance.CloseInterface(5);
			GameKitBinding.sendData(gameObject.name, "onMessageReceived", "cancelFight", false);
		}
	}

	/// <summary>
	/// Acts only while connected; the handshake is set to REFUSED before the session is
	/// invalidated.
	/// </summary>
	public void cancelAndDisconnect()
	{
		if (m_state == BTFIGHT_STATE_t.CONNECTED) 
		{
			m_game_state = BTFIGHT_GAMESTATE_t.REFUSED;
			GameKitBinding.invalidateSession();
		}
	}

	public bool isOnGameMod(BTFIGHT_GAME_t a_state)
	{
		return m_game == a_state;
	}

	public bool isOnGameStateMod(BTFIGHT_GAMESTATE_t a_state)
	{
		return m_game_state == a_state;
	}
}
