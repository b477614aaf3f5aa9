/*
 * Keeps the player's chickens and accessory inventory for the session, and keeps them in step with
 * both the local profile and the game server. At start-up CheckLastSave compares save dates, then
 * either loads the profile's chicken and accessory XML or pulls the server's copy, both through
 * LoadLocalOrDistantSave. UpdateChickenProfile writes everything back to the profile and pushes it
 * to the server. Money, potions and multipliers live in MEProfile, and each change is sent as a
 * delta request. Tournament state is parsed from a separator-delimited server string, and most
 * screens reach the selected chicken through CurrentChicken, which is indexed by a static id.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using BulkyPix.Unity;
using BulkyPix.CoreLib;

public class ChickenManager: MonoBehaviour {
	
	//********************[ PRIVATE REF ]******************
	private static byte[] key_priv = MEUtilities.HexStringDecode("000000000000000000000000000000000000000000000000");
	//********************************************************
	
	//********************[ PRIVATE FIELDS ]******************

	private Dictionary<int, AllocatedAccessory> m_myWeapons = new Dictionary<int, AllocatedAccessory>();
	/// <summary>
	/// Each inventory maps an accessory id to an AllocatedAccessory that holds free copies
	/// (m_nbFree), owned copies (m_nbTotal) and a legendary flag. Which inventory an id belongs to
	/// is mostly decided by ChickenAccessoryManager.FindBackTypeAccessory, while the local save
	/// carries an explicit type code. Only free copies are written to the local save and sent to
	/// the server.
	/// </summary>
	private Dictionary<int, AllocatedAccessory> m_myHelmets = new Dictionary<int, AllocatedAccessory>();
	private Dictionary<int, AllocatedAccessory> m_myArmors = new Dictionary<int, AllocatedAccessory>();
	
	
	//********************************************************
	//*************  [ PUBLIC COMPONENTS ] *******************
	public Chicken m_ChickenOpponent;       					//Opponent
	public Chicken m_ChickenPlayer;         					//Player
	public Texture2D m_defaultImage;							// image for default images
	public BarStat m_emptyProgressBar;							// structure to display max stat bar
	public Texture2D m_roundBar;								// stat ball image
	public Texture2D m_emptyRoundBar;							// texture invisible
	public BarStat m_abilityBar;								// Structure to display abilities
	public BarStat m_emptyProgressBarStats;						// structure to display stats
	public BarStat m_abilityBarStats;							// structure to display stat bar
	public Texture2D emptyBar3;									//3 points
	public Texture2D emptyBar5;									//5
	public Texture2D emptyBar10;								//10
	public Texture2D fullBar3;									//3
	public Texture2D fullBar5;									//5
	public Texture2D fullBar10;									//10
	public Material m_materialBarsStats;						// material for displaying stats
	public Material m_materialBarsForm;							// material to display forms
    public Material m_materialBuffNeg;
    public Material m_materialBuffPos;
    public Texture2D m_heart;									// texture for HP
    public Texture2D m_dropShadowBar;                       //invisible

	/// <summary>
	/// Slot list for the player's chickens, indexed by the static m_currentChickenID. Besides real
	/// chickens it holds creation eggs, which InitChickenList appends until the list has
	/// nbSlotsTotal + 1 entries. LoadLocalOrDistantSave leaves out chickens whose rip stat is 2.
	/// </summary>
	public List<Chicken> m_chickenList = new List<Chicken> ();    //list of available chicken

    public List<Chicken> m_oppList = new List<Chicken>();   //récupération d'une liste d'opposant sur le serveur

	/// <summary>
	/// Cache of tournament entrants keyed by chicken id. It is filled lazily from
	/// m_xmlChickenTournament when a bracket slot is drawn or requested. It is emptied when a
	/// different tournament arrives, when the tournament page is left, or when the tournament is
	/// quit.
	/// </summary>
	public Dictionary<int, Chicken> m_tournamentChickens = new Dictionary<int, Chicken>();   //dictionnaire des chickens des tournois

	public string Currency = "EUR";

    /// <summary>
    /// Starts at NB_CAGE_BASE, which is 3. It is replaced through nbSlotsTotal, either from the
    /// server's slot count or, offline, from the larger of 3 and the number of chickens held.
    /// </summary>
    private int m_nbSlotsTotal = NB_CAGE_BASE;
	
	//********************[ STATE CONTROLS ]****************
	private Bounds m_chicken_bdns = new Bounds(Vector3.zero, Vector3.zero);
	private Bounds m_opponent_bdns = new Bounds(Vector3.zero, Vector3.zero);
	// Lightning values to enhance
	public Dictionary<ChickenStat, LightningBar> m_lightingBars = new Dictionary<ChickenStat, LightningBar>();
	
	//********************[ STATIC VALUES ]*****************
	public static int m_currentChickenID;
	/// <summary>
	/// Selects where stat previews come from. ACCESSORY uses the shop accessory's buffs, PILL and
	/// SEED use ChickenPillManager's doping boosts, and TRAINING or NONE show no boost. Being
	/// static, it stays set until SetBoostType changes it.
	/// </summary>
	public static BoostType m_currentBoostType = BoostType.NONE;
	private static ChickenStat m_currentPopupStat = ChickenStat.HP;
	/// <summary>
	/// Public and writable; HasSlotAvailable uses it as the offline floor for the slot count.
	/// </summary>
	public static int NB_CAGE_BASE = 3;                       //base value
	public static int NB_MAX_BONUS_TRAIN = 2;     			//maximum bonus
	public static int NB_MAX_MALUS_TRAIN = 1;					//maximalmalus
	/// <summary>
	/// Assigned through Instance, whose setter keeps the first value it receives.
	/// </summary>
	private static ChickenManager m_instance = null;  			// instance of the chicken

	//********************[ FEEDBACK ]**********************
    public int m_moneyfeedback = 0;                           // momey message
    public int m_highMoneyFeedBack = 0;                       // high money feedback message
	/// <summary>
	/// Labels that DropMoneyDisplayer draws, fades and moves on each repaint. DropMoneyThread adds
	/// one label and removes the oldest one a second later.
	/// </summary>
	public List<FloatingValue> m_FeedbackMoneyDisplay = new List<FloatingValue>();

    /// <summary>
    /// True while a paid relook runs. During a relook, member changes cost
    /// MembersChicken.m_totalAmount low money and CanRelook lets any member be edited. Relook sets
    /// the flag; SaveBulkyAttribute, loadGraphicsData and CancelColoration clear it.
    /// </summary>
    public bool m_Relooking = false;                        // check for relooking
	
	//********************[ SERVER DATA ]*****************
	private METournamentManager m_currentTournament;
	/// <summary>
	/// Chicken XML sent with the tournament as field 19 of the server string.
	/// getChallengerThumbnail and getTournamentChallenger search its chicken nodes by id to fill
	/// m_tournamentChickens.
	/// </summary>
	private XmlDocument m_xmlChickenTournament;

    /// <summary>
    /// m_localLastSave is parsed from MEProfile.lastDateSave and m_serverLastSave from the server's
    /// reply. getLastSaveDateCallback treats a gap of more than 120 seconds in either direction as
    /// two different saves.
    /// </summary>
    public DateTime m_localLastSave;                        // local saving
    public DateTime m_serverLastSave;                        // db saving
    public bool m_alreadyChecked = false;                   // checked boolean
	
	//******************[ VICTORY OR DEFEAT ]***************
    public bool m_needredraw = true;                        // redraw boolean
    public bool m_opponentNeedRedraw = true;                 // opponent redraw
    public AudioClip m_victorySound;                        // sound of victory
    public AudioClip m_defeatSound;                         // sound of defeat
	private string m_EndSentence;							// sentence at the end
	/// <summary>
	/// PrepareForBattle sets the counter to 0 and OpenEndBattlePopup adds one per call.
	/// WasPopupEndAlreadyOpen is therefore false after the first opening (count 1) and true from
	/// the second opening (count 2) on.
	/// </summary>
	private int m_OpenPopupEndBattleCount = 0;				// Number counter of the popup EndBattle, to avoid opening this popup twice
	private bool m_lastBattleWin;							// Last battle win or lost?
	private FightBenefits m_lastBattleBenefits = null;		// Last battle benefits
	
	//*****************[ ARENA DISPLAYS ]*******************
	public List<Arena2D> m_basicArenas = new List<Arena2D> ();               // arena for fight
	public List<Arena2D> m_unlockableArenas = new List<Arena2D> ();          // unlocked arena
    /// <summary>
    /// Index into m_basicArenas of the background in use, where -1 means none. CheckLoadedBundle
    /// and UnloadBgFight check it against the list bounds before use.
    /// </summary>
    public int numArena = -1;                                                // number of arena
    /// <summary>
    /// m_load_bg keeps CheckLoadedBundle polling. m_is_loaded_bg becomes true once the chosen arena
    /// reports it is loaded, and false again when it is unloaded or a new load starts.
    /// </summary>
    protected bool m_load_bg = false;
    protected bool m_is_loaded_bg = false;
	
	//*****************[ PUBLIC METHODS]********************
	
	public Dictionary<int, AllocatedAccessory> MyWeapons { get { return m_myWeapons; } }
	public Dictionary<int, AllocatedAccessory> MyHelmets { get { return m_myHelmets; } }
	public Dictionary<int, AllocatedAccessory> MyArmors { get { return m_myArmors; } }

    /// <summary>
    /// Setting the slot count also pads m_chickenList through InitChickenList, which never shrinks
    /// it. With 2 chickens, setting 5 pads the list to 6 entries.
    /// </summary>
    public int nbSlotsTotal
    {
        get
        {
            return m_nbSlotsTotal;
        }
        set
        {
            this.m_nbSlotsTotal = value;
            Instance.InitChickenList();
        }
    }

	/// <summary>
	/// The setter ignores assignments while an instance is held, so the first Awake wins. Because
	/// the field is a Unity object, the null test also passes once that object has been destroyed,
	/// which lets a new instance take its place.
	/// </summary>
	public static ChickenManager Instance { 
		get {
			return m_instance;
		} set {
			if (m_instance == null) {
				m_instance = value;
			}
		}
	}

	/// <summary>
	/// Reads the static m_currentChickenID, which starts at 0 and is shared by all instances.
	/// </summary>
	public int CurrentChickenID { get { return m_currentChickenID; } }

	//------------ PROPERTIES ------------
	public int ChickenCount { 
		// Returns 0 when the list is null and the count otherwise.
		get { 
			int cnt = 0;
			if (m_chickenList != null) {
				cnt = m_chickenList.Count;
			}
			return cnt;
		} 
	}
	
	// Chicken hold inside the current session
	public Chicken CurrentChicken { 
		// Returns null when the list is empty or the index is out of range. With 4 entries, ids 0
		// to 3 give a chicken and ids -1 or 4 give null.
		get {
			if(m_chickenList.Count == 0)
			    return null;
			else
				return (m_currentChickenID >= 0) ? m_currentChickenID < m_chickenList.Count ?
			 				m_chickenList[m_currentChickenID]
			 			: null
	 				: null;		
		} set {
			// A valid index replaces that slot. An index at or past the end appends, so with 4
			// entries and id 6 the chicken lands at index 4. A negative index drops the value.
			if (m_currentChickenID >= 0) {
				if (m_currentChickenID < m_chickenList.Count) {
					m_chickenList[m_currentChickenID] = value;
				} else {
					m_chickenList.Add(value);
				}
			}
		} 
	}

	// Opponent	
	public Chicken Opponent { 
		get {
			return m_ChickenOpponent;
		} set {
			m_ChickenOpponent = value;
		} 
	}

    // - Low money -

    public static int GetLowMoney()
    {
        // Low money is the profile's Money value; daily rewards pay feathers into it.
        return MEProfile.Money;
    }

    /// <summary>
    /// Stores a new low-money total. When syncing and signed in, it sends the difference to the
    /// server: addMoney for a rise and spendMoney for a fall, with 0 as the high-money argument.
    /// The local value is written whatever the server answers, because both callbacks are empty.
    /// Going from 100 to 70 sends spendMoney(0, 30) and records a feedback of -30.
    /// </summary>
    public static void SetLowMoney(int _newValue, bool _syncServer = true)
    {
        // Equal values return at once, so Pay with a zero price sends no request and causes no
        // save.
        if (_newValue == GetLowMoney())
            return;

        if (_syncServer && CFMain.Instance && CFMain.Instance.isAuthentified())
        {
            if (_newValue > MEProfile.Money)
            {
                HttpRequests.addMoney(0, _newValue - GetLowMoney(), (string a_result) =>
                {
                }, (string a_error) =>
                {
                });
            }
            else
            {
                HttpRequests.spendMoney(0, GetLowMoney() - _newValue, (string a_result) =>
                {
                }, (string a_error) =>
                {
                });
            }
        }

        // Taken before Money is overwritten, so the value is new minus old.
        Instance.m_moneyfeedback = _newValue - ChickenManager.GetLowMoney();
        MEProfile.Money = _newValue;
        MEProfile.Save();

        MenuManager.instance.Refresh();
    }

    /// <summary>
    /// Negative amounts spend money; Pay passes -price.
    /// </summary>
    public static void AddLowMoney(int _toAdd, bool _syncServer = true)
    {
        SetLowMoney(GetLowMoney() + _toAdd, _syncServer);
    }
    
    // - High money -

    public static int GetHighMoney()
    {
        // Reads high money from the profile string stored under "HighMoney". A missing or
        // non-numeric value is replaced by "0", the profile is saved and the menu refreshed, so
        // even a read can write the profile.
        int res;
        if (int.TryParse(MEProfile.GetCustom("HighMoney"), out res))
            return res;
        
        MEProfile.SetCustom("HighMoney", "0");
        MEProfile.Save();
        MenuManager.instance.Refresh();
        return 0;
    }

    /// <summary>
    /// Uses the same delta scheme as SetLowMoney, with the high-money amount as the first argument:
    /// going from 10 to 25 sends addMoney(15, 0). Each GetHighMoney call here reads the profile
    /// again.
    /// </summary>
    public static void SetHighMoney(int _newValue, bool _syncServer = true)
    {
        if (_newValue == GetHighMoney())
            return;

        if (_syncServer && CFMain.Instance.isAuthentified())
        {
            if (_newValue > GetHighMoney())
            {
                HttpRequests.addMoney(_newValue - GetHighMoney(), 0, (string a_result) =>
                {
                }, (string a_error) =>
                {
                });
            }
            else
            {
                HttpRequests.spendMoney(GetHighMoney() - _newValue, 0, (string a_result) =>
                {
                }, (string a_error) =>
                {
                });
            }
        }

        // The feedback delta is taken before the new value is written, and only when something is
        // already stored under the key.
        if (MEProfile.GetCustom("HighMoney") != string.Empty)
        {
            Instance.m_highMoneyFeedBack = _newValue - GetHighMoney();
        }

        MEProfile.SetCustom("HighMoney", _newValue.ToString());
        MEProfile.Save();
        MenuManager.instance.Refresh();
    }

    public static void AddHighMoney(int _toAdd, bool _syncServer = true)
    {
        SetHighMoney(GetHighMoney() + _toAdd, _syncServer);
    }

    // - Potions -

    private static int GetPotionCount(typePotion _type)
    {
        // Returns -1 for an unlisted type. SetDistantPotions subtracts the server's counts from
        // these values.
        switch (_type)
        {
            case typePotion.HULK:
                return MEProfile.PotionHulk;
            case typePotion.FIRE:
                return MEProfile.PotionFire;
            case typePotion.RESURECT:
                return MEProfile.PotionResurect;
        }

        return -1;
    }

    private static bool IsPotionEnable(typePotion _type)
    {
        switch (_type)
        {
            case typePotion.HULK:
                return MEProfile.IsPotionHulkEnable;
            case typePotion.FIRE:
                return MEProfile.IsPotionFireEnable;
            case typePotion.RESURECT:
                return MEProfile.IsPotionResurectEnable;
        }

        return false;
    }

    /// <summary>
    /// Writes the three flags and sends them only when one differs from the profile or _forceSend
    /// is set, so repeated calls with the same flags cost no request. There is no sign-in check
    /// here.
    /// </summary>
    public static void EnablePotions(bool _potionHulkEnable, bool _potionFireEnable, bool _potionResurectEnable, bool _forceSend = false)
    {
        if (_forceSend || (MEProfile.IsPotionHulkEnable != _potionHulkEnable || MEProfile.IsPotionFireEnable != _potionFireEnable || MEProfile.IsPotionResurectEnable != _potionResurectEnable))
        {
            MEProfile.IsPotionHulkEnable = _potionHulkEnable;
            MEProfile.IsPotionFireEnable = _potionFireEnable;
            MEProfile.IsPotionResurectEnable = _potionResurectEnable;

            HttpRequests.enablePotions(MEProfile.IsPotionHulkEnable, MEProfile.IsPotionFireEnable, MEProfile.IsPotionResurectEnable, (string a_result) =>
            {
            }, (string a_error) =>
            {
            });
        }
    }

    /// <summary>
    /// Only additions reach the server. Each count is clipped at 0, and the request goes out only
    /// if one of them is positive, while the full signed deltas change the profile. The call (2,
    /// -1, 0) sends addPotions(2, 0, 0) and locally gives +2 hulk and -1 fire.
    /// </summary>
    private static void modifyPotionCount(int _hulk, int _fire, int _resurect)
    {
        if (CFMain.Instance && CFMain.Instance.isAuthentified())
        {
            if (_hulk > 0 || _fire > 0 || _resurect > 0)
                HttpRequests.addPotions(Mathf.Max(_hulk, 0), Mathf.Max(_fire, 0), Mathf.Max(_resurect, 0), (string a_result) =>
                {
                }, (string a_error) =>
                {
                });
        }

        MEProfile.PotionHulk += _hulk;
        MEProfile.PotionFire += _fire;
        MEProfile.PotionResurect += _resurect;
        MEProfile.Save();
    }

    #region Multipliers

    /// <summary>
    /// Stored as a string in the profile. A value that does not parse reads as 1 and is written
    /// back through the setter. The setter stores only when signed in, so offline the getter keeps
    /// returning 1 without saving. MultiplicatorXP below works the same way.
    /// </summary>
    public static int MultiplicatorFeather
    {
        get
        {
            int multi;
            if (int.TryParse(MEProfile.GetCustom("MultiplicatorFeather"), out multi))
                return multi;

            MultiplicatorFeather = 1;
            return 1;
        }
        set
        {
            if (CFMain.Instance.isAuthentified())
            {
                MEProfile.SetCustom("MultiplicatorFeather", string.Empty + value);
                MEProfile.Save();
            }
        }
    }

    public static int MultiplicatorXP
    {
        get
        {
            int multi;
            if (int.TryParse(MEProfile.GetCustom("MultiplicatorXP"), out multi))
                return multi;

            MultiplicatorXP = 1;
            return 1;
        }
        set
        {
            if (CFMain.Instance.isAuthentified())
            {
                MEProfile.SetCustom("MultiplicatorXP", string.Empty + value);
                MEProfile.Save();
            }
        }
    }

    #endregion

	/// <summary>
	/// Registers the instance before anything else reads Instance and strips unlocked arenas back
	/// to the base list. It then hooks CheckLastSave to CFMain's app-entry event and
	/// AccountCreation to its local-save erase event.
	/// </summary>
	void Awake() {
		Instance = this;
        ColorCodes.InitColors();
        reinitArenas();

        CFMain.Instance.OnEnterApp += CheckLastSave;
        CFMain.Instance.EraseFromLocalSave += AccountCreation;
	}
	/// <summary>
	/// Dictionary.Add throws if the chicken already has this ability id. The save that follows is
	/// chicken-only, so accessories are not pushed.
	/// </summary>
	public void unlockAbility(int a_id)
	{
		CurrentChicken.m_Abilities.Add(a_id, ChickenAbilityManager.LoadAbility(a_id));
		UpdateChickenProfile(true, false);
	}
	
	/// <summary>
	/// Checks if the chicken is grown enough to perform od obtain something
	/// </summary>
	/// <returns><c>true</c>, if min grown was enoughed, <c>false</c> otherwise.</returns>
	public bool hasGrownEnough(Category a_growthCategory) {
        // Compares the category stat with the enum's integer value. Unlike HasGrownTo, it does not
        // exclude creation eggs. It answers false outside play mode.
        if (Application.isPlaying)
            return CurrentChicken.m_stats[ChickenStat.category] >= (int)a_growthCategory;
        else
            return false;
	}
	
	/// <summary>
	/// Counts the accessories a chicken wears into the inventories as worn copies. A known id is
	/// bumped with OneMore(true); a new id gets an entry built with true as its first argument, the
	/// flag SetDistantAccessories uses for worn copies. LoadLocalOrDistantSave calls this for each
	/// chicken it keeps, after the free copies have been read.
	/// </summary>
	public void InitAccessoriesPlayer(Chicken a_chicken)
	{
		// m_accessories mixes helmets and armors. Each id is sorted by its looked-up type, and ids
		// of other types are skipped. Weapons come from m_weapons below and are counted as weapons
		// without a type check.
		foreach(int a in a_chicken.m_accessories)
		{
			if(ChickenAccessoryManager.FindBackTypeAccessory(a) == typeAccessory.HELMET)
			{
				if(m_myHelmets.ContainsKey(a))
				{
					m_myHelmets[a].OneMore(true);
				}
				else
				{
					m_myHelmets.Add(a, new AllocatedAccessory(true, false));
				}
			}
			
			if(ChickenAccessoryManager.FindBackTypeAccessory(a) == typeAccessory.ARMOR)
			{
				if(m_myArmors.ContainsKey(a))
				{
					m_myArmors[a].OneMore(true);
				}
				else
				{
					m_myArmors.Add(a, new AllocatedAccessory(true, false));
				}
			}
		}
		foreach(int a in a_chicken.m_weapons)
		{
			if(m_myWeapons.ContainsKey(a))
			{
				m_myWeapons[a].OneMore(true);
			}
			else
			{
				m_myWeapons.Add(a, new AllocatedAccessory(true, false));
			}
		}
	}
	
	/// <summary>
	/// Saves the profile and asks the server to create a chicken. Both callbacks are empty, so no
	/// chicken is added locally here; CreateChicken is the path that reloads the list after
	/// creation.
	/// </summary>
	public void CreateChickenPlayer(string a_name, int a_type)
	{
		MEProfile.Save();
		
		HttpRequests.createChicken (a_name, a_type, (string a_result) => {

        }, (string a_error) => {

        });
	}
	
	/// <summary>
	/// Answer handler for the creation prompts. No signs out and opens the user-creation menu; yes
	/// reloads the server save into the main menu.
	/// </summary>
	public void RedirectToCreation(bool a_answer)
	{
		if(!a_answer)
		{
			CFMain.Instance.setDisconnectOnConnect();
			GUIManager.GotoMenu(GUIConstants.MenuType.CreateUser.ToString(), 0);
		}
		else 
		{
			EraseFromDistantSave(false, GUIConstants.MenuType.Main);
		}
	}
	
	/// <summary>
	/// Handles the reply of the get_last_save_date route. With a parsable date it compares the
	/// server date with the local save date. A local save more than 120 seconds newer asks whether
	/// to keep it, one more than 120 seconds older asks whether to take the server's, and anything
	/// closer reloads from the server. For example, local 12:05:00 against server 12:02:00 gives
	/// 180 seconds, so the local-is-newer prompt opens.
	/// </summary>
	public void getLastSaveDateCallback(MEHttpConnection a_conn)
	{
		bool alertInterface = true;
		if(DateTime.TryParse(a_conn.m_result, out m_serverLastSave))
		{
			if((m_localLastSave - m_serverLastSave).TotalSeconds > 120)
			{
				//save locale plus recente
				if(alertInterface)
				{
					MEMenu.AddPopup(UTextManager.GetText("txt__WARNING"), UTextManager.GetText("txt__SavePopupMsg_0").Replace("{DateServer}", m_serverLastSave.ToString()).Replace("{LocalDate}", m_localLastSave.ToString()), MEPopupType.Confirm, AnswerForLocalErasement);
				}
				else
				{
					EraseFromDistantSave(false, GUIConstants.MenuType.Poulailler);
				}
			}
			else if((m_localLastSave - m_serverLastSave).TotalSeconds < -120)
			{
				//save distante plus recente
				if(alertInterface)
				{
					MEMenu.AddPopup(UTextManager.GetText("txt__WARNING"), UTextManager.GetText("txt__SavePopupMsg_1").Replace("{DateServer}", m_serverLastSave.ToString()).Replace("{LocalDate}", m_localLastSave.ToString()), MEPopupType.Confirm, AnswerForDistantErasement);
				}
				else
				{
					EraseFromDistantSave(false, GUIConstants.MenuType.Poulailler);
				}
			}
			else
			{
				EraseFromDistantSave(false, GUIConstants.MenuType.Poulailler);
			}
		}
		else
		{
			if(alertInterface)
			{
				// An unreadable server date shows a prompt. Without waiting for the answer, it
				// loads the local save and saves it through UpdateChickenProfile.
				MEMenu.AddPopup(UTextManager.GetText("txt__WARNING"), UTextManager.GetText("txt__SavePopupMsg_2"), MEPopupType.Confirm, RedirectToCreation);
				LoadLocalOrDistantSave(null, GUIConstants.MenuType.Poulailler);
				UpdateChickenProfile(false, false);
			}
			else
			{
				EraseFromDistantSave(false, GUIConstants.MenuType.Main);
			}
		}
	}

    private void CheckDailyReward(DateTime _lastDate)
    {
        // the reward does not date the server's save: the session's later loads of it compare against today
        m_serverLastSave = DateTime.Now;
        // The server's rank is preferred. An unparsable reply or a failed request falls back to
        // the rank stored in the profile, so the reward check still runs when the request fails.
        HttpRequests.GetCurrentDailyRank((string _result) =>
        {
            int currentDailyRank;
            if (Int32.TryParse(_result, out currentDailyRank))
                VerifyDailyReward(currentDailyRank, _lastDate);
            else
                VerifyDailyReward(MEProfile.DailyRank, _lastDate);
        }, (string _error) =>
        {
            VerifyDailyReward(MEProfile.DailyRank, _lastDate);
        });
    }

    /// <summary>
    /// Gets the reward linked to the current daily rank
    /// </summary>
    /// <param name="currentDailyRank">the chicken-owner's current daily rank</param>
    private void VerifyDailyReward(int currentDailyRank, DateTime _lastDate)
    {
        int amountEggReward = 0;
        int amountFeatherReward = 0;

        DateTime lastSave = new DateTime(_lastDate.Year, _lastDate.Month, _lastDate.Day, 0, 0, 0);
        DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);

        TimeSpan spanDate = today.Subtract(lastSave);

        bool needToSave = false;

        // With tables of five entries, rank 3 becomes 4, and rank 4 stays 4 because of the clamp.
        if (spanDate.TotalDays >= 1.0 && spanDate.TotalDays < 2.0)
        {
            ++currentDailyRank;
            currentDailyRank = Mathf.Clamp(currentDailyRank, 0, Const.DAILY_EGG_GAIN.Length - 1);

            amountEggReward = Const.DAILY_EGG_GAIN[currentDailyRank];
            amountFeatherReward = Const.DAILY_FEATHER_GAIN[currentDailyRank];
            needToSave = true;
        }
        else if (spanDate.TotalDays > 2.0)
        {
            currentDailyRank = 0;
            needToSave = true;
        }
        
        if (amountEggReward > 0 || amountFeatherReward > 0)
        {
            // Feathers go to low money and eggs to high money; each is synced and saved on its
            // own.
            AddLowMoney(amountFeatherReward);
            AddHighMoney(amountEggReward);

            PopupBase.PopupConfig config = new PopupBase.PopupConfig();
            config.SetText("mc_txt_recompense_oeuf", "x " + amountEggReward);
            config.SetText("mc_txt_recompense_plume", "x " + amountFeatherReward);
            GUIManager.OpenPopup(GUIConstants.PopupType.DailyReward, false, config);
            needToSave = true;
        }
       
        // Whenever the rank moved or a reward was paid, the rank and a fresh UTC save date go to
        // the profile, and the rank goes to the server.
        if (needToSave)
        {
            MEProfile.DailyRank = currentDailyRank;
            MEProfile.lastDateSave = DateTime.UtcNow.ToString();
            MEProfile.Save();
            HttpRequests.SaveCurrentDailyRank(currentDailyRank, obj => {}, obj => {});
        }
    }

	/// <summary>
	/// Runs when the app is entered. Offline, the local save is loaded. When signed in to the same
	/// account, a readable local save date leads to a server date query answered in
	/// getLastSaveDateCallback; otherwise the server save is loaded. A newly created id prompts
	/// through RedirectToCreation, and a different account prompts through AnswerForDistantLoading.
	/// </summary>
	public void CheckLastSave(bool a_connected, bool a_sameID, bool a_creation_id)
	{
		bool alertInterface = true;
		
		PopupManager.instance.CloseInterface(5);
		
		if(a_connected)
		{
			if(a_sameID)
			{
				if(DateTime.TryParse(MEProfile.lastDateSave, out m_localLastSave))
				{
					string route = "get_last_save_date";
		            Dictionary<string, string> parameters = new Dictionary<string, string>();
		            MEServerDialog.Instance.computeCommand(route, getLastSaveDateCallback, parameters);
				}
				else 
					EraseFromDistantSave(false, GUIConstants.MenuType.Poulailler);
			}
			else if(a_creation_id)
			{
				//creation
				if(alertInterface)
				{
					MEMenu.AddPopup(UTextManager.GetText("txt__WARNING"), UTextManager.GetText("txt__SavePopupMsg_3"), MEPopupType.Confirm, RedirectToCreation);
				}
				else
				{
					EraseFromDistantSave(false, GUIConstants.MenuType.Main);
				}
			}
			else
			{
				//charger la save server
				if(alertInterface)
				{
					MEMenu.AddPopup(UTextManager.GetText("txt__WARNING"), UTextManager.GetText("txt__SavePopupMsg_3"), MEPopupType.Confirm, AnswerForDistantLoading);
				}
				else
				{
					EraseFromDistantSave(false, GUIConstants.MenuType.Poulailler);
				}
			}
		}
		else
		{

			LoadLocalOrDistantSave(null, GUIConstants.MenuType.Poulailler);			
		}
	}

    /// <summary>
    /// Pushes the current local save to the newly created account, then opens the Poulailler menu.
    /// EraseFromLocalSave does nothing when signed out.
    /// </summary>
    public void AccountCreation()
    {
        EraseFromLocalSave(false);
        GUIManager.GotoMenu(GUIConstants.MenuType.Poulailler);
    }

	/// <summary>
	/// Rebuilds the session from one save. With no XML given, it reads the profile's accessory and
	/// chicken XML. With an XML document, it takes the chickens from that document and asks the
	/// server for potions and free accessories; money is reset only on this server path. Every kept
	/// chicken adds its worn accessories and the slot count is refreshed. When a menu is given, a
	/// loading popup covers the work and that menu opens at the end.
	/// </summary>
	public void LoadLocalOrDistantSave(XmlDocument a_distantSave = null, GUIConstants.MenuType a_menuType = GUIConstants.MenuType.None)
	{
		ResetDatas(a_distantSave != null);
		
		XmlDocument xmlDoc = null;
		
		if (a_menuType != GUIConstants.MenuType.None)
		{
			PopupBase.PopupConfig conf = new PopupBase.PopupConfig();
			conf.SetText("Title", UTextManager.GetText("txt__Loading"));
			conf.SetText("Message", UTextManager.GetText("txt__PleaseWait"));
			GUIManager.OpenPopup(GUIConstants.PopupType.Load, false, conf);
		}
		
		if(a_distantSave == null)
		{
			// The local accessory XML has one accessory element per id, with a type code (0
			// weapon, 1 helmet, 2 armor), the free count nb and a legendary flag, as written by
			// GetXmlAccessories. nb seeds both counts before worn copies are added. A repeated id
			// makes Dictionary.Add throw.
			xmlDoc = MEData.LoadXML(MEProfile.GetCustom("Accessories"), false);

			if(xmlDoc != null)
			{
				XmlNodeList nodeList = xmlDoc.GetElementsByTagName("accessory");
				foreach(XmlNode node in nodeList)
				{
					switch(int.Parse(node.Attributes["type"].Value))
					{
					case 0:
						m_myWeapons.Add(int.Parse(node.Attributes["id"].Value), new AllocatedAccessory(int.Parse(node.Attributes["nb"].Value), int.Parse(node.Attributes["nb"].Value), int.Parse(node.Attributes["legendary"].Value)==0?false:true));
						break;
					case 1:
						m_myHelmets.Add(int.Parse(node.Attributes["id"].Value), new AllocatedAccessory(int.Parse(node.Attributes["nb"].Value), int.Parse(node.Attributes["nb"].Value), int.Parse(node.Attributes["legendary"].Value)==0?false:true));
						break;
					case 2:
						m_myArmors.Add(int.Parse(node.Attributes["id"].Value), new AllocatedAccessory(int.Parse(node.Attributes["nb"].Value), int.Parse(node.Attributes["nb"].Value), int.Parse(node.Attributes["legendary"].Value)==0?false:true));
						break;
					}
				}
			}

            // On this path the local save date drives the daily reward check; the server path uses
            // m_serverLastSave.
            DateTime.TryParse(MEProfile.lastDateSave, out m_localLastSave);
            CheckDailyReward(m_localLastSave);
			xmlDoc = MEData.LoadXML(MEProfile.GetCustom("Chicken"), false);
		}
		else
		{
			// The accessory request answers later. SetDistantAccessories then clears the
			// inventories and recounts them from the server list and from the chickens loaded
			// below.
			ActualisePotions();
			HttpRequests.getAvailableItemsInInventory(SetDistantAccessories, (string a_error) => {
            });

            CheckDailyReward(m_serverLastSave);
			xmlDoc = a_distantSave;
		}
		
		if(xmlDoc != null)
		{
			try
			{
				XmlNodeList nodeList = xmlDoc.GetElementsByTagName("chicken");
				foreach(XmlNode node in nodeList)
				{
					Chicken test = new Chicken(false);
					test.SetFromXmlNode(node);
                    
					// Chickens whose rip stat reads 2 are left out of the list, and their
					// accessories are not counted.
					if(test.GetStat(ChickenStat.rip, true) != 2)
					{
						m_chickenList.Add(test);
						InitAccessoriesPlayer(test);
					}
				}
			}
			catch(NullReferenceException)
			{
				ChickenTutorials.Instance.LaunchTutoSlides(TutoType.CREATE);
			}
			
			// If no chicken is kept, the creation tutorial opens and a request for the main menu
			// is turned into the Poulailler menu.
			if(m_chickenList.Count == 0)
			{
				ChickenTutorials.Instance.LaunchTutoSlides(TutoType.CREATE);
				if(a_menuType == GUIConstants.MenuType.Main)
					a_menuType = GUIConstants.MenuType.Poulailler;
			}
		}
		
		if (a_menuType != GUIConstants.MenuType.None)
		{
			m_ChickenPlayer = CurrentChicken;
            
		}
		
		// When signed in, this asks the server for slots, multipliers and arenas, and pads the
		// list when the answer comes. Offline it pads at once.
		HasSlotAvailable();
		
		if (a_menuType != GUIConstants.MenuType.None)
		{		
			PopupManager.instance.CloseInterface(5);
		 	GUIManager.GotoMenu(a_menuType);
		}

        HttpRequests.GetGift();
	}
	
	//********************[ DRAWING METHODS ]****************
	
	//Returns true if there is a buff/debuf applyed on that mecha member of the mecha
	public bool IsBoostingThis(ChickenStat a_stat, ref int a_valueBoost) {
        // Returns whether the current boost type previews a change for this stat, and writes that
        // change into a_valueBoost. ACCESSORY gives preview buff minus current buff (8 - 5 = 3)
        // when the shop accessory touches the stat. PILL gives the doping boost, or false if there
        // is no boost table or no entry. SEED and the other types give false. Outside play mode
        // the answer is true.
        if (Application.isPlaying)
        {
            switch (m_currentBoostType)
            {
                case BoostType.ACCESSORY:
                    if (ChickenAccessoryManager.GetActualShopAccessoryBoosts().ContainsKey(a_stat))
                    {
                        a_valueBoost = CurrentChicken.m_previewBuffs[a_stat] - CurrentChicken.m_buffs[a_stat];
                        return true;
                    }
                    return false;
                case BoostType.PILL:
                    try
                    {
                        Dictionary<ChickenStat, int> actualDopingBoosts = ChickenPillManager.Instance.GetActualDopingBoosts();
                        if (actualDopingBoosts == null)
                        {
                            return false;
                        }
                        else
                        {
                            a_valueBoost = (int)actualDopingBoosts[a_stat];
                        }
                    }
                    catch (KeyNotFoundException)
                    {
                        return false;
                    }
                    return true;
                default:
                    return false;
            }
        }
        else
        {
            return true;
        }
	}
	
	/// <summary>
	/// Reduces the signed boost to a direction; a zero boost is false for both up and down.
	/// </summary>
	public bool IsBoostingThis(ChickenStat a_stat, bool a_up = true)
	{
		int boost = 0;
		if(IsBoostingThis(a_stat, ref boost))
		{
			if(a_up)
				return (boost>0);
			else
				return (boost<0);
		}
		else
			return false;
	}

	/// <summary>
	/// Works only on repaint events with no popup open. It works out the boost the current boost
	/// type would bring, normalises the stat to a bar scale, picks bar textures and blends in a
	/// lightning colour. Only the heart for a boosted HP is drawn here, and the rect is returned
	/// unchanged.
	/// </summary>
	public Rect onGuiShowChickenStat(Rect a_rect, ChickenStat a_stat, bool a_opponent = false)
	{ 
		if (!MEMenu.IsPopUpActive () && Event.current.type == EventType.Repaint) {
			Chicken currentChick = a_opponent ? Opponent : CurrentChicken;
			if (Application.isPlaying && currentChick != null) {
				BarStat bar = m_abilityBar;
				BarStat emptyBar = m_emptyProgressBar;
				bool gridBar = false;
				bool round = true;
				
				Color barColor = Color.white;
				int boost = 0;
				switch(m_currentBoostType)
				{
				case BoostType.ACCESSORY:
					// Armor and helmet previews call SetPreviewBuffs on the chicken, which changes
					// its preview buffs as a side effect. The weapon preview compares the shop
					// weapon's boost with the equipped weapon's boost. It is 0 when the shop
					// weapon is the one equipped, and also 0 when the stat is missing.
					switch(ChickenAccessoryManager.m_accessoryTypeDisplay)
					{
					case typeAccessory.ARMOR:
						bool select = (currentChick.GetActualAccessory(typeAccessory.ARMOR) == ChickenAccessoryManager.GetShopAccessoryID());
						currentChick.SetPreviewBuffs(ChickenAccessoryManager.GetShopAccessoryID(), select);
                        boost = currentChick.m_previewBuffs[a_stat] - currentChick.m_buffs[a_stat];
						break;
					case typeAccessory.HELMET:
						select = (currentChick.GetActualAccessory(typeAccessory.HELMET) == ChickenAccessoryManager.GetShopAccessoryID());
						currentChick.SetPreviewBuffs(ChickenAccessoryManager.GetShopAccessoryID(), select);
                        boost = currentChick.m_previewBuffs[a_stat] - currentChick.m_buffs[a_stat];
						break;
					case typeAccessory.WEAPON:
						try
						{
							int shoppedBoost = ChickenAccessoryManager.GetActualShopAccessoryBoosts()[a_stat];
							if(currentChick.GetActualAccessory(typeAccessory.WEAPON) != ChickenAccessoryManager.GetShopAccessoryID())
							{
								boost = shoppedBoost - currentChick.GetActualAccessoryBoost(typeAccessory.WEAPON, a_stat);
							}
							else
							{
								boost = 0;
							}
						}
						catch(KeyNotFoundException)
						{
							boost = 0;
						}
						break;
					}
					break;
				case BoostType.PILL:
				case BoostType.SEED:
					try
					{
						Dictionary<ChickenStat, int> actualDopingBoosts = ChickenPillManager.Instance.GetActualDopingBoosts();
						if(actualDopingBoosts != null)
						{
							boost = (int)actualDopingBoosts[a_stat];
						}
						else
						{
							boost = 0;
						}
					}
					catch(System.Collections.Generic.KeyNotFoundException)
					{
						boost = 0;
					}
					break;
                case BoostType.TRAINING:
                case BoostType.NONE:
                default:
					break;
				}
				
				if(a_stat == ChickenStat.HP)
				{
					if(boost != 0)
						GUI.DrawTexture(a_rect, m_heart);
				}
				else
				{
                        // The default scale is ten points per bar. Fatigue and moral use their raw
                        // values on 5 and 3 points. Weight and plumage use grid bars of 600 and
                        // 100 points per step.
                        int maxStat = 10;
                        int stat = currentChick.GetStat(a_stat, true) % 10;
					
					switch(a_stat)
					{
					case ChickenStat.fatigue:
							maxStat = 5;
                            stat = currentChick.m_stats[a_stat];
						bar = m_abilityBarStats;
						emptyBar = m_emptyProgressBarStats;
						break;
					case ChickenStat.moral:
							maxStat = 3;
                            stat = currentChick.m_stats[a_stat];
						bar = m_abilityBarStats;
						emptyBar = m_emptyProgressBarStats;
						break;
					case ChickenStat.weight:
						gridBar = true;
							maxStat = 5;
                            // Weight counts whole 600-point steps, so 1750 shows 2. A boost under
                            // 600 becomes one step up if the remainder plus the boost passes 600,
                            // one step down if it drops below 0, and no step otherwise; 550 + 100
                            // = 650 gives +1.
                            stat = currentChick.m_stats[a_stat] / 600;
						if(boost < 600)
						{
                                int newWeight = currentChick.m_stats[a_stat] % 600 + boost;
							boost = newWeight > 600 ? 1 : newWeight < 0 ? -1 : 0;
						}
						else
						{
							boost /= 600;
						}
						break;
					case ChickenStat.plumage:
						gridBar = true;
							maxStat = 3;
                            stat = currentChick.m_stats[a_stat] / 100;
						boost /= 100;
						break;
					default:
						round = false;
						bar = m_abilityBar;
						maxStat = 10;
                            stat = currentChick.GetStat(a_stat, true) % 10;
						// Each ten points moves the bar to the next colour. A stat of 23 shows 3
						// points with colour index (22 / 10) % n = 2. A stat of 20 shows a full
						// bar of 10 with colour index 1, because 0 is replaced by 10 below.
						if(ColorCodes.m_colors.Count > 0)
						{
                                barColor = ColorCodes.m_colors[((currentChick.GetStat(a_stat, true) - 1) / 10) % ColorCodes.m_colors.Count];
						}
						
						if(stat == 0)
						{
							stat = 10;
						}
						break;
					}
					BarStat reverse = new BarStat(null,m_emptyRoundBar, m_roundBar);
                        // A stat with an active lightning bar mixes its colour by m_timeLeft. A
                        // value of 1 gives the lightning colour; 0.25 gives a quarter of the
                        // lightning colour and three quarters of the bar colour.
                        barColor = m_lightingBars.ContainsKey(a_stat) ? (m_lightingBars[a_stat].m_color * m_lightingBars[a_stat].m_timeLeft) + (barColor * (1 - m_lightingBars[a_stat].m_timeLeft)) : barColor;
				}
			}
		}
		return a_rect;
	}
	
	//***************[ UPDATE CHICKEN'S DATA METHODS ]*************
	// ALL ACTION TOWARDS THE CHICKEN MUST TRIGGER THIS FUNCTION
	public void UpdateChickenProfile(bool a_onlyChicken = false, bool a_forcedSave = false, bool a_verifLvlUp = false)
	{
		//SAVE CHICKEN INTO CUSTOM SAVE
		MEProfile.SetCustom("Chicken", getAllChickenXmlDatas());
		
		// Saving order: the chickens and the free accessories are written into the profile, dated
		// and saved before any server call. A forced save then pushes the whole local save.
		// Otherwise, when signed in, free accessories are pushed unless a_onlyChicken is set, and
		// the server's copies of all non-egg chickens are fetched and merged into the local ones.
		// Offline, only the profile is written.
		MEProfile.SetCustom("Accessories", GetXmlAccessories());

        // A UTC date string, read back by CheckLastSave and by the daily reward check.
        MEProfile.lastDateSave = DateTime.UtcNow.ToString();
		MEProfile.Save();
		
		if(a_forcedSave)
		{
			EraseFromLocalSave(a_onlyChicken);
		}
		else if(CFMain.Instance.isAuthentified())
		{
            if (!a_onlyChicken)
            {
                UpdateAccessoriesOnServer();
            }

			// Creation eggs are left out of the requested ids.
			List<int> chickenIDs = new List<int>();
			foreach(Chicken chick in m_chickenList)
			{
				if(!chick.IsACreationEgg())
					chickenIDs.Add(chick.ID);
			}
			
			HttpRequests.getChickens(chickenIDs, (string a_result) => {
				UpdateStatsOnServer(a_result, a_verifLvlUp);
				
				}, (string a_error) => {
				});
			
			chickenIDs.Clear();
		}
	}
	
	/// <summary>
	/// Merges the server's chicken data into the chickens in memory. Each returned node with an id
	/// is parsed into a scratch Chicken and handed to the chicken with the same ID. Nodes without
	/// an id, and ids that match no chicken, are skipped. The level-up check runs only when the
	/// reply parsed as XML.
	/// </summary>
	private void UpdateStatsOnServer(string a_xmlString, bool a_verifLvlUp)
	{
		XmlDocument xmlDoc = MEData.LoadXML(a_xmlString, false);
		
		if(xmlDoc != null)
		{
			XmlNodeList nodeList = xmlDoc.GetElementsByTagName("chicken");
			foreach(XmlNode node in nodeList)
			{
				foreach(Chicken chick in m_chickenList)
				{
					if(node.Attributes["id"] != null && chick.ID == int.Parse(node.Attributes["id"].Value))
					{
						Chicken test = new Chicken(false);
						test.SetFromXmlNode(node);
						
						chick.UpdateStatsOnServer(test);
					}
				}
			}
			
			if(a_verifLvlUp)
			{
				CheckLvlUp ();
			}
		}
	}
	
	//*****************[ RELOCALIZE HIS SAVE ACTIONS ]***************
	private void AnswerForLocalErasement(bool a_answer)
	{
		// Answer to the local-is-newer prompt. Yes loads the local save and then pushes it to the
		// server so both match; no replaces it with the server save.
		if(a_answer)
		{
			LoadLocalOrDistantSave(null, GUIConstants.MenuType.Poulailler);
			EraseFromLocalSave(false);
		}
		else
		{
			EraseFromDistantSave(false, GUIConstants.MenuType.Poulailler);
		}
	}
	
	/// <summary>
	/// Answer to the server-is-newer prompt. Yes loads the server save; no keeps the local one
	/// without pushing it.
	/// </summary>
	private void AnswerForDistantErasement(bool a_answer)
	{
		if(a_answer)
		{
			EraseFromDistantSave(false, GUIConstants.MenuType.Poulailler);
		}
		else
		{
			LoadLocalOrDistantSave(null, GUIConstants.MenuType.Poulailler);
		}
	}
	
	/// <summary>
	/// Answer to the other-account prompt. Yes loads that account's server save; no signs out and
	/// returns to the connection page.
	/// </summary>
	private void AnswerForDistantLoading(bool a_answer)
	{
		if(a_answer)
		{
			EraseFromDistantSave(false, GUIConstants.MenuType.Poulailler);
		}
		else
		{
			CFMain.Instance.setDisconnectOnConnect();
			GUIManager.GotoMenu(GUIConstants.MenuType.ConnectionPage.ToString(), 0);
		}
	}

	/// <summary>
	/// Empties the chicken list, the three inventories and all tournament state. Money is zeroed
	/// only on request, and the profile is not saved here.
	/// </summary>
	public void ResetDatas(bool a_resetMoney = true)
	{
		m_chickenList.Clear();
		m_myWeapons.Clear();
		m_myHelmets.Clear();
		m_myArmors.Clear();

        m_xmlChickenTournament = null;
        m_tournamentChickens.Clear();
        m_currentTournament = null;

		if(a_resetMoney)
		{
			MEProfile.Money = 0;
			MEProfile.SetCustom("HighMoney", "0");
		}
	}

	/// <summary>
	/// When signed in, replaces the local state with the server's chickens; otherwise it does
	/// nothing. After a reset that includes money, the reply is loaded through
	/// LoadLocalOrDistantSave and written back with UpdateChickenProfile. a_creation selects and
	/// defaults the last chicken, a_endBattle holds ChickenFight.waitforServer until a level-up
	/// check has run, and a_todo runs last. On a request error the local save is pushed instead,
	/// and that push reloads from the server when it succeeds.
	/// </summary>
	public void EraseFromDistantSave(bool a_creation = false, GUIConstants.MenuType a_menuType = GUIConstants.MenuType.None, System.Action a_todo = null, bool a_endBattle = false)
	{
		if(a_endBattle)
		{
			ChickenFight.waitforServer = true;
		}

		if(CFMain.Instance.isAuthentified())
		{
			HttpRequests.getChickens (null, (string a_result) => {
				// An account without chickens loads an empty document, which ends in the creation
				// tutorial.
				if(a_result != "no_chicken_registered")
				{
					ResetDatas(true);
					LoadLocalOrDistantSave(MEData.LoadXML(a_result, false), a_creation? GUIConstants.MenuType.None : a_menuType);
					
					if(a_creation)
					{
						// The chicken just created is taken to be the last one in the server's
						// list.
						m_currentChickenID = m_chickenList.Count - 1;
						CurrentChicken.Default("01");
						
						ReloadPossibilities();
					}
					
					if(a_endBattle)
					{
						CheckLvlUp();
						ChickenFight.waitforServer = false;
					}

                    // Writes what was loaded into the profile with a fresh date. When signed in,
                    // it also pushes accessories and refetches stats.
                    UpdateChickenProfile(false, false);

					if(a_menuType != GUIConstants.MenuType.None && !a_endBattle)
				   	{
						GUIManager.GotoMenu(a_menuType);
				   	}
					if(a_todo != null)
						a_todo();
				}
				else
				{
					LoadLocalOrDistantSave(MEData.LoadXML(string.Empty, true), a_menuType);
				}
			
				}, (string a_error) => {
					//ca a plante sur le serveur quand la save a ete perdue, on ne sait pas quoi charger dans ce cas la
            		EraseFromLocalSave();
					if(a_menuType != GUIConstants.MenuType.None && !a_endBattle)
				   	{
						GUIManager.GotoMenu(a_menuType);
				   	}
            	});
		}
	}
	
	/// <summary>
	/// Refetches the current chicken by its id stat and replaces its slot with a new Chicken built
	/// from the first node of the reply. It then runs that chicken's own level-up check.
	/// m_ChickenPlayer is not reassigned here.
	/// </summary>
	public void ActualiseCurrentChicken()
	{
		List<int> chickenIDs = new List<int>();
		chickenIDs.Add(CurrentChicken.m_stats[ChickenStat.id]);
		HttpRequests.getChickens(chickenIDs, (string a_result) => {
			CurrentChicken = new Chicken(false);
			CurrentChicken.SetFromXmlNode(MEData.LoadXML(a_result, false).GetElementsByTagName("chicken").Item(0));

            CurrentChicken.CheckLvlUp(true);
            
			}, (string a_error) => {
        });
	}
	
	/// <summary>
	/// With a_keepLocal true, the local totals are pushed to the server as deltas; with false, the
	/// server's totals overwrite the local ones (see SetDistantMoney). ActualisePotions follows the
	/// same rule.
	/// </summary>
	public void ActualiseMoney(bool a_keepLocal = false)
	{
		HttpRequests.getMyMoney((string a_result) => {
			SetDistantMoney(a_result, a_keepLocal);
			}, (string a_error) => {
        });
	}

	public void ActualisePotions(bool a_keepLocal = false)
	{
		HttpRequests.getMyPotions((string a_result) => {
			SetDistantPotions(a_result, a_keepLocal);
			}, (string a_error) => {
        });
	}
	
	/// <summary>
	/// Flattens the free copies into a list with one id per copy, so 3 free copies of id 7 send 7,
	/// 7, 7. Worn copies travel with the chicken save instead. With a_withMoney the local money is
	/// pushed too, and the list is sent even when it is empty.
	/// </summary>
	public void UpdateAccessoriesOnServer(bool a_withMoney = false)
	{
		List<int> ids = new List<int>();
		foreach(KeyValuePair<int, AllocatedAccessory> pair in m_myWeapons)
		{
			for(int i = 0; i < pair.Value.m_nbFree ;i++)
			{
				ids.Add(pair.Key);
			}
		}
		foreach(KeyValuePair<int, AllocatedAccessory> pair in m_myHelmets)
		{
			for(int i = 0; i < pair.Value.m_nbFree ;i++)
			{
				ids.Add(pair.Key);
			}
		}
		foreach(KeyValuePair<int, AllocatedAccessory> pair in m_myArmors)
		{
			for(int i = 0; i < pair.Value.m_nbFree ;i++)
			{
				ids.Add(pair.Key);
			}
		}
		if(a_withMoney == true)
		{
			ActualiseMoney(true);
		}
		if(ids.Count>0 || a_withMoney)
		{
			HttpRequests.EraseAccessoryList(ids, (string a_result) => {
				}, (string a_error) => {
            	});
		}
	}

	/// <summary>
	/// When signed in, pushes the local save to the server. Unless a_onlyChicken is set, free
	/// accessories and money go first; then the chicken XML kept in the profile is sent as
	/// save_data. On success, again unless a_onlyChicken is set, the server copy is loaded back.
	/// Offline nothing happens.
	/// </summary>
	public void EraseFromLocalSave(bool a_onlyChicken = false)
	{
		if(CFMain.Instance.isAuthentified())
		{
			// the local money and accessories go first: the distant reload below resets them
			if(!a_onlyChicken)
				UpdateAccessoriesOnServer(true);

			string chickenList = MEProfile.GetCustom("Chicken");
			
			Dictionary<string, string> parameters = new Dictionary<string, string>();
	        parameters.Add("save_data", chickenList);
			
			HttpRequests.EraseChickenList(parameters, (string a_result) => {
				if(!a_onlyChicken)
				{
					EraseFromDistantSave(false, GUIConstants.MenuType.Poulailler);
				}
				}, (string a_error) => {
            	});
		}
	}
	
	//*********************[ XML METHODS ]***************
	
	public void SetDistantMoney(string a_result, bool a_keepLocal = false)
	{
		// The reply is high money and low money separated by \x0001. To keep local values, the
		// differences (local minus server) are sent as add or spend requests; otherwise the
		// server's values overwrite the profile. For example, local 150 low and 10 high against
		// server 100 and 12 gives +50 low and -2 high, so addMoney(0, 50) is sent, then
		// spendMoney(2, 0).
		string[] values = a_result.Split(new char[] {'\x0001'});
		if(a_keepLocal)
		{
			int difL = GetLowMoney() - int.Parse(values[1]);
			int difH = GetHighMoney() - int.Parse(values[0]);
			// Positive differences are added and negative ones spent. When both are positive they
			// share one addMoney; when neither is positive they share one spendMoney with their
			// negated values. Every request that succeeds saves the profile again.
			if(difL > 0)
			{
				if(difH > 0)
				{
					HttpRequests.addMoney(difH, difL, (string a_serverResult) => {
						UpdateChickenProfile(false, false);
						
						}, (string a_error) => {
                	});
				}
				else
				{
					HttpRequests.addMoney(0, difL, (string a_serverResult) => {
						UpdateChickenProfile(false, false);
						
						}, (string a_error) => {
                	});
					if(difH < 0)
					{
						HttpRequests.spendMoney(-difH, 0, (string a_serverResult) => {
							UpdateChickenProfile(false, false);
						
							}, (string a_error) => {
                		});
					}
				}
			}
			else if(difH > 0)
			{
				HttpRequests.addMoney(difH, 0, (string a_serverResult) => {
					UpdateChickenProfile(false, false);
						
					}, (string a_error) => {
                });
				if(difL < 0)
				{
					HttpRequests.spendMoney(0, -difL, (string a_serverResult) => {
						UpdateChickenProfile(false, false);
						
						}, (string a_error) => {
                	});
				}
			}
			else
			{
				HttpRequests.spendMoney(-difH, -difL, (string a_serverResult) => {
					UpdateChickenProfile(false, false);
						
					}, (string a_error) => {
                });
			}	
		}
		else
		{
			MEProfile.SetCustom("HighMoney", values[0]);
			MEProfile.Money = int.Parse(values[1]);
			
			MEProfile.Save();
		}
	}

	/// <summary>
	/// The reply holds six \x0001-separated fields: the hulk, fire and resurrect counts, then their
	/// three enable flags as 0 or 1. Keeping local counts sends positive differences in one
	/// addPotions and negative ones in one spendPotions. Local 3, 0, 1 against server 1, 2, 1 gives
	/// addPotions(2, 0, 0) and spendPotions(0, 2, 0). Otherwise all six values overwrite the
	/// profile.
	/// </summary>
	public void SetDistantPotions(string a_result, bool a_keepLocal = false)
	{
		string[] values = a_result.Split(new char[] {'\x0001'});
		if(a_keepLocal)
		{
			int difHulk = GetPotionCount(typePotion.HULK) - int.Parse(values[0]);
			int difFire = GetPotionCount(typePotion.FIRE) - int.Parse(values[1]);
			int difResu = GetPotionCount(typePotion.RESURECT) - int.Parse(values[2]);
			
			if(difHulk > 0 || difFire > 0 || difResu > 0)
			{
				HttpRequests.addPotions(Mathf.Max(difHulk, 0), Mathf.Max(difFire, 0), Mathf.Max(difResu, 0), (string a_serverResult) => {
					UpdateChickenProfile(false, false);
					
					
					}, (string a_error) => {
        		});
			}
			if(difHulk < 0 || difFire < 0 || difResu < 0)
			{
				HttpRequests.spendPotions(Mathf.Max(-difHulk, 0), Mathf.Max(-difFire, 0), Mathf.Max(-difResu, 0), (string a_serverResult) => {
					UpdateChickenProfile(false, false);
					
					}, (string a_error) => {
        		});
			}
		}
		else
		{
			MEProfile.PotionHulk = int.Parse(values[0]);
			MEProfile.PotionFire = int.Parse(values[1]);
			MEProfile.PotionResurect = int.Parse(values[2]);
			MEProfile.IsPotionHulkEnable = int.Parse(values[3]) == 0 ? false : true;
			MEProfile.IsPotionFireEnable = int.Parse(values[4]) == 0 ? false : true;
			MEProfile.IsPotionResurectEnable = int.Parse(values[5]) == 0 ? false : true;
			
			MEProfile.Save();
		}
	}
	
	private void SetDistantAccessories(string a_serverResult)
	{
		// The server lists free accessory ids one per copy, separated by \x0001, and tokens that
		// are not integers are skipped. Every copy is sorted into its inventory as a free copy;
		// entries are built from scratch because the dictionaries are cleared first.
		string[] values = a_serverResult.Split(new char[] {'\x0001'});
		
		m_myWeapons.Clear();
		m_myHelmets.Clear();
		m_myArmors.Clear();
		
		int value;
		foreach (string str in values) {
			if (int.TryParse(str, out value)) {
				switch (ChickenAccessoryManager.FindBackTypeAccessory(value)) {
				case typeAccessory.ARMOR:
					if (m_myArmors.ContainsKey(value)) {
						m_myArmors [value].OneMore(false);
					} else {
						m_myArmors.Add(value, new AllocatedAccessory(false, ChickenAccessoryManager.IsAccessoryLegendary(value)));
					}
					break;
				case typeAccessory.HELMET:
					if (m_myHelmets.ContainsKey(value)) {
						m_myHelmets [value].OneMore(false);
					} else {
						m_myHelmets.Add(value, new AllocatedAccessory(false, ChickenAccessoryManager.IsAccessoryLegendary(value)));
					}
					break;
				case typeAccessory.WEAPON:
					if (m_myWeapons.ContainsKey(value)) {
						m_myWeapons [value].OneMore(false);
					} else {
						m_myWeapons.Add(value, new AllocatedAccessory(false, ChickenAccessoryManager.IsAccessoryLegendary(value)));
					}
					break;
				}
			}
		}
		
		// Worn copies are then added from what each loaded chicken wears. A known id gets its
		// total raised and a new id gets a worn entry, while -1 marks an empty slot and is
		// skipped. Local money is then overwritten with the server's.
		foreach(Chicken c in m_chickenList)
		{
			int armorId = c.GetActualAccessory(typeAccessory.ARMOR);
			int helmetId = c.GetActualAccessory(typeAccessory.HELMET);
			List<int> weaponsId = new List<int>(c.m_weapons);
			foreach(int id in weaponsId)
			{
				if(m_myWeapons.ContainsKey(id))
				{
					m_myWeapons[id].m_nbTotal++;
				}
				else if (id != -1) 
				{
					m_myWeapons.Add(id, new AllocatedAccessory(true, ChickenAccessoryManager.IsAccessoryLegendary(id)));
				}
			}
			if(m_myArmors.ContainsKey(armorId))
			{
				m_myArmors[armorId].m_nbTotal++;
			}
			else if (armorId != -1) 
			{
				m_myArmors.Add(armorId, new AllocatedAccessory(true, ChickenAccessoryManager.IsAccessoryLegendary(armorId)));
			}
			if(m_myHelmets.ContainsKey(helmetId))
			{
				m_myHelmets[helmetId].m_nbTotal++;
			}
			else if (helmetId != -1) 
			{
				m_myHelmets.Add(helmetId, new AllocatedAccessory(true, ChickenAccessoryManager.IsAccessoryLegendary(helmetId)));
			}
		}	

		HttpRequests.getMyMoney((string a_result) => {
			SetDistantMoney(a_result, false);
			}, (string a_error) => {
			});
	}


	
	/// <summary>
	/// Writes the inventories as the accessory XML that LoadLocalOrDistantSave reads back: type 0
	/// for weapons, 1 for helmets and 2 for armors, with nb as the free count and legendary as 1 or
	/// 0. Entries without a free copy are left out, since worn copies come back through the
	/// chickens.
	/// </summary>
	public string GetXmlAccessories()
	{
		XmlWriterSettings settings = new XmlWriterSettings ();
		settings.Encoding = Encoding.UTF8;
		StringBuilder xmlStringBuilder = new StringBuilder ();
		XmlWriter writer = XmlWriter.Create (xmlStringBuilder, settings);
		
		writer.WriteStartDocument ();
		writer.WriteStartElement ("root");
		
		foreach(KeyValuePair<int, AllocatedAccessory> acc in m_myWeapons)
		{
			if(acc.Value.m_nbFree > 0)
			{
				writer.WriteStartElement("accessory");
				writer.WriteAttributeString("id", "" + acc.Key);
				writer.WriteAttributeString("type", "" + 0);
				writer.WriteAttributeString("nb", "" + acc.Value.m_nbFree);
				writer.WriteAttributeString("legendary", "" + (acc.Value.m_legendary?1:0));
			}
		}
		
		foreach(KeyValuePair<int, AllocatedAccessory> acc in m_myHelmets)
		{
			if(acc.Value.m_nbFree > 0)
			{
				writer.WriteStartElement("accessory");
				writer.WriteAttributeString("id", "" + acc.Key);
				writer.WriteAttributeString("type", "" + 1);
				writer.WriteAttributeString("nb", "" + acc.Value.m_nbFree);
				writer.WriteAttributeString("legendary", "" + (acc.Value.m_legendary?1:0));
			}
		}
		
		foreach(KeyValuePair<int, AllocatedAccessory> acc in m_myArmors)
		{
			if(acc.Value.m_nbFree > 0)
			{
				writer.WriteStartElement("accessory");
				writer.WriteAttributeString("id", "" + acc.Key);
				writer.WriteAttributeString("type", "" + 2);
				writer.WriteAttributeString("nb", "" + acc.Value.m_nbFree);
				writer.WriteAttributeString("legendary", "" + (acc.Value.m_legendary?1:0));
			}
		}
		
		writer.WriteEndElement ();
		writer.Flush ();
		writer.Close ();
		
		return xmlStringBuilder.ToString();
	}
	
	// get all the chickens's infos in case of several chickens
	private string getAllChickenXmlDatas() {
		// Serialises every non-null chicken under a root element through Chicken.generateXML.
		// LoadLocalOrDistantSave reads them back by their chicken tag.
		XmlWriterSettings settings = new XmlWriterSettings ();
		settings.Encoding = Encoding.UTF8;
		StringBuilder xmlStringBuilder = new StringBuilder ();
		XmlWriter writer = XmlWriter.Create (xmlStringBuilder, settings);
		
		writer.WriteStartDocument ();
		writer.WriteStartElement ("root");
		
		foreach(Chicken chick in m_chickenList)
		{
			if(chick != null)
			{
				chick.generateXML(writer, -1);
			}
		}
		writer.WriteEndElement();
		
		writer.Flush ();
		writer.Close ();
		
		return xmlStringBuilder.ToString ();
	}
	
	// display the player's money and string format
	public string DisplayMoney() { 
		return GetLowMoney().ToString();
	}
	
	public string DisplayHighMoney() { 
		return GetHighMoney().ToString();
	}
	
	//******************[ SHOP METHODS ]***************
	
	// check how much high money and low money displayed
	public bool CanPay(int a_price, int a_HighPrice = 0) {
        // Both prices must be covered, each by at least the amount. Outside play mode the answer
        // is false.
        if (Application.isPlaying)
            return (GetLowMoney() >= a_price) && (GetHighMoney() >= a_HighPrice);
        else
            return false;
	}
	/// <summary>
	/// Refreshes the training prices with SetNotes, then requires strictly more money than the
	/// price. With 50 money, a price of 50 fails here while CanPay(50) succeeds.
	/// </summary>
	public bool CanPayTraining(bool a_physical) // check money for training
	{
        if (Application.isPlaying)
        {
            CurrentChicken.SetNotes();
            return a_physical ? GetLowMoney() > CurrentChicken.m_priceTrainPhysics : GetLowMoney() > CurrentChicken.m_priceTrainIntelligence;
        }
        else
            return false;
	}
	
	public int GetPriceTraining(bool a_physical) // get price for training action
	{
        if (Application.isPlaying)
        {
            CurrentChicken.SetNotes();
            return a_physical ? CurrentChicken.m_priceTrainPhysics : CurrentChicken.m_priceTrainIntelligence;
        }
        else
        {
            return 0;
        }
	}
	
	// Decrease player's money
	public void Pay(int a_price, int a_HighPrice = 0) {
		// Two separate money changes, each synced and saved on its own; a zero amount sends
		// nothing.
		AddLowMoney(-a_price);
        AddHighMoney(-a_HighPrice);
	}
    public void PayEggs(int a_HighPrice)
    {
        AddHighMoney(-a_HighPrice);
    }
	
	// display chicken portrait
	public Rect getChallengerThumbnail(Rect a_rect, int a_round, int a_pos, bool a_1P)
	{
		// Resolves the chicken shown in one bracket slot and caches it in m_tournamentChickens; in
		// round one it draws the default image for a slot with no entrant. a_pos is 1-based and
		// each match has two slots, so an empty first-round slot takes participant (a_pos - 1) *
		// 2, plus 0 for the first player or 1 for the second. Position 3, second player, reads
		// participant 5. The rect is returned unchanged.
		if(Application.isPlaying && IsRoundReached(a_round) && m_currentTournament != null)
		{
			TournamentMatch match = m_currentTournament.GetMatchInfos(a_round, a_pos);
			
			int idPlayer = a_1P?match.m_firstP_id:match.m_secondP_id;
            int idOpponent = a_1P?match.m_secondP_id:match.m_firstP_id;
			if(idPlayer == -1)
			{
				if(((a_pos - 1) * 2 + (a_1P?0:1)) < m_currentTournament.m_idParticipants.Count && a_round == 1)
				{
					idPlayer = m_currentTournament.m_idParticipants[(a_pos - 1) * 2 + (a_1P?0:1)];
					
					if(!m_tournamentChickens.ContainsKey(idPlayer))
					{
						Chicken chick = new Chicken(false);
						
						foreach(XmlNode node in  m_xmlChickenTournament.GetElementsByTagName("chicken"))
						{
							if(int.Parse(node.Attributes["id"].Value) == idPlayer)
							{
								chick.SetFromXmlNode(node);
								break;
							}
						}
						
						m_tournamentChickens.Add(chick.m_stats[ChickenStat.id], chick);
					}
				}
				else if(a_round == 1)
				{
					GUI.DrawTexture(a_rect, m_defaultImage);
				}
			}
			else
			{
				if(!m_tournamentChickens.ContainsKey(idPlayer))
				{
					// A known player's data is loaded only once the previous round has been
					// played, or when the player is out and the whole bracket may show. Otherwise
					// the slot is hidden by clearing idPlayer.
					if(m_currentTournament.m_lastRound >= a_round - 1 || IsPlayerOutOfTournament())
					{
						Chicken chick = new Chicken(false);
							
						foreach(XmlNode node in  m_xmlChickenTournament.GetElementsByTagName("chicken"))
						{
							if(int.Parse(node.Attributes["id"].Value) == idPlayer)
							{
								chick.SetFromXmlNode(node);
								break;
							}
						}
						
						m_tournamentChickens.Add(chick.m_stats[ChickenStat.id], chick);
					}
				}
				
				if(m_currentTournament.m_lastRound < a_round - 1 && !IsPlayerOutOfTournament())
				{
					idPlayer = -1;
				}
			}
			
			// isLost is false in the next round to be played when the player's chicken is in the
			// match; otherwise it is false only for the match winner. isWin also requires the
			// round to have been played.
			bool isLost = a_round == m_currentTournament.m_lastRound + 1 ?
				(idPlayer == CurrentChicken.ID || idOpponent == CurrentChicken.ID) ? 
						false
					:match.m_winner == idPlayer ? 
						false
					:
						true
				:match.m_winner == idPlayer ? 
						false
					:
						true;

			bool isWin = !isLost? match.m_winner == idPlayer ? 
				true
				:
				false
				:
				false;
            isWin = isWin && a_round <= m_currentTournament.m_lastRound;
		}
		return a_rect;
	}
	
	/// <summary>
	/// Performs the same slot lookup as getChallengerThumbnail and returns the cached chicken or
	/// null. It returns null for an empty round-one slot, for a hidden future slot, and for an id
	/// with no cached chicken.
	/// </summary>
	public Chicken getTournamentChallenger(int a_round, int a_pos, bool a_1P)
	{
		if(Application.isPlaying && m_currentTournament != null)
		{
			TournamentMatch match = m_currentTournament.GetMatchInfos(a_round, a_pos);
			
			int idPlayer = a_1P?match.m_firstP_id:match.m_secondP_id;
			int idOpponent = a_1P?match.m_secondP_id:match.m_firstP_id;
			if(idPlayer == -1)
			{
				if(((a_pos - 1) * 2 + (a_1P?0:1)) < m_currentTournament.m_idParticipants.Count && a_round == 1)
				{
					idPlayer = m_currentTournament.m_idParticipants[(a_pos - 1) * 2 + (a_1P?0:1)];
					
					if(!m_tournamentChickens.ContainsKey(idPlayer))
					{
						Chicken chick = new Chicken(false);
						
						foreach(XmlNode node in m_xmlChickenTournament.GetElementsByTagName("chicken"))
						{
							if(int.Parse(node.Attributes["id"].Value) == idPlayer)
							{
								chick.SetFromXmlNode(node);
								break;
							}
						}
						
						m_tournamentChickens.Add(idPlayer, chick);
					}
					
					return m_tournamentChickens[idPlayer];
				}
				else
				{
					return null;
				}
			}
			else
			{
				if(!m_tournamentChickens.ContainsKey(idPlayer))
				{
					if(m_currentTournament.m_lastRound >= a_round - 1 || IsPlayerOutOfTournament())
					{
						
						Chicken chick = new Chicken(false);
							
						foreach(XmlNode node in  m_xmlChickenTournament.GetElementsByTagName("chicken"))
						{
							if(int.Parse(node.Attributes["id"].Value) == idPlayer)
							{
								chick.SetFromXmlNode(node);
								break;
							}
						}
						
						int chickenId = chick.m_stats[ChickenStat.id];
						m_tournamentChickens.Add(chickenId, chick);
					}
				}
				
				if(m_currentTournament.m_lastRound < a_round - 1 && !IsPlayerOutOfTournament())
				{
					idPlayer = -1;
				}
			}
			bool isLost = a_round == m_currentTournament.m_lastRound + 1 ?
				(idPlayer == CurrentChicken.ID || idOpponent == CurrentChicken.ID) ? 
					false
					:(match.m_winner == idPlayer)? 
						false:true
				:(match.m_winner == idPlayer) ? 
						false:true;
			bool isWin = !isLost ? 
				(match.m_winner == idPlayer) ? 
					true:false
				:false;

            isWin = isWin && a_round <= m_currentTournament.m_lastRound;
			try
			{
				return (idPlayer != -1) ? m_tournamentChickens[idPlayer] : null;
			}
			catch(KeyNotFoundException)
			{
				return null;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// BEGUN shows nothing. PENDING puts the last round's timestamp into {date}, and ENDED puts the
	/// winner's name into {chicken}. The text key is txt__Tournament plus the state name. The ENDED
	/// case expects the winner to be in m_tournamentChickens.
	/// </summary>
	public string getTournamentInfos()
	{
		string displayInfos = string.Empty;
		bool state = false;
		switch(m_currentTournament.m_actualState)
		{
		case TournamentState.BEGUN:
			return string.Empty;
		case TournamentState.PENDING:
			displayInfos = m_currentTournament.m_RoundsTimeStamp[m_currentTournament.m_lastRound].ToString();
			break;
		case TournamentState.ENDED:
			displayInfos = m_tournamentChickens[m_currentTournament.GetWinner()].m_name;
			state = true;
			break;
		}
		
		return UTextManager.GetText("txt__Tournament" + m_currentTournament.m_actualState.ToString()).Replace(state?"{chicken}":"{date}", displayInfos);
	}
	
	/// <summary>
	/// The tournament counts as begun once more than one hour has passed, in UTC, since
	/// m_dateBeginning: a 10:00 start is begun at 11:00:01. Outside play mode the answer is false.
	/// </summary>
	public bool IsTournamentBegun()
	{
        return Application.isPlaying ? (DateTime.UtcNow - m_currentTournament.m_dateBeginning).TotalHours > 1.0 : false;
	}

	public bool CanWatchLastTournamentMatch()
	{
        if (Application.isPlaying)
        {
            return m_currentTournament != null && m_currentTournament.m_lastRound >= 0 && !IsPlayerOutOfTournament();
        }
        else
        {
            return false;
        }
	}

    public bool IsTournamentAvalaible()
    {
        return m_currentTournament != null;
    }

	/// <summary>
	/// Stores the last round's date as the chicken's last_match Unix timestamp, hands it to the
	/// tournament to pick the round to watch, and sends it to the server.
	/// </summary>
	public void EndTournamentMatch()
	{
		TournamentMatch match = m_currentTournament.GetMatchIdWithFighterAndRound(CurrentChicken.ID, m_currentTournament.m_lastRound);
		CurrentChicken.m_dates[ChickenDates.last_match] = m_currentTournament.m_RoundsTimeStamp[m_currentTournament.m_lastRound].ConvertToUnixTimestamp();
		
        m_currentTournament.SetLastRoundToWatch(CurrentChicken.m_dates[ChickenDates.last_match].ConvertFromUnixTimestamp(), CurrentChicken.ID);
		HttpRequests.UpdateLastMatchDate(CurrentChicken.ID, CurrentChicken.m_dates[ChickenDates.last_match], (string a_subResult) =>{

		}, (string a_subError) =>{
		});
	}

    public void QuitTournamentPage()
    {
        m_tournamentChickens.Clear();
    }

    /// <summary>
    /// A yes answer asks the server to take the chicken out; the reply is winnings and xp separated
    /// by \x0001. These are credited locally and shown in a victory popup if the chicken won the
    /// tournament, or a defeat popup otherwise. The chicken is then saved with a level-up check and
    /// the tournament is dropped. A no answer drops the tournament locally only.
    /// </summary>
    public void QuitTournament(bool a_answer = true)
    {
        MEMenu.AddPopup(UTextManager.GetText("txt__Loading"), UTextManager.GetText("txt__PleaseWait"), MEPopupType.Load);
        if (a_answer)
        {
            HttpRequests.getOutTournament(CurrentChicken.ID, (string a_subResult1) =>
            {
                string[] unwrap = a_subResult1.Split(new char[] { '\x0001' });
                int winningMoney = int.Parse(unwrap[0]);
                int xpEarned = int.Parse(unwrap[1]);

                FightBenefits benefits = new FightBenefits(xpEarned, winningMoney, 0, 0, 1, 1);
                // The server has paid them: the game's wallet and chicken take them too (no second win_money).
                AddLowMoney(winningMoney, false);
                CurrentChicken.AffectStat(ChickenStat.xp, xpEarned, false);

                if(m_currentTournament.GetWinner() == CurrentChicken.ID)
                {
                    PopupBase.PopupConfig victoryConfig = new PopupBase.PopupConfig();
                    victoryConfig.SetBtnVisible("btn_combattre_coq", false);
                    GUIManager.OpenPopup(GUIConstants.PopupType.Victory, true, victoryConfig, benefits);
                }
                else
                {
                    GUIManager.OpenPopup(GUIConstants.PopupType.Defeat, true, null, benefits);
                }

                UpdateChickenProfile(false, false, true);

                MEMenu.RemovePopup(UTextManager.GetText("txt__Loading"), true);

                m_currentTournament = null;
                m_tournamentChickens.Clear();
            }, (string a_subError2) =>
            {
                MEMenu.RemovePopup(UTextManager.GetText("txt__Loading"), true);
            });
        }
        else
        {
            m_currentTournament = null;
            m_tournamentChickens.Clear();
        }
    }

	/// <summary>
	/// True once the round before a_round has been played, or when the player is out, which
	/// includes having no tournament. With lastRound 0, round 1 is reached and round 2 is not.
	/// Outside play mode the answer is true.
	/// </summary>
	public bool IsRoundReached(int a_round)
	{
        if (Application.isPlaying)
        {
            return (m_currentTournament != null && m_currentTournament.m_lastRound >= a_round - 1) || IsPlayerOutOfTournament();
        }
        else
            return true;
	}
	
	/// <summary>
	/// Without a tournament, every match counts as locked.
	/// </summary>
	public bool IsMatchLocked(int a_round, int a_pos)
	{
		if(m_currentTournament != null)
		{
			return m_currentTournament.GetMatchInfos(a_round, a_pos).locked;
		}

		return true;
	}
	
	public bool IsPlayerOutOfTournament ()
	{
		if (m_currentTournament != null) {
						return m_currentTournament.PlayerIsOut;
				} else {
						return true;
				}
	}
	
	/// <summary>
	/// Asks the server for the replay of the current chicken's match in the last round. A reply of
	/// "no_match_available_yet" shows the tournament state text; anything else is played as a
	/// tournament fight.
	/// </summary>
	public void SeeLastMatch()
	{
		TournamentMatch match = m_currentTournament.GetMatchIdWithFighterAndRound(CurrentChicken.ID, m_currentTournament.m_lastRound);
		if(match == null)
			return;
		
        HttpRequests.getXMLFightTournament(CurrentChicken.ID, m_currentTournament.m_id, match.m_id, (string a_result) => {
			if(a_result == "no_match_available_yet")
			{
				PopupBase.PopupConfig config = new PopupBase.PopupConfig();
				config.SetBtnVisible("btn_retour", false);
				config.SetText("Message", getTournamentInfos());
				GUIManager.OpenPopup(GUIConstants.PopupType.Generic, false, config);
			}
			else 
			{
				SelectOpponent.Instance.m_currentFightType = FightType.TOURNAMENT;
				ChickenFight.Instance.StartFight(MEData.LoadXML(a_result, false));
			}
            }, (string a_error) => {
        });
	}

	/// <summary>
	/// Second-try handler. If there is still no tournament, it goes back to the fight page with an
	/// alert instead of offering subscription again; otherwise the reply is parsed normally.
	/// </summary>
	private void handleTournamentFirstError(string a_result)
	{
		if(a_result == "no_tournament_available")
		{
			GUIManager.GotoMenu(ChickenFight.Instance.m_mainPage);
			MEMenu.AddPopup(UTextManager.GetText("txt__WARNING"), UTextManager.GetText("txt__TournamentEmpty"), MEPopupType.Alert);
		}
		else
		{
			SetCurrentTournament(a_result);
		}
	}
	
	/// <summary>
	/// Parses the tournament reply. When there is no tournament it offers subscription: a new
	/// subscription fetches the tournament again, being already in one shows an alert, and a failed
	/// subscription retries through handleTournamentFirstError. Otherwise the reply is split on
	/// \x0001: field 0 is the tournament id, 1 the participant count, 3 onward the participant ids,
	/// 19 the chicken XML and 20 the creation date, followed by an optional begin date, end date
	/// and match list.
	/// </summary>
	private void SetCurrentTournament(string a_result)
	{
		if(a_result == "no_tournament_available")
		{
			MEMenu.RemovePopup(UTextManager.GetText("txt__Loading"), true);
			MEMenu.AddPopup(UTextManager.GetText("txt__tournamentSubscription"), UTextManager.GetText("txt__askForTournamentSubscription"), MEPopupType.Confirm, (a_answer) => {
				if(a_answer)
				{
					HttpRequests.subscribeTournament(CurrentChicken.m_stats[ChickenStat.id], (a_subResult) => {
						if(a_subResult == "already_in_tournament")
						{
							GUIManager.GotoMenu(ChickenFight.Instance.m_mainPage);
							MEMenu.AddPopup(UTextManager.GetText("txt__WARNING"), UTextManager.GetText("txt__TournamentEmpty"), MEPopupType.Alert);
						}
						else
						{
							HttpRequests.getTournament(CurrentChicken.m_stats[ChickenStat.id], SetCurrentTournament, (a_error) => {
								GUIManager.GotoMenu(GUIConstants.MenuType.Main);
                        	});
							
						}
						
						}, (a_subError) => {
							
							HttpRequests.getTournament(CurrentChicken.m_stats[ChickenStat.id], handleTournamentFirstError, (a_error) => {
								GUIManager.GotoMenu(ChickenFight.Instance.m_mainPage);
							});
                 	});
				}
				else
				{
					MEMenu.GoBackPage();
				}
            });
		}
		else
		{
			// Fewer than 21 fields cannot hold the creation date at index 20, so the tournament is
			// requested again.
			string[] values = a_result.Split(new char[] {'\x0001'});

			if(values.Length < 21)
			{
				HttpRequests.getTournament(CurrentChicken.m_stats[ChickenStat.id], handleTournamentFirstError, (a_error) => {
					GUIManager.GotoMenu(ChickenFight.Instance.m_mainPage);
                });
				return;
			}
			
			// A different tournament id starts a new bracket fixed at 16 participants and drops
			// the cached chickens and XML.
			if(m_currentTournament == null || int.Parse(values[0]) != m_currentTournament.m_id)
			{
				m_currentTournament = new METournamentManager();
				m_currentTournament.LockNbParticipants(16);
				
				m_currentTournament.SetTournamentMatches(int.Parse(values[0]));
                m_currentTournament.m_dateCreation = DateTime.Parse(values[20]);
				
				m_xmlChickenTournament = null;
				m_tournamentChickens.Clear();

				CurrentChicken.CheckLastMatch(m_currentTournament.m_dateBeginning.ConvertToUnixTimestamp());
			}
			
			// Participant ids are reread only when the server reports more than are known. Sixteen
			// participants fill indices 3 to 18, just below the chicken XML at index 19.
			if(m_currentTournament.m_idParticipants.Count < int.Parse(values[1]))
			{
				m_currentTournament.m_idParticipants.Clear();
				for(int i = 3; i < int.Parse(values[1]) + 3; i++)
				{
					m_currentTournament.m_idParticipants.Add(int.Parse(values[i]));
				}
			}
			
			m_xmlChickenTournament = MEData.LoadXML(values[19], false);

            // A full bracket is marked BEGUN, and missing begin and end dates fall back to the
            // creation date.
            if (m_currentTournament.m_idParticipants.Count == m_currentTournament.m_nbParticipants)
            {
                if (values.Length > 21)
                    m_currentTournament.m_dateBeginning = DateTime.Parse(values[21]);
                else
                    m_currentTournament.m_dateBeginning = m_currentTournament.m_dateCreation;
                
                m_currentTournament.m_actualState = TournamentState.BEGUN;
                
                if (values.Length > 22)
                    m_currentTournament.m_dateEnding = DateTime.Parse(values[22]);
                else
                    m_currentTournament.m_dateEnding = m_currentTournament.m_dateCreation;

                if (values.Length > 23)
                {
                    // Matches are split on \x0003 and their fields on \x0002. Fields 1 and 2 go to
                    // LockMatch, fields 3 and 0 go to EndMatch, and field 4 is a date. Sixteen
                    // entrants give 8 + 4 + 2 + 1 matches, at indices 0-7, 8-11, 12-13 and 14.
                    // Only the first round is locked here, and each round's date comes from its
                    // first match.
                    string[] matches = values[23].Split(new char[] { '\x0003' });
                    for (int i = 0; i < 8; i++)
                    {
                        string[] match = matches[i].Split(new char[] { '\x0002' });
                        m_currentTournament.LockMatch(int.Parse(match[1]), int.Parse(match[2]));
                        m_currentTournament.EndMatch(int.Parse(match[3]), int.Parse(match[0]));
                        if (i == 0)
                            m_currentTournament.SetRoundsDate(1, DateTime.Parse(match[4]));
                    }

                    if (matches.Length > 8)
                    {
                        for (int i = 8; i < 12; i++)
                        {
                            string[] match = matches[i].Split(new char[] { '\x0002' });
                            m_currentTournament.EndMatch(int.Parse(match[3]), int.Parse(match[0]));
                            if (i == 8)
                                m_currentTournament.SetRoundsDate(2, DateTime.Parse(match[4]));
                        }
                    }
                    if (matches.Length > 12)
                    {
                        for (int i = 12; i < 14; i++)
                        {
                            string[] match = matches[i].Split(new char[] { '\x0002' });
                            m_currentTournament.EndMatch(int.Parse(match[3]), int.Parse(match[0]));
                            if (i == 12)
                                m_currentTournament.SetRoundsDate(3, DateTime.Parse(match[4]));
                        }
                    }
                    if (matches.Length > 14)
                    {
                        for (int i = 14; i < 15; i++)
                        {
                            string[] match = matches[i].Split(new char[] { '\x0002' });
                            m_currentTournament.EndMatch(int.Parse(match[3]), int.Parse(match[0]));
                            m_currentTournament.SetRoundsDate(4, DateTime.Parse(match[4]));
                        }
                    }
					
					m_currentTournament.SetLastRoundToWatch(CurrentChicken.m_dates[ChickenDates.last_match].ConvertFromUnixTimestamp(), CurrentChicken.ID);
                }
            }
			GUIManager.GotoMenu(GUIConstants.MenuType.Tournament);
			
			MEMenu.RemovePopup(UTextManager.GetText("txt__Loading"), true);
		}
	}
	
	public void ParticipateTournament()
	{
		GUIManager.GotoMenu(GUIConstants.MenuType.Chargement.ToString());
		
		HttpRequests.getTournament(CurrentChicken.m_stats[ChickenStat.id], SetCurrentTournament, (a_error) => {
			MEMenu.RemovePopup(UTextManager.GetText("txt__Loading"), true);
			GUIManager.GotoMenu(ChickenFight.Instance.m_mainPage);
            });
	}
	
	/// <summary>
	/// Every fight type except TOURNAMENT costs one fatigue point. Fatigue and moral are then sent
	/// to the server; the local profile is saved only when a_local is set.
	/// </summary>
	public void ParticipateFight(bool a_local = false)
	{
		switch(SelectOpponent.Instance.m_currentFightType)
		{
            case FightType.MULTI:
            case FightType.BLUETOOTH:
                CurrentChicken.AffectStat(ChickenStat.fatigue, -1, false);
                break;
            case FightType.MULTI_FRIENDLY:
                CurrentChicken.AffectStat(ChickenStat.fatigue, -1, false);
                break;
            case FightType.DEATH:
                CurrentChicken.AffectStat(ChickenStat.fatigue, -1, false);
                break;
            case FightType.DEATH_FRIENDS:
                CurrentChicken.AffectStat(ChickenStat.fatigue, -1, false);
                break;
            case FightType.TOURNAMENT:
                break;
            default:
                CurrentChicken.AffectStat(ChickenStat.fatigue, -1, false);
                break;
		}
		
		Dictionary<ChickenStat, int> toSet = new Dictionary<ChickenStat, int>();
		toSet.Add(ChickenStat.fatigue, CurrentChicken.m_stats[ChickenStat.fatigue]);
		toSet.Add(ChickenStat.moral, CurrentChicken.m_stats[ChickenStat.moral]);
		
		if(a_local)
			UpdateChickenProfile(false, false);
		HttpRequests.setCaracteristics(CurrentChicken.ID, toSet, (a_result) =>{
			Debug.Log(a_result);
			}, (a_error) => {
            });
	}
	
	/// <summary>
	/// Checks sign-in, growth and fatigue per fight type. MULTI, MULTI_FRIENDLY, both DEATH types
	/// and TOURNAMENT need sign-in. Death fights need category 3 and single fights category 1.
	/// Every listed type except TOURNAMENT needs at least one fatigue point. DEATH with category 2
	/// fails on growth, and unlisted types pass. Outside play mode all checks pass.
	/// </summary>
	public bool CanParticipate(FightType a_type, GUIConstants.MenuType a_redirection = GUIConstants.MenuType.None, GUIConstants.MenuType a_redirectionToRest = GUIConstants.MenuType.None, bool _showPopup = true)
	{
		bool stepCategory = true;
		bool stepStats = true;
		bool stepConnect = true;

        if (Application.isPlaying)
        {
            switch (a_type)
            {
                case FightType.MULTI:
                    stepConnect = CFMain.Instance.isAuthentified();
                    stepStats = CurrentChicken.m_stats[ChickenStat.fatigue] >= 1;
                    break;
                case FightType.MULTI_FRIENDLY:
                    stepConnect = CFMain.Instance.isAuthentified();
                    stepStats = CurrentChicken.m_stats[ChickenStat.fatigue] >= 1;
                    break;
                case FightType.DEATH:
                case FightType.DEATH_FRIENDS:
                    stepConnect = CFMain.Instance.isAuthentified();
                    stepCategory = CurrentChicken.m_stats[ChickenStat.category] >= 3;
                    stepStats = CurrentChicken.m_stats[ChickenStat.fatigue] >= 1;
                    break;
                case FightType.TOURNAMENT:
                    stepConnect = CFMain.Instance.isAuthentified();
                    break;
                case FightType.SINGLE:
                    stepCategory = CurrentChicken.m_stats[ChickenStat.category] >= 1;
                    stepStats = CurrentChicken.m_stats[ChickenStat.fatigue] >= 1;
                    break;
                case FightType.BLUETOOTH:
                    stepStats = CurrentChicken.m_stats[ChickenStat.fatigue] >= 1;
                    break;
            }
        }

		// Only the first failing check shows a popup, in the order growth, sign-in, fatigue. In
		// the fatigue prompt, yes with a rest page set shows moral seeds and opens that page;
		// otherwise a_redirection opens when it is set.
		if(_showPopup)
		{

			if(!stepCategory)
			{
                PopupManager.instance.CloseInterface(5);
				MEMenu.AddPopup(UTextManager.GetText("txt__WARNING"), UTextManager.GetText("txt__MustGrow"), MEPopupType.Alert, (a_answer) =>{});
			}
			else if(!stepConnect)
			{
				MEMenu.RemovePopup(UTextManager.GetText("txt__Loading"), true);
				CFMain.AskForConnection(null);
			}
			else if(!stepStats)
			{
                PopupManager.instance.CloseInterface(5);
				MEMenu.AddPopup(UTextManager.GetText("txt__WARNING"), UTextManager.GetText("txt__MustRestAsk"), MEPopupType.Confirm, (a_answer) =>{
				if(a_redirectionToRest != GUIConstants.MenuType.None && a_answer)
				{
					ChickenPillManager.Instance.DisplayDopingOfType(ChickenStat.moral, DopeType.SEEDS);
					GUIManager.GotoMenu(a_redirectionToRest);
				}
				else if(a_redirection != GUIConstants.MenuType.None)
				{
					GUIManager.GotoMenu(a_redirection);
				}
				});
			}
		}
		return stepCategory && stepStats && stepConnect;
	}
	
	/// <summary>
	/// A zero intelligence training price is treated as not yet computed, so SetNotes runs before
	/// the price is used. The check is money at least equal to the price, and the minigame opens
	/// only after payment.
	/// </summary>
	private void MinigameTrainingEat()
	{
		int price = CurrentChicken.m_priceTrainIntelligence;
		if(price == 0)
		{
			CurrentChicken.SetNotes();
			price = CurrentChicken.m_priceTrainIntelligence;
		}
		if(GetLowMoney() >= price)
		{
			Pay(price, 0);
			ChickenAds.trackTrainingEventWithFlurry(ChickenAds.TYPE_TRAIN_TRACKING.CEREBRAL);
			GUIManager.GotoMenu(GUIConstants.MenuType.MiniGame_2);
		}
	}
	
	/// <summary>
	/// Prices are always refreshed first here, and CanPay accepts money equal to the price.
	/// </summary>
	private void MinigameTrainingRun()
	{
		CurrentChicken.SetNotes();
		int price = CurrentChicken.m_priceTrainPhysics;
		if(price == 0)
		{
			price = CurrentChicken.m_priceTrainPhysics;
		}
		if(CanPay(price, 0))
		{
			Pay(price, 0);
			ChickenAds.trackTrainingEventWithFlurry(ChickenAds.TYPE_TRAIN_TRACKING.PHYSICAL);
			GUIManager.GotoMenu(GUIConstants.MenuType.MiniGame_1);
		}
	}
	
	// Returns the stat if the mecha is boosting the enemy
	public string GetChickenStatValue(ChickenStat a_stat, bool a_opponent = false)
	{
		// Formats the stat as text and, when a boost applies, appends the boosted value: "12" with
		// a boost of 3 becomes "12->15". The boosted part parses the stat text as an integer.
		// Outside play mode, or with no current chicken, the result is "0".
		if(Application.isPlaying && CurrentChicken != null)
		{
			Chicken chick = a_opponent?Opponent:CurrentChicken;
			int hasBooster = 0;
			if( chick != null)
			{
				return chick.GetStatValue(a_stat, true) + (IsBoostingThis(a_stat, ref hasBooster) ? "->" + (int.Parse (chick.GetStatValue (a_stat, true))+hasBooster) : "");
			}
			return string.Empty;
		} else {
			return "0";
		}
	}

	/// <summary>
	/// When signed in, it waits for a chicken request, then either pops one page for a new fight or
	/// unwinds to the main page. It then refreshes the current chicken, money and potions from the
	/// server. A failed request takes the same steps. Offline nothing happens.
	/// </summary>
	public void BattleNextPage(bool a_newFight)
	{
		if(CFMain.Instance.isAuthentified())
		{
			List<int> chickenIDs = new List<int>();
			chickenIDs.Add(CurrentChicken.m_stats[ChickenStat.id]);
			HttpRequests.getChickens(chickenIDs, (string a_result) => {
				if(a_newFight)
					MEMenu.GoBackPage();
				else
					ReturnToMainPage();
				
				ActualiseCurrentChicken();
				ActualiseMoney();
				ActualisePotions();
				}, (string a_error) => {
					if(a_newFight)
						MEMenu.GoBackPage();
					else
						ReturnToMainPage();
					
					ActualiseCurrentChicken();
					ActualiseMoney();
					ActualisePotions();
            	});
		}
	}
	
	/// <summary>
	/// Ends the battle. Stats Updates and returns xp earned, potential capacity, etc
	/// </summary>
	public void OpenEndBattlePopup(bool _manageSound = false) {
		// Shows the result of the fight stored by EndBattle. A win shows a victory popup with the
		// stored benefits. A loss shows the death popup when the chicken is in a coma and the
		// defeat popup otherwise. The music stops and result sounds play only with _manageSound.
		m_OpenPopupEndBattleCount++;
		if(_manageSound)
			MESound.MusicSource.Stop();
		if(m_lastBattleWin)
		{
			if(_manageSound)
				MESound.PlayOneShot(m_victorySound, 1);
			PopupBase.PopupConfig config = new PopupBase.PopupConfig();
			GUIManager.OpenPopup(GUIConstants.PopupType.Victory, false, config, m_lastBattleBenefits);
		}
		else
		{
			if(_manageSound)
				MESound.PlayOneShot(m_defeatSound, 1);
			//Check dead
			if(CurrentChicken.isComa())
			{
				GUIManager.OpenPopup(GUIConstants.PopupType.Death, false);
			}
			else
			{
				GUIManager.OpenPopup(GUIConstants.PopupType.Defeat, false, null, m_lastBattleBenefits);
			}
		}
	}
	
	public bool WasPopupEndAlreadyOpen()
	{
		return m_OpenPopupEndBattleCount>1;
	}
	
	public void PrepareForBattle() {
		m_OpenPopupEndBattleCount = 0;
	}
	
	public void EndBattle(bool a_win, FightBenefits benefits) {
		m_lastBattleWin = a_win;
		m_lastBattleBenefits = benefits;
		OpenEndBattlePopup(true);
	}

	// Resurrect a chicken
	public void Resurrect() {
		// On yes, charges 200 high money, revives the chicken, saves and opens the main menu. On
		// no, the death popup returns.
		MEMenu.AddPopup(UTextManager.GetText("txt__WARNING"), UTextManager.GetText("txt__RespawnDescription"), MEPopupType.Confirm, (a_answer) => {
			if(a_answer)
			{
				Pay(0, 200);
				CurrentChicken.Resurrect();
				UpdateChickenProfile(false, false);
				GUIManager.GotoMenu(GUIConstants.MenuType.Main);
			}
			else
			{
				GUIManager.OpenPopup(GUIConstants.PopupType.Death, false);
			}
		});
	}
	
	// Make a chicken reproduce
	public void Reproduce() {
		// On yes, charges 1 high money, appends the offspring and asks whether to let the parent
		// go. With [parent, egg, egg] the list becomes [parent, egg, egg, child]; abandoning then
		// removes the parent and selects the last entry, which is the child.
		MEMenu.AddPopup(UTextManager.GetText("txt__WARNING"), UTextManager.GetText("txt__ReproduceDescription"), MEPopupType.Confirm, (a_answer) => {
			
			if(a_answer)
			{
				Pay(0, 1);
				
				Chicken newChick = CurrentChicken.Reproduce();
				
				m_chickenList.Add(newChick);
				
				// this confirmation closes first, or the abandon's one (same type) would not open
				GUIManager.ClosePopup(GUIConstants.PopupType.Confirm.ToString());
				Abandon();
				GUIManager.GotoMenu(GUIConstants.MenuType.Poulailler);
			}
			else
			{
				GUIManager.OpenPopup(GUIConstants.PopupType.Death, false);
			}
		});
	}
	
	// Abandon chick if dead
	public void Abandon() {
		// Kills the selected chicken, removes it from the list and selects the last remaining
		// entry, then saves and opens the Poulailler menu. No reopens the death popup.
		MEMenu.AddPopup(UTextManager.GetText("txt__WARNING"), UTextManager.GetText("txt__GoodbyeDescription").Replace("{chicken}", CurrentChicken.m_name), MEPopupType.Confirm, (a_answer) => {
			
			if(a_answer)
			{
				CurrentChicken.Kill();
				m_chickenList.Remove(CurrentChicken);
				m_currentChickenID = m_chickenList.Count - 1;
				UpdateChickenProfile(false, false);
				GUIManager.GotoMenu(GUIConstants.MenuType.Poulailler);
				GUIManager.ClosePopup(GUIConstants.PopupType.Confirm.ToString());
			}
			else
			{
				GUIManager.OpenPopup(GUIConstants.PopupType.Death, false);
			}
		});
	}
	
	// Returns to main page
	public void ReturnToMainPage () {
		// Goes back one page at a time until the active page is the one named after the Main menu
		// type.
		while(MEMenu.pageActive.name != GUIConstants.MenuType.Main.ToString())
		{
			MEMenu.GoBackPage();
		}
	}
	
	// Gets the string version of a stat
	public string GetChickenStats(StatCategory a_morphologie = StatCategory.FIGHTING, bool a_opponent = false)
	{
		if(m_chickenList.Count > 0 && Application.isPlaying && CurrentChicken != null)
		{
			if(a_opponent)
				return m_ChickenOpponent.GetStats(a_morphologie);
			else
				return CurrentChicken.GetStats(a_morphologie);
		}
		else
		{
			return string.Empty;
		}
		
	}
	
	public Rect OutlineChickenName(Rect a_rect, bool a_opponent = false)
	{
		return a_rect;
	}

	public string GetChickenName(bool a_opponent = false) {
		if(Application.isPlaying && CurrentChicken != null)
		{
			if(a_opponent)
				return Opponent == null?string.Empty:Opponent.m_name;
			else
				return CurrentChicken.m_name;
		}
		else
		{
			return string.Empty;
		}
	}
	public string GetGoodByeSentence() {
		return UTextManager.GetText("txt__Goodbye") + " " + CurrentChicken.m_name;
	}
	
	/// <summary>
	/// Returns progress inside the current step as a fraction. xp uses the chicken's evolution time
	/// and may run the level-up check. Weight uses 600-point steps, so 1750 gives 550 / 600 = 0.92
	/// and 3000 gives 1. Other stats use 100-point steps, so 250 gives 0.5 and 300 gives 1.
	/// Creation eggs and edit mode give 0.
	/// </summary>
	public float GetChickenEvolution(ChickenStat a_stat, bool a_verifLvlUp = true) {
		if(Application.isPlaying && !CurrentChicken.IsACreationEgg())
		{
			switch(a_stat)
			{
			case ChickenStat.xp:
				float time = CurrentChicken.EvolutionTime(a_verifLvlUp);
				if(a_verifLvlUp)
				{
					CheckLvlUp();
				}
				return time;
			case ChickenStat.weight:
                return CurrentChicken.m_stats[a_stat] == 3000 ? 1f : ((CurrentChicken.m_stats[a_stat] % 600) / 600f);
			default:
                return CurrentChicken.m_stats[a_stat] == 300 ? 1f : (CurrentChicken.m_stats[a_stat] % 100) / 100f;
			}
		}
		else
		{
			return 0;
		}
	}
	
	/// <summary>
	/// For weight and other stats, returns the smaller of GetChickenEvolution (with the level-up
	/// check) and GetBoostEvolution. xp uses the evolution time without the check. Outside play
	/// mode, or with no chicken, the result is 0.
	/// </summary>
	public float GetChickenEvolutionGreenBar(ChickenStat a_stat)
	{
		if(Application.isPlaying && CurrentChicken != null)
		{
			switch(a_stat)
			{
			case ChickenStat.xp:
				float time = CurrentChicken.EvolutionTime(false);
				return time;
			case ChickenStat.weight:
                return CurrentChicken.m_stats[a_stat] == 3000 ? 1f : Mathf.Min(GetChickenEvolution(a_stat, true), GetBoostEvolution(a_stat));
			default:
                return CurrentChicken.m_stats[a_stat] == 300 ? 1f : Mathf.Min(GetChickenEvolution(a_stat, true), GetBoostEvolution(a_stat));
			}
		}
		else
		{
			return 0;
		}
	}
	/// <summary>
	/// Only PILL and SEED boosts give a value, and only for weight and plumage: the fraction of
	/// their step after the doping boost, capped at a full step. Weight 1750 (550 into its step)
	/// with a boost of 100 gives min(600, 650) / 600 = 1. A missing boost table counts as a boost
	/// of 0, and a missing stat entry as no boost. Every other case returns 0.
	/// </summary>
	public float GetBoostEvolution(ChickenStat a_stat)
	{
		float value = 0;
		if(Application.isPlaying && CurrentChicken != null)
		{
			switch(m_currentBoostType)
			{
			case BoostType.PILL:
			case BoostType.SEED:
				switch(a_stat)
				{
				case ChickenStat.weight:
					try
					{
						float boost;
						try {
							boost = ChickenPillManager.Instance.GetActualDopingBoosts()[a_stat];
						} catch(NullReferenceException){
							boost = 0;
						}
						float actual = Mathf.Min(600, boost + CurrentChicken.m_stats[a_stat] % 600);
						if(actual == 0 && boost > 0)
						{
							actual = 600;
						}
						value = actual/600.0f;
					}
					catch(System.Collections.Generic.KeyNotFoundException)
					{
						value = (CurrentChicken.m_stats[a_stat] % 600) / 600.0f;
					}
					break;
				case ChickenStat.plumage:
					try
					{
						float boost;
						try {
							boost = ChickenPillManager.Instance.GetActualDopingBoosts()[a_stat];
						} catch(NullReferenceException){
							boost = 0;
						}
						float actual = Mathf.Min(100, boost + CurrentChicken.m_stats[a_stat] % 100);
						if(actual == 0 && boost > 0)
						{
							actual = 100;
						}
						value = actual/100.0f;
					}
					catch(System.Collections.Generic.KeyNotFoundException)
					{
						value = (CurrentChicken.m_stats[a_stat] % 100) / 100.0f;
					}
					break;
				default:
					break;
				}
				break;
			}
		}
		return value;
	}

	public bool IsMemberColorable()
	{
		return ColorChicken.m_member != typeMember.NONE;
	}
	
	/// <summary>
	/// Builds a French confirmation question; only a relook mentions the coloration price in
	/// feathers.
	/// </summary>
	public string GetColorationConfirmationString()
	{
		return "Etes vous sur de vouloir appliquer ce changement" + (m_Relooking?" pour "+ColorChicken.COLORATION_PRICE+" plumes?":"?");
	}
	
	public void ApplyColorOnChicken()
	{
		GUIManager.GotoMenu(GUIConstants.MenuType.ConfirmColor.ToString());
	}
	
	/// <summary>
	/// Moves the member editor to the next or previous part and applies the result to the chicken
	/// without validation.
	/// </summary>
	public int NextOrPreviousMember(bool a_next)
	{
		int value = MembersChicken.NextOrPreviousPart(a_next, m_Relooking);
		
		SetGraphicAttributes(false);
		
		return value;
	}
	
	/// <summary>
	/// Members unlock with growth: skin at once, eyes from YOUNG, beak from TEEN, and comb and paws
	/// from ROOSTER. An unlocked member is prepared for colour and part editing; anything else
	/// shows the locked alert and returns false.
	/// </summary>
	public bool SetBulkyMemberToEdit(typeMember _member)
	{
		bool ok = false;
		switch(_member)
		{
		case typeMember.SKIN:
			ok = true;
			break;
		case typeMember.EYES:
			ok = hasGrownEnough(Category.YOUNG);
			break;
		case typeMember.BEAK:
			ok = hasGrownEnough(Category.TEEN);
			break;
		case typeMember.COMB:
		case typeMember.PAWS:
			ok = hasGrownEnough(Category.ROOSTER);
			break;
		}
		
		if(ok)
		{
			ColorChicken.SetMemberToColor(_member, CurrentChicken);
			MembersChicken.SetPartToEdit(_member);
		}
		else
		{
			MEMenu.AddPopup(UTextManager.GetText("txt__LOCKED"), UTextManager.GetText("txt__LockDescription"), MEPopupType.Alert);
		}
		return ok;
	}
	
	public Color GetMemberColor(typeMember _memberToGet)
	{
		switch(_memberToGet)
		{
		case typeMember.SKIN:
			return CurrentChicken.SkinColor;
		case typeMember.PAWS:
			return CurrentChicken.PawsColor;
		case typeMember.COMB:
			return CurrentChicken.CombColor;
		case typeMember.EYES:
			return CurrentChicken.EyesColor;
		case typeMember.BEAK:
			return CurrentChicken.BeakColor;
		default:
			return Color.white;
		}
	}
	
	public bool CanChangeMember()
	{
		return MembersChicken.MayChangePart();
	}
	
	public void ReinitGraphicAttributes()
	{
		MembersChicken.ReInitMembers();
		SetGraphicAttributes(false);
	}
	
	public string GetPart(typeMember a_type)
	{
		switch(a_type)
		{
		case typeMember.BEAK:
			return ((typeBeak)MembersChicken.m_currentBeak).ToString();
		case typeMember.PAWS:
			return ((typePaws)MembersChicken.m_currentPaws).ToString();
		case typeMember.COMB:
			return ((typeComb)MembersChicken.m_currentComb).ToString();
		default:
			return string.Empty;
		}
	}
	
	public int GetPriceForRelook()
	{
		return MembersChicken.m_totalAmount;
	}
	
	public int GetPriceForActualModif()
	{
		return MembersChicken.m_currentAmount;
	}
	
	public bool IsRelookingThis(typeMember a_type)
	{
		return MembersChicken.m_currentMember == a_type;
	}
	
	/// <summary>
	/// During a relook every member may change. Otherwise the growth rules of SetBulkyMemberToEdit
	/// apply through HasGrownTo, which is false for creation eggs, so even skin needs a chicken
	/// past the creation egg. Unlisted members return true.
	/// </summary>
	public bool CanRelook(typeMember a_type)
	{
		if(m_Relooking)
		{
			return true;
		}
		else
		{
			switch(a_type)
			{
			case typeMember.BEAK:
				return HasGrownTo(Category.TEEN);
			case typeMember.COMB:
			case typeMember.PAWS:
				return HasGrownTo(Category.ROOSTER);
			case typeMember.EYES:
				return HasGrownTo(Category.YOUNG);
			case typeMember.SKIN:
				return HasGrownTo(Category.EGG);
			}	
		}
		return true;
	}
	
	/// <summary>
	/// Only a relook costs money. Outside play mode this returns true, whereas CanPayColoration
	/// returns false there.
	/// </summary>
	public bool CanPayRelooking()
	{
        if (Application.isPlaying)
            return (GetLowMoney() >= MembersChicken.m_totalAmount) || !m_Relooking;
        else
            return true;
	}

	public void ActualiseColor (Color colorToSet)
	{
		ColorChicken.ApplyColorOnChicken(CurrentChicken, colorToSet, false);
		m_ChickenPlayer = CurrentChicken;
	}
	
	public void CancelColoration(GUIConstants.MenuType a_pageType)
	{
		ColorChicken.CancelColoration(CurrentChicken, a_pageType);
		m_Relooking = false;
	}
	
	public bool CanPayColoration()
	{
        if (Application.isPlaying)
            return (GetLowMoney() >= ColorChicken.COLORATION_PRICE) || !m_Relooking;
        else
            return false;
	}
	
	public bool IsRelooking()
	{
		return m_Relooking;
	}
	
	/// <summary>
	/// Starts a paid relook. It backs up the chicken's beak, comb and paws in MembersChicken,
	/// resets the member editor and opens the evolution page.
	/// </summary>
	public void Relook()
	{
		m_Relooking = true;
		MembersChicken.BackUp(CurrentChicken.m_typeBeak, CurrentChicken.m_typeComb, CurrentChicken.m_typePaws);
		MembersChicken.ReInitMembers();
		GUIManager.GotoMenu(GUIConstants.MenuType.Evolution);
	}
	
	/// <summary>
	/// Runs a pending evolution for the selected chicken. The tutorial plays when it is the only
	/// chicken at that category or above (at EGG, creation eggs do not count). The newly grown
	/// member is opened for editing, and a rooster gets the ONDES comb in red. The result is
	/// shared, then the evolution page opens, or the result popup shows when interface 7 is
	/// current.
	/// </summary>
	public void Evolve()
	{
		CurrentChicken.m_pendingEvolution = false;
		switch(CurrentChicken.CATEGORY)
		{
		case Category.EGG:
			if(m_chickenList.FindAll(delegate(Chicken chick) {
				return chick.CATEGORY >= Category.EGG && !chick.IsACreationEgg();
			}).Count == 1)
			{
				ChickenTutorials.Instance.LaunchTutoSlides(TutoType.EVOLVE);
			}
			SetBulkyMemberToEdit(typeMember.SKIN);
			break;
		case Category.YOUNG:
			if(m_chickenList.FindAll(delegate(Chicken chick) {
				return chick.CATEGORY >= Category.YOUNG;
			}).Count == 1)
			{
				ChickenTutorials.Instance.LaunchTutoSlides(TutoType.EVOLVE);
			}
			SetBulkyMemberToEdit(typeMember.EYES);
			break;
		case Category.TEEN:
			if(m_chickenList.FindAll(delegate(Chicken chick) {
				return chick.CATEGORY >= Category.TEEN;
			}).Count == 1)
			{
				ChickenTutorials.Instance.LaunchTutoSlides(TutoType.EVOLVE);
			}
			SetBulkyMemberToEdit(typeMember.BEAK);
			break;
		case Category.ROOSTER:
			if(m_chickenList.FindAll(delegate(Chicken chick) {
				return chick.CATEGORY >= Category.ROOSTER;
			}).Count == 1)
			{
				ChickenTutorials.Instance.LaunchTutoSlides(TutoType.EVOLVE);
			}
			CurrentChicken.m_typeComb = (int)typeComb.ONDES;
            CurrentChicken.CombColor = Color.red;
			SetBulkyMemberToEdit(typeMember.PAWS);
			break;
		}
		// From TEEN on, the evolution page is opened with true and the result popup may show.
		bool toezz = false;
		if(CurrentChicken.CATEGORY != Category.EGG && CurrentChicken.CATEGORY != Category.YOUNG)
		{
			toezz = true;
		}
		BulkyFacebook.Instance.ShareThis("become", UTextManager.GetText("txt__Evoluer"), UTextManager.GetText("txt__FacebookEvolveText"), false);
		if(MenuManager.instance.currentInterfaceID != 7)
		{
			GUIManager.GotoMenu(GUIConstants.MenuType.Evolution, toezz);
		}
		else if(toezz)
			GUIManager.OpenPopup(GUIConstants.PopupType.EvolutionResult, true);
	}

    /// <summary>
    /// Category 0 needs a skin colour and category 1 an eye colour, where "-1" means none has been
    /// chosen; later categories pass.
    /// </summary>
    public bool CanvalidateGraphics()
    {
        if (Application.isPlaying)
        {
            switch (CurrentChicken.m_stats[ChickenStat.category])
            {
                case 0:
                    return CurrentChicken.SkinHex != "-1";
				case 1:
                    return CurrentChicken.EyesHex != "-1";
                default:
                    return true;
            }
        }

        return false;
    }

	/// <summary>
	/// Commits the edited parts. A relook is charged, and a level-1 chicken gets its creation time
	/// set to now. Beak, comb and paws are then copied, the category is evolved, the picker closes,
	/// the chicken is saved and relooking ends.
	/// </summary>
	public void SaveBulkyAttribute()
	{
		if(m_Relooking)
		{
			AddLowMoney(-MembersChicken.m_totalAmount);
		}
		else if(CurrentChicken.LEVEL == 1)
		{
			CurrentChicken.m_dates[ChickenDates.creation_timestamp] = System.DateTime.UtcNow.ConvertToUnixTimestamp();
			CurrentChicken.startTime = System.DateTime.UtcNow;
		}
		CurrentChicken.m_typeBeak = MembersChicken.m_currentBeak;
		CurrentChicken.m_typeComb = MembersChicken.m_currentComb;
		CurrentChicken.m_typePaws = MembersChicken.m_currentPaws;
		CurrentChicken.EvolveCategory(CurrentChicken.CATEGORY, true);
		
		ColorChicken.QuitColorPicker(GUIConstants.MenuType.Main);
		UpdateChickenProfile(true, false);
		m_Relooking = false;
	}
	
	/// <summary>
	/// Copies the editor's choices onto the chicken: all parts during a relook, or by category
	/// otherwise. Category 0 takes the name from the creation form and resets xp, 2 takes the beak,
	/// and 3 takes comb and paws. With a_valid it then asks for confirmation. A missing name or an
	/// unaffordable relook shows an alert, a free relook cancels, and a confirmed change saves
	/// through loadGraphicsData.
	/// </summary>
	public void SetGraphicAttributes(bool a_valid = true)
	{
		if(m_Relooking)
		{
			CurrentChicken.m_typeBeak = MembersChicken.m_currentBeak;
			CurrentChicken.m_typeComb = MembersChicken.m_currentComb;
			CurrentChicken.m_typePaws = MembersChicken.m_currentPaws;
		}
		else
		{
			switch(CurrentChicken.m_stats[ChickenStat.category])
			{
			case 0:
				CurrentChicken.m_name = MEMenu.formData["crea_name"];
				CurrentChicken.m_stats[ChickenStat.xp] = 0;
				break;
			case 2:
				CurrentChicken.m_typeBeak = MembersChicken.m_currentBeak;
				break;
			case 3:
				CurrentChicken.m_typeComb = MembersChicken.m_currentComb;
				CurrentChicken.m_typePaws = MembersChicken.m_currentPaws;
				break;
			}
		}
		m_ChickenPlayer = CurrentChicken;
		if(a_valid)
		{
			if(CurrentChicken.m_name == string.Empty)
			{
                MEMenu.AddPopup(UTextManager.GetText("txt__WARNING"), UTextManager.GetText("txt__ChooseName"), MEPopupType.Alert);
			}
			else if(MembersChicken.m_totalAmount > 0 || !m_Relooking)
			{
				if(m_Relooking && !CanPay(MembersChicken.m_totalAmount, 0))
				{
                    MEMenu.AddPopup(UTextManager.GetText("txt__WARNING"), UTextManager.GetText("txt__CantPay"), MEPopupType.Alert);
				}
				else
				{
                    MEMenu.AddPopup(new Rect(0, 0, Screen.width / 3, Screen.height / 5), string.Empty,
                                    UTextManager.GetText("txt__ChangePopupMSG"), MEPopupType.Confirm,
                                    (bool a_confirm) =>
                    {
                        if(a_confirm)
						{
							StartCoroutine(loadGraphicsData());
							
						}
						else
						{
							CancelColoration((GUIConstants.MenuType)(m_Relooking ? (int)GUIConstants.MenuType.Evolution : MenuManager.instance.currentInterfaceID));
						}
                    }, null, null, null, 0, GUILayout.ExpandWidth(true));
				}
			}
			else
			{
				CancelColoration((GUIConstants.MenuType)(m_Relooking ? (int)GUIConstants.MenuType.Evolution : MenuManager.instance.currentInterfaceID));
			}
		}
	}
	
	/// <summary>
	/// Opens the loading page and waits until the end of the frame so the page shows before the
	/// save runs. It then charges or dates the chicken as SaveBulkyAttribute does, saves, ends
	/// relooking and opens the main menu. Unlike SaveBulkyAttribute, it does not copy parts or
	/// evolve the category.
	/// </summary>
	public IEnumerator loadGraphicsData()
	{
		GUIManager.GotoMenu(GUIConstants.MenuType.Chargement.ToString());
		
		yield return new WaitForEndOfFrame();
		
		if(m_Relooking)
		{
			AddLowMoney(-MembersChicken.m_totalAmount);
		}
		else if(CurrentChicken.LEVEL == 1)
		{
			CurrentChicken.m_dates[ChickenDates.creation_timestamp] = System.DateTime.UtcNow.ConvertToUnixTimestamp();
			CurrentChicken.startTime = System.DateTime.UtcNow;
		}
		
		ColorChicken.QuitColorPicker(GUIConstants.MenuType.Main);
		UpdateChickenProfile(true, false);
		m_Relooking = false;
		
		GUIManager.GotoMenu(GUIConstants.MenuType.Main);
	}
	
	/// <summary>
	/// Applies the bonus the player picked: 1 gives HP +10, 2 to 5 give +3 strength, stamina, speed
	/// or agility, and 0 learns the pending ability. For the selected chicken, the choice is also
	/// tracked, the abilities tutorial opens for the first ability learnt by any chicken, and the
	/// level-up is confirmed, saved and the lists reloaded. Another chicken gets the stat and the
	/// confirmation without a save.
	/// </summary>
	public void ValidLevelBonus(bool a_first, Chicken a_chicken)
	{
		a_chicken.m_LevelUpReady = false;
		int valid = -1;
		int abilityUnlocked = -1;
		if(a_first)
		{
			valid = a_chicken.m_FirstBonus;
		}
		else
		{
			valid = a_chicken.m_SecondBonus;
		}
		if(a_chicken == CurrentChicken)
		{
			switch (valid)
			{
			case 1:
				CurrentChicken.AffectStat(ChickenStat.HP, 10, true);
                ChickenAds.trackGeStatEventWithFlurry(ChickenStat.HP, CurrentChicken.LEVEL);
				break;
			case 2:
				CurrentChicken.AffectStat(ChickenStat.strength, 3, true);
                ChickenAds.trackGeStatEventWithFlurry(ChickenStat.strength, CurrentChicken.LEVEL);
				break;
			case 3:
				CurrentChicken.AffectStat(ChickenStat.stamina, 3, true);
                ChickenAds.trackGeStatEventWithFlurry(ChickenStat.stamina, CurrentChicken.LEVEL);
				break;
			case 4:
				CurrentChicken.AffectStat(ChickenStat.speed, 3, true);
                ChickenAds.trackGeStatEventWithFlurry(ChickenStat.speed, CurrentChicken.LEVEL);
				break;
			case 5:
				CurrentChicken.AffectStat(ChickenStat.agility, 3, true);
                ChickenAds.trackGeStatEventWithFlurry(ChickenStat.agility, CurrentChicken.LEVEL);
				break;
			case 0:
				CurrentChicken.m_Abilities.Add(CurrentChicken.m_abilityUnlock, ChickenAbilityManager.LoadAbility(CurrentChicken.m_abilityUnlock));
				BulkyFacebook.Instance.ShareThis("learn",ChickenAbilityManager.GetAbilityName(CurrentChicken.m_abilityUnlock), ChickenAbilityManager.GetAbilityDescription(CurrentChicken.m_abilityUnlock), false);
				if(CurrentChicken.m_Abilities.Count == 1)
				{
					if(m_chickenList.FindAll(delegate(Chicken chick) {
						return chick.m_Abilities.Count == 1;
					}).Count == 1)
					{
						abilityUnlocked = CurrentChicken.m_abilityUnlock;
					}
				}
				break;
			default:
				break;
			}
			CurrentChicken.m_FirstBonus = CurrentChicken.m_SecondBonus = CurrentChicken.m_abilityUnlock = -1;
			CurrentChicken.ValidLvlUp();
			if(abilityUnlocked >= 0)
			{
				GUIManager.GotoMenu(GUIConstants.MenuType.Capacites, abilityUnlocked);
                ChickenAds.trackGetLevelEventWithFlurry(CurrentChicken.LEVEL);
                ChickenAds.trackGetAbilityEventWithFlurry(abilityUnlocked, CurrentChicken.LEVEL);
				UpdateChickenProfile(true, false);
				ChickenTutorials.Instance.LaunchTutoSlides(TutoType.ABILITIES);
			}
			else {
                ChickenAds.trackGetLevelEventWithFlurry(CurrentChicken.LEVEL);
				UpdateChickenProfile(true, false);
			}
			CurrentChicken.SetAccessories(true);
            ReloadPossibilities();
		}
		else
		{
			switch (valid)
			{
			case 1:
				a_chicken.AffectStat(ChickenStat.HP, 10, true);
				break;
			case 2:
				a_chicken.AffectStat(ChickenStat.strength, 3, true);
				break;
			case 3:
				a_chicken.AffectStat(ChickenStat.stamina, 3, true);
				break;
			case 4:
				a_chicken.AffectStat(ChickenStat.speed, 3, true);
				break;
			case 5:
				a_chicken.AffectStat(ChickenStat.agility, 3, true);
				break;
			case 0:
				a_chicken.m_Abilities.Add(a_chicken.m_abilityUnlock, ChickenAbilityManager.LoadAbility(a_chicken.m_abilityUnlock));
				a_chicken.SetAccessories(true);
				break;
			default:
				break;
			}
			a_chicken.ValidLvlUp();
			a_chicken.m_FirstBonus = a_chicken.m_SecondBonus = a_chicken.m_abilityUnlock = -1;
		}
		MenuManager.instance.Refresh();
	}
	
	/// <summary>
	/// True when the second bonus is not a stat bonus: 0 for an ability, and also -1 once the
	/// bonuses are cleared.
	/// </summary>
	public bool HasAbilityBonus(Chicken a_chicken)
	{
		return a_chicken.m_SecondBonus < 1;
	}

	public string GetAbilityBonusName()
	{
		string AbilityName = string.Empty;
		
		if(HasAbilityBonus(CurrentChicken))
		{
			AbilityName = ChickenAbilityManager.GetAbilityName(CurrentChicken.m_abilityUnlock);
		}
		
		return AbilityName;
	}
	
	public string GetAbilityBonusDescription()
	{
		string AbilityDescription = string.Empty;

		if(HasAbilityBonus(CurrentChicken))
		{
			AbilityDescription = ChickenAbilityManager.GetAbilityDescription(CurrentChicken.m_abilityUnlock);
		}
		
		return AbilityDescription;
	}

	public string DisplayBonus(bool a_first) {
		int operation = -1;
		if(a_first)
		{
			operation = CurrentChicken.m_FirstBonus;
		}
		else
		{
			if(CurrentChicken.m_SecondBonus < 1)
			    return UTextManager.GetText("txt__UnlockAbility") + " " + ChickenAbilityManager.GetAbilityName(CurrentChicken.m_abilityUnlock);
			else
				operation = CurrentChicken.m_SecondBonus;
		}
		switch(operation)
		{
		case 1:
			return "HP+10";
		case 2:
			return UTextManager.GetText("txt__strength") + " +3";
		case 3:
			return UTextManager.GetText("txt__stamina") + "+3";
		case 4:
			return UTextManager.GetText("txt__speed") + "+3";
		case 5:
			return UTextManager.GetText("txt__agility") + "+3";
		default :
			return "ERROR LEVEL UP";
		}		
	}
	
	/// <summary>
	/// Rolls two level-up choices once per pending level-up, with m_LevelUpReady guarding against a
	/// second roll. The first choice is a stat bonus. The second is an ability unlock (0) when one
	/// is available and the roll succeeds, and another stat bonus otherwise.
	/// </summary>
	public void LevelUpBonus(Chicken a_chicken = null) {
		if(a_chicken == null)
		{
			a_chicken = CurrentChicken;
		}
		
		if(a_chicken.m_LevelUpReady) return;
		a_chicken.m_LevelUpReady = true;
		
		// Random.Range with integers excludes the maximum. Below category 3, bonuses are 1 to 3
		// (HP, strength, stamina); from category 3 on, they are 1 to 5.
		int bonusNb = a_chicken.m_stats[ChickenStat.category] < 3 ? 4 : 6;
		int abilityAvailable = ChickenAbilityManager.GetBonusAbilityToUnlock(a_chicken == null ? CurrentChicken : a_chicken);
		bool unlockAbility = false;
		
		
		if(abilityAvailable >= 0)
		{
			// The unlock chance grows with intelligence, from 0.15 towards 0.85. Intelligence 50
			// gives toMaj = 1 - 1 / 2 = 0.5 and a chance of 0.15 + 0.35 = 0.5; intelligence 0
			// gives 0.15.
			float toMaj = 1.0f - (1.0f / (1.0f + a_chicken.m_stats[ChickenStat.intelligence] / 50.0f));
			float probaUnlock = 0.15f + 0.7f * toMaj;
			unlockAbility = UnityEngine.Random.Range(0.0f, 1.0f) < probaUnlock;
		}
		
		a_chicken.m_FirstBonus = UnityEngine.Random.Range(1, bonusNb);
		a_chicken.m_SecondBonus = unlockAbility ? 0 : UnityEngine.Random.Range(1, bonusNb);
		
		// Equal choices are separated: the second moves up by one, or down by one when the first
		// is the highest. With bonusNb 4, choices of 3 and 3 become 3 and 2.
		if(a_chicken.m_FirstBonus == a_chicken.m_SecondBonus)
		{
			a_chicken.m_SecondBonus += a_chicken.m_FirstBonus == bonusNb-1 ? -1 : 1;
		}
		
		if(a_chicken.m_SecondBonus == 0)
		{
			a_chicken.m_abilityUnlock = abilityAvailable;
		}
		else
		{
			a_chicken.m_abilityUnlock = -1;
		}
		
		// The level-up tutorial plays when this is the only chicken at level 2 or above, and the
		// level-up menu opens for the selected chicken.
		if(a_chicken == CurrentChicken)
		{
			if(CurrentChicken.LEVEL == 2)
				if(m_chickenList.FindAll(delegate(Chicken chick) {
					return chick.LEVEL >= 2;
				}).Count == 1)
				{
					ChickenTutorials.Instance.LaunchTutoSlides(TutoType.LEVEL_UP);
				}
			GUIManager.GotoMenu("lvlUP");
		}
	}
	
	public Rect OnGUIShowEquippedAccessories(Rect a_rect)
	{
		return new Rect();
	}
	
	// see if accessory is usable
	public bool CanEquipAccessory(int a_id)
	{
		// A copy can be equipped when one is free or the accessory is legendary, and the selected
		// chicken does not already have it. Unknown ids and types are refused.
		switch(ChickenAccessoryManager.FindBackTypeAccessory(a_id))
		{
		case typeAccessory.WEAPON:
			if(m_myWeapons.ContainsKey(a_id))
			{
				if(m_myWeapons[a_id].m_nbFree > 0 || m_myWeapons[a_id].m_legendary)
				{
					return !CurrentChicken.HasAccessory(a_id);
				}
				return false;
			}
			else
				return false;
		case typeAccessory.HELMET:
			if(m_myHelmets.ContainsKey(a_id))
			{
				if(m_myHelmets[a_id].m_nbFree > 0 || m_myHelmets[a_id].m_legendary)
				{
					return !CurrentChicken.HasAccessory(a_id);
				}
				return false;
			}
			else
				return false;
		case typeAccessory.ARMOR:
			if(m_myArmors.ContainsKey(a_id))
			{
				if(m_myArmors[a_id].m_nbFree > 0 || m_myArmors[a_id].m_legendary)
				{
					return !CurrentChicken.HasAccessory(a_id);
				}
				return false;
			}
			else
				return false;
		default:
			return false;
		}
	}
	
	/// <summary>
	/// Determines whether the specified id can be given.
	/// </summary>
	/// <returns><c>true</c> if this instance can give he specified id; otherwise, <c>false</c>.</returns>
	/// <param name="_id">_id.</param>
	public bool CanGiveAccessory(int _id)
	{
		// Giving needs a free copy; legendary status alone is not enough.
		switch(ChickenAccessoryManager.FindBackTypeAccessory(_id))
		{
		case typeAccessory.WEAPON:
			if(m_myWeapons.ContainsKey(_id) && m_myWeapons[_id].m_nbFree > 0)
			{
				return true;
			}
			return false;
		case typeAccessory.HELMET:
			if(m_myHelmets.ContainsKey(_id) && m_myHelmets[_id].m_nbFree > 0)
			{
				return true;
			}
			return false;
		case typeAccessory.ARMOR:
			if(m_myArmors.ContainsKey(_id) && m_myArmors[_id].m_nbFree > 0)
			{
				return true;
			}
			return false;
		default:
			return false;
		}
	}
	
	// see if chicken has accessory equipped
	public bool HasAccessory(int a_weaponId)
	{
		if( Application.isPlaying && Application.isPlaying && CurrentChicken != null)
		{
			return CurrentChicken.HasAccessory(a_weaponId);
		}
		return false;
	}
	
	// Returns the string of the weapon in case of opponent or player
	public string GetActualWeapon(bool a_opponent = false, bool a_possibleNull = false)
	{
		// The player's weapon is read from m_ChickenPlayer and the opponent's from
		// m_ChickenOpponent. Either way, an empty string comes back when the list has no chicken.
		string weapon = string.Empty;
		if(m_chickenList.Count > 0 && Application.isPlaying && CurrentChicken != null)
		{
			if(a_opponent)
			{
				if(m_ChickenOpponent != null)
				{
					weapon = m_ChickenOpponent.GetWeaponName();
				}
			}
			else
			{
				weapon = m_ChickenPlayer.GetWeaponName();
			}
		}
		return weapon;
	}
	public string getActualBonuses()
	{
		if(m_chickenList.Count > 0 && Application.isPlaying && CurrentChicken != null)
		{
			return CurrentChicken.GetActualBonuses();
		}
		
		return string.Empty;
	}
	
	// returns boolean witch tell if the CurrentChicken.m_Abilities has the ability in parameter
	public bool HasCapacity(int a_id)
	{
		if(m_chickenList.Count > 0 && Application.isPlaying && CurrentChicken != null)
		{
			return CurrentChicken.HasAbility(a_id);
		}
		return false;
	}
	
	// Display all the possible stuff on screen beginning with the proper chicken
	public Rect OnGuiShowAvailableWeapons(Rect a_rect, bool a_opponent = false)
	{
		if(Application.isPlaying && m_ChickenPlayer!= null)
		{
			if(!a_opponent)
			{
				return m_ChickenPlayer.OnGuiShowAvailableWeapons(a_rect);
			}
			else
			{
				return m_ChickenOpponent.OnGuiShowAvailableWeapons(a_rect);
			}
		}
		else
		{
			return new Rect();
		}
	}
	
	/// <summary>
	/// Keeps the same left edge and negates the width: x 20 with width 100 becomes x 20 with width
	/// -100.
	/// </summary>
	public Rect Invert(Rect a_rect)
	{
		a_rect.Set(a_rect.xMin, a_rect.yMin, - a_rect.width, a_rect.height);
		return a_rect;
	}
	
	// CHANGE CALL -> ChickenManager ADD CHICK STAT 
	public void AffectChickenStat(ChickenStat a_stat, int a_value) {
		if(Application.isPlaying && CurrentChicken != null)
		{
			CurrentChicken.AffectStat(a_stat, a_value, true);
		}
	}

	/// <summary>
	/// Only the three potion bonuses are handled; their value is added to the matching potion
	/// count.
	/// </summary>
	public void ApplyDopingBonus(int a_type, int a_value)
	{
		switch((BonusType)a_type)
		{
		case BonusType.POTION_HULK:
			modifyPotionCount(a_value, 0, 0);
			break;
		case BonusType.POTION_FIRE:
			modifyPotionCount(0, a_value, 0);
			break;
		case BonusType.POTION_RESURECT:
			modifyPotionCount(0, 0, a_value);
			break;
		}
	}
	
	// equip accessory from list
	public void EquipChicken(bool a_chicken1, bool a_chicken2)
	{
		if(a_chicken1)
		{
			m_instance.CurrentChicken.EquipAccessories();
		}
		if(a_chicken2)
		{
			m_instance.m_ChickenOpponent.EquipAccessories();
		}
	}
	
	/// <summary>
	/// Only the first flag is acted on; the opponent stays equipped.
	/// </summary>
	public void DesequipChicken(bool a_chicken1, bool a_chicken2)
	{
		if(a_chicken1)
		{
			m_instance.CurrentChicken.DesequipAccessories(true,false);
		}
	}
	
	/// <summary>
	/// Shows the shop's accessory as free/total copies, for instance 1/3. Legendary accessories
	/// show "Infinite", and 0/0 shows when none is owned.
	/// </summary>
	public string getChickenAllocatedAccessory()
	{
		switch(ChickenAccessoryManager.m_accessoryTypeDisplay)
		{
		case typeAccessory.WEAPON:
			if(m_myWeapons.ContainsKey(ChickenAccessoryManager.m_loadedWeapons[ChickenAccessoryManager.m_actualWeapon]))
			{
				if(m_myWeapons[ChickenAccessoryManager.m_loadedWeapons[ChickenAccessoryManager.m_actualWeapon]].m_legendary)
				{
					return "Infinite";
				}
				else
				{
					return (m_myWeapons[ChickenAccessoryManager.m_loadedWeapons[ChickenAccessoryManager.m_actualWeapon]].m_nbFree +
							"/" +
							m_myWeapons[ChickenAccessoryManager.m_loadedWeapons[ChickenAccessoryManager.m_actualWeapon]].m_nbTotal);
				}
			}
			else
			{
				return "0/0";
			}
		case typeAccessory.ARMOR:
			if(m_myArmors.ContainsKey(ChickenAccessoryManager.m_loadedArmors[ChickenAccessoryManager.m_actualArmor]))
			{
				if(m_myArmors[ChickenAccessoryManager.m_loadedArmors[ChickenAccessoryManager.m_actualArmor]].m_legendary)
				{
					return "Infinite";
				}
				else
				{
					return (m_myArmors[ChickenAccessoryManager.m_loadedArmors[ChickenAccessoryManager.m_actualArmor]].m_nbFree +
							"/" +
							m_myArmors[ChickenAccessoryManager.m_loadedArmors[ChickenAccessoryManager.m_actualArmor]].m_nbTotal);
				}
			}
			else
			{
				return "0/0";
			}
		case typeAccessory.HELMET:
			if(m_myHelmets.ContainsKey(ChickenAccessoryManager.m_loadedHelmets[ChickenAccessoryManager.m_actualHelmet]))
			{
				if(m_myHelmets[ChickenAccessoryManager.m_loadedHelmets[ChickenAccessoryManager.m_actualHelmet]].m_legendary)
				{
					return "Infinite";
				}
				else
				{
					return (m_myHelmets[ChickenAccessoryManager.m_loadedHelmets[ChickenAccessoryManager.m_actualHelmet]].m_nbFree +
							"/" +
							m_myHelmets[ChickenAccessoryManager.m_loadedHelmets[ChickenAccessoryManager.m_actualHelmet]].m_nbTotal);
				}
			}
			else
			{
				return "0/0";
			}
		default:
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Takes one free copy. The indexer throws KeyNotFoundException for an id that is not owned,
	/// and the count is not checked against 0.
	/// </summary>
	public void UseAccessory(int a_id)
	{
		switch(ChickenAccessoryManager.FindBackTypeAccessory(a_id))
		{
		case typeAccessory.WEAPON:
			AllocatedAccessory temp = m_myWeapons[a_id];
			temp.m_nbFree--;
			m_myWeapons[a_id] = temp;
			break;
		case typeAccessory.ARMOR:
			temp = m_myArmors[a_id];
			temp.m_nbFree--;
			m_myArmors[a_id] = temp;
			break;
		case typeAccessory.HELMET:
			temp = m_myHelmets[a_id];
			temp.m_nbFree--;
			m_myHelmets[a_id] = temp;
			break;
		}
	}
	
	/// <summary>
	/// Returns a copy to the free pool; ids that are not owned are ignored.
	/// </summary>
	public void FreeAccessory(int a_id)
	{
		switch(ChickenAccessoryManager.FindBackTypeAccessory(a_id))
		{
		case typeAccessory.WEAPON:
			if(m_myWeapons.ContainsKey(a_id))
			{
				m_myWeapons[a_id].m_nbFree++;
			}
			break;
		case typeAccessory.ARMOR:
			if(m_myArmors.ContainsKey(a_id))
			{
				m_myArmors[a_id].m_nbFree++;
			}
			break;
		case typeAccessory.HELMET:
			if(m_myHelmets.ContainsKey(a_id))
			{
				m_myHelmets[a_id].m_nbFree++;
			}
			break;
		}
	}
	
	// Add an accesory
	public void addAccessory(ChickenAccessory a_accessory, typeAccessory a_type, bool a_updateMoneyToo = false)
	{
		switch(a_type)
		{
		case typeAccessory.HELMET:
			if(m_myHelmets.ContainsKey(a_accessory.m_id))
			{
				Instance.m_myHelmets[a_accessory.m_id].m_nbFree++;
				Instance.m_myHelmets[a_accessory.m_id].m_nbTotal++;
			}
			else
			{
				Instance.m_myHelmets.Add(a_accessory.m_id, new AllocatedAccessory(false, a_accessory.m_legendary));
			}
			break;
		case typeAccessory.ARMOR:
			if(m_myArmors.ContainsKey(a_accessory.m_id))
			{
				Instance.m_myArmors[a_accessory.m_id].m_nbFree++;
				Instance.m_myArmors[a_accessory.m_id].m_nbTotal++;
			}
			else
			{
				Instance.m_myArmors.Add(a_accessory.m_id, new AllocatedAccessory(false, a_accessory.m_legendary));
			}
			break;
		case typeAccessory.WEAPON:
			if(m_myWeapons.ContainsKey(a_accessory.m_id))
			{
				Instance.m_myWeapons[a_accessory.m_id].m_nbFree++;
				Instance.m_myWeapons[a_accessory.m_id].m_nbTotal++;
			}
			else
			{
				Instance.m_myWeapons.Add(a_accessory.m_id, new AllocatedAccessory(false, a_accessory.m_legendary));
			}
			break;
		}
		UpdateAccessoriesOnServer(a_updateMoneyToo);
	}

    // remove an accessory
    public void RemoveOneAccessory(int _accessoryId)
    {
        // Removes one free copy and one owned copy of a known id, then saves the chicken data and
        // pushes accessories with money.
        typeAccessory type = ChickenAccessoryManager.FindBackTypeAccessory(_accessoryId);
        Dictionary<int, AllocatedAccessory> dico = null;
        switch (type)
        {
            case typeAccessory.HELMET:
                dico = m_myHelmets;
                break;
            case typeAccessory.WEAPON:
                dico = m_myWeapons;
                break;
            case typeAccessory.ARMOR:
                dico = m_myArmors;
                break;
        }

        if (dico != null && dico.ContainsKey(_accessoryId))
        {
            dico[_accessoryId].m_nbFree--;
            dico[_accessoryId].m_nbTotal--;
        }
        UpdateChickenProfile(true, false);
        UpdateAccessoriesOnServer(true);
    }

    // if you feed a chick he needs an accessory before ?
	public void EquipShopAccessory(int a_id, Chicken _chickenToEquip)
	{
		// Takes a copy for the chicken. AddAccessoryToList returns the id it replaced, or -1, and
		// that id is handed on to be freed.
		_chickenToEquip.processEquipmentFeedback();
		UseAccessory(a_id);
        DesequipGivenAccessoryFromGivenChicken(_chickenToEquip.AddAccessoryToList(a_id, false), _chickenToEquip);
	}
	
    /// <summary>
    /// A replaced id goes back to the free pool and off the chicken's list. With nothing replaced,
    /// the profile is simply saved.
    /// </summary>
    public void DesequipGivenAccessoryFromGivenChicken(int _id, Chicken _chickenToDesequip)
    {
        if (_id != -1)
		{
			_chickenToDesequip.processEquipmentFeedback();
            FreeAccessory(_id);
            _chickenToDesequip.RemoveAccesoryFromList(_id, true);
        }
        else
        {
            UpdateChickenProfile(false, false);
        }
    }

	// Init Chicken's list
	public void InitChickenList () {
        // Pads with Chicken.EGG entries up to one more than the slot count and never removes any.
        // With 3 slots the list holds at least 4 entries: indices 0 to 2 are open and index 3 is
        // locked, per IsSlotLocked.
        int compare = nbSlotsTotal + 1;
        while (m_chickenList.Count < compare)
        {
            m_chickenList.Add(Chicken.EGG);
        }
    }
    // Other chick of the list
	public void NextorPreviousChicken(bool a_next = true) {
        // Steps the selection and wraps at both ends. With 4 entries, next from 3 gives 0 and
        // previous from 0 gives 3.
        m_currentChickenID += a_next ? 1 : -1;
        if (m_currentChickenID < 0 || m_currentChickenID >= m_chickenList.Count)
        {
            if (a_next)
            {
                m_currentChickenID = 0;
            }
            else
            {
                m_currentChickenID = m_chickenList.Count - 1;
            }
        }
        m_ChickenPlayer = CurrentChicken;
	}
	
	// pending lvl up
	public bool PendingLvlUp() {
		if(Application.isPlaying)
			return CurrentChicken.m_pendingLvlUp || CurrentChicken.m_pendingEvolution;
		else
			return false;
	}
	
	// Checks the level up of the chicken
	public bool CheckLvlUp() {
		// Handles at most one pending event per call, in the order coma (death menu), level-up,
		// evolution, and returns whether one was handled. Creation eggs skip all three.
		if(!CurrentChicken.IsACreationEgg() && CurrentChicken.isComa())
		{
			GUIManager.GotoMenu(GUIConstants.MenuType.Death);
			return true;
		}
		else if(!CurrentChicken.IsACreationEgg() && CurrentChicken.m_pendingLvlUp)
		{
			LevelUpBonus();
			return true;
		}
		else if(!CurrentChicken.IsACreationEgg() && CurrentChicken.m_pendingEvolution)
		{
			Evolve();
			return true;
		}
		return false;
	}
	
	// reclaimPossibilities
	public void ReloadPossibilities(GUIConstants.MenuType a_pageType = GUIConstants.MenuType.None) {
		// The pill and accessory lists reload, and the requested page opens, only when no death,
		// level-up or evolution screen took over. m_ChickenPlayer follows the selection in both
		// cases.
		if(!CheckLvlUp())
		{
			ChickenPillManager.Reload();
			ChickenAccessoryManager.Reload(CurrentChicken);
			if(a_pageType != GUIConstants.MenuType.None)
			{
				GUIManager.GotoMenu(a_pageType);
			}
		}
		m_ChickenPlayer = CurrentChicken;
	}
	
	/// <summary>
	/// When signed in, the server creates the chicken; unless no slot is free, the save is reloaded
	/// with the creation flag, so the last chicken becomes the new one and the evolution page
	/// opens. Offline, a default chicken replaces the selected slot and the evolution page opens
	/// directly.
	/// </summary>
	public void CreateChicken()
	{
		GUIManager.GotoMenu(GUIConstants.MenuType.Chargement);

        if (CFMain.Instance.isAuthentified())
        {
            HttpRequests.createChicken("_new", 0, (string a_result) =>
            {
                PopupManager.instance.CloseInterface((int)GUIConstants.PopupType.Chargement);
                if (a_result != "not_slot_available")
                {
					EraseFromDistantSave(true, GUIConstants.MenuType.Evolution);
                }
            }, (string a_error) =>
            {
                PopupManager.instance.CloseInterface((int)GUIConstants.PopupType.Chargement);
            }, -1);
        }
        else
        {
            CurrentChicken = new Chicken(false);
            CurrentChicken.Default("01");

            ReloadPossibilities();
            
            PopupManager.instance.CloseInterface((int)GUIConstants.PopupType.Chargement);
            GUIManager.GotoMenu(GUIConstants.MenuType.Evolution);
        }
	}
	
	public bool CanCreateChicken() {
        if (Application.isPlaying && CurrentChicken != null)
            return CurrentChicken.IsACreationEgg();
        else
            return false;
	}
	
	/// <summary>
	/// Locked means the selection is beyond the paid slots: with 3 slots, index 3 is locked.
	/// Outside play mode the answer is true.
	/// </summary>
	public bool IsSlotLocked () {
        if (Application.isPlaying)
            return m_currentChickenID > nbSlotsTotal - 1;
        else
            return true;
	}
	
	public void CheckStat () {
		if(!CurrentChicken.IsACreationEgg())
		{
			CurrentChicken.CheckLvlUp(true);
			ReloadPossibilities();
		}
	}
	
	// Check the category
	public bool HasGrownTo(Category a_growth) {
        // A category check that is false for creation eggs and outside play mode.
        if (Application.isPlaying && !CurrentChicken.IsACreationEgg())
            return CurrentChicken.m_stats[ChickenStat.category] >= (int)a_growth;
        else
            return false;
	}

	public void addMoney() {
	}

	//setting the boost
	public void SetBoostType(BoostType a_currentType) {
		m_currentBoostType = a_currentType;
	}
	
	public void inviteCurrentOpponent() {
		if(m_ChickenOpponent != null)
		{
			MEMenu.AddPopup(UTextManager.GetText("txt__FriendsInvitation"), UTextManager.GetText("txt__FriendsInvitationAsk"), MEPopupType.Confirm, inviteFriend);
		}
	}
	
	public void inviteFriend(bool a_answer)
	{
		if(m_ChickenOpponent != null && a_answer)
		{
			// Only a positive user id can be invited.
			int idbid = m_ChickenOpponent.UserId;
			if(idbid > 0)
			{
				HttpRequests.inviteFriend(idbid, onSendInvitationOk, onSendInvitationError);
			}
			else
			{
				MEMenu.AddPopup(UTextManager.GetText("txt__FriendsInvitation"), UTextManager.GetText("txt__FriendsInvitationError"), MEPopupType.Alert);
			}
		}
	}
	
	public void onSendInvitationOk(string a_value)
	{
		// The server's wrong_id, already_friend and already_invited replies are errors; any other
		// reply counts as success.
		if(!(a_value.CompareTo("wrong_id") == 0) && !(a_value.CompareTo("already_friend") == 0) && !(a_value.CompareTo("already_invited") == 0))
		{
			MEMenu.AddPopup(UTextManager.GetText("txt__FriendsInvitation"), UTextManager.GetText("txt__FriendsInvitationOK").Replace("{Chicken}", m_ChickenOpponent.m_name), MEPopupType.Alert);
		}
		else
		{
			MEMenu.AddPopup(UTextManager.GetText("txt__FriendsInvitation"), UTextManager.GetText("txt__FriendsInvitationError"), MEPopupType.Alert);
		}
	}
	
	public void onSendInvitationError(string a_value)
	{
		MEMenu.AddPopup(UTextManager.GetText("txt__FriendsInvitation"), UTextManager.GetText("txt__FriendsInvitationError"), MEPopupType.Alert);
	}
	
	// select the fight with cost timer
	private void HasSlotAvailable()
	{
		// When signed in, reads the slot count, the XP and feather multipliers and the arena ids
		// from a \x0001-separated reply. Arena ids are separated by \x0002, and non-numbers are
		// skipped. Setting nbSlotsTotal pads the chicken list.
		if(CFMain.Instance.isAuthentified())
		{
			HttpRequests.GetNbSlots((string a_result) => {
				
                reinitArenas();
                string[] values = a_result.Split(new char[] { '\x0001' });

                nbSlotsTotal = int.Parse(values[0]);

                MultiplicatorXP = int.Parse(values[1]);
                MultiplicatorFeather = int.Parse(values[2]);

                string[] arenas = values[3].Split(new char[] { '\x0002' });
                int arenaId;
                List<int> arenaIds = new List<int>();
                foreach (string s in arenas)
                {
                    if (int.TryParse(s, out arenaId))
                        arenaIds.Add(arenaId);
                }
                unlockArenas(arenaIds);

                MenuManager.instance.Refresh();

                }, (string a_error) => {
            	});
		}
		else
		{
			// Offline, the slot count is the larger of 3 and the number of entries, so 4 entries
			// give 4 slots and a list padded to 5.
			nbSlotsTotal = Mathf.Max(NB_CAGE_BASE, m_chickenList.Count);
		}
	}
	
	public bool hasOpponent()
	{
        return Application.isPlaying ? m_ChickenOpponent != null : true;

	}
	/// <summary>
	/// Waits frame by frame until other code clears the opponent, then closes the loading popup
	/// opened by clearOpponent.
	/// </summary>
	public IEnumerator TriggerClearOpponent()
	{
		while(m_ChickenOpponent != null)
		{
			yield return new WaitForEndOfFrame();
		}
		m_ChickenOpponent = null;
		
		MEMenu.RemovePopup(UTextManager.GetText("txt__Loading"), true);
	}
	public void clearOpponent()
	{
		if(m_ChickenOpponent != null)
		{
			MEMenu.AddPopup(UTextManager.GetText("txt__Loading"), UTextManager.GetText("txt__PleaseWait"), MEPopupType.Load);
			StartCoroutine(TriggerClearOpponent());
		}
	}
	
	/// <summary>
	/// On each repaint, pending money feedback starts a floating label and is reset. Every label is
	/// then drawn, its alpha lowered by 0.01 and its position raised by 0.4 pixels, so after 50
	/// repaints a label is at half opacity and 20 pixels higher.
	/// </summary>
	public Rect DropMoneyDisplayer(Rect a_rect, bool a_highMoney = false)
	{
		if(Application.isPlaying && Event.current.type == EventType.Repaint)
		{
			if(!a_highMoney)
			{
				if(m_moneyfeedback != 0)
				{
					StartCoroutine(DropMoneyThread(a_rect, m_moneyfeedback));
					m_moneyfeedback = 0;
				}
			}
			else
			{
				if(m_highMoneyFeedBack != 0)
				{
					StartCoroutine(DropMoneyThread(a_rect, m_highMoneyFeedBack));
					m_highMoneyFeedBack = 0;
				}
			}
			foreach(FloatingValue val in m_FeedbackMoneyDisplay)
			{
				GUI.color = val.displaycolor;
				GUI.Label(val.container, val.value, MEMenu.GUISkin.GetStyle("dropMoneyLabel"));
				val.displaycolor.a -= 0.01f;
				val.container.y -= 0.4f;
				GUI.color = Color.white;
			}
		}
		return a_rect;
	}
	
	/// <summary>
	/// Adds a label showing the signed amount, such as "+15" or "-30", and removes the oldest label
	/// one second later.
	/// </summary>
	IEnumerator DropMoneyThread(Rect a_rect, int a_amount)
	{
		FloatingValue cell = new FloatingValue();
		cell.container = a_rect;
		cell.value = (a_amount > 0?"+":string.Empty) + a_amount;
		cell.displaycolor = Color.white;
		cell.displaycolor.a = 1;
		m_FeedbackMoneyDisplay.Add(cell);
		yield return new WaitForSeconds(1);
		if(m_FeedbackMoneyDisplay.Count > 0)
			m_FeedbackMoneyDisplay.RemoveAt(0);
	}

    /// <summary>
    /// Appends each unlockable arena whose id is listed. Call it after reinitArenas so that
    /// unlocked arenas are not added twice.
    /// </summary>
    public void unlockArenas(List<int> a_IDs)
    {
        foreach (int a in a_IDs)
        {
            foreach (Arena2D test in m_unlockableArenas)
            {
                if(test.a_id == a)
                {
                    m_basicArenas.Add(test);
                }
            }
        }
    }

    /// <summary>
    /// List.Remove takes out one occurrence of each unlockable arena, which leaves the base arenas.
    /// </summary>
    public void reinitArenas()
    {
        foreach (Arena2D a in m_unlockableArenas)
        {
            m_basicArenas.Remove(a);
        }
    }

    public bool isLoadedBG()
    {
        return m_is_loaded_bg;
    }

    /// <summary>
    /// Selects arena index 1, starts loading its bundle and polls until it is loaded. The basic
    /// list needs at least two arenas.
    /// </summary>
    public void SetRandomArenaBG()
    {
        numArena = 1;
        m_load_bg = true;
        m_is_loaded_bg = false;
        m_basicArenas[numArena].loadFromBundle();
        StartCoroutine(CheckLoadedBundle());
    }

    /// <summary>
    /// Polls once a second. Once the selected arena reports that it is loaded, it sets
    /// m_is_loaded_bg and stops after one more wait.
    /// </summary>
    public IEnumerator CheckLoadedBundle()
    {
        while(m_load_bg)
        {
            if (numArena >= 0 && numArena < m_basicArenas.Count && m_basicArenas[numArena].isLoaded())
            {
                m_is_loaded_bg = true;
                m_load_bg = false;
                yield return new WaitForSeconds(1);
            }
            else
            {
                yield return new WaitForSeconds(1);
            }
        }
    }

    public void UnloadBgFight()
    {
        if (m_is_loaded_bg && numArena >= 0 && numArena < m_basicArenas.Count)
        {
            m_is_loaded_bg = false;
            m_basicArenas[numArena].unloadBundle();
        }
    }

    public void SetRandomArenaFG()
    {
    }

    /// <summary>
    /// True when there are no chickens, or when the only one is a creation egg.
    /// </summary>
    internal bool NotInitialized()
    {
        return m_chickenList.Count == 0 || (m_chickenList.Count == 1 && m_chickenList[0].IsACreationEgg());
    }
}
