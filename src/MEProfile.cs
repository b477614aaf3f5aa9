/*
 * Keeps the player's profile as strings keyed by an enum, plus a list of free-form named fields,
 * and stores both in PlayerPrefs under keys that start with "PROFILE_". Static members reach one
 * shared component, which the Instance getter finds or adds on MEngine's object. OnEnable reloads
 * saved data when the REGISTERED key exists and builds defaults otherwise. _Create fills every
 * enum key, _Reload overwrites them from PlayerPrefs, and _Save writes them back and marks the
 * profile as registered. The typed properties parse and format those strings, so a value read as a
 * number or boolean must hold a parsable one.
 */
using System.Collections.Generic;
using System;

using UnityEngine;


public class MEProfile : MonoBehaviour
{
	/// <summary>
	/// Each member's name, through ToString, forms the PlayerPrefs key "PROFILE_&lt;name&gt;" and
	/// the form key read by _UpdateProfile. Renaming a member therefore leaves its saved value
	/// under the old key.
	/// </summary>
	public enum PROFILE_DATA_t{
		REGISTERED,
		ID,
		LASTNAME,
		FIRSTNAME,
		MAIL,
		PASSWORD,
		PSEUDO,
		DATEBIRTH,
		FB_ID,
		FB_TOKEN,
		FIRSTCONNECT,
		LASTCONNECT,
		AVATAR,
		NOTIFSSTATUS,
		NOTIFSTOKEN,
		OPTIONS_SOUND_EFFECTS_VOLUME,
		OPTIONS_SOUND_MUSIC_VOLUME,
		ACHIEVEMENTS,
		MONEY,
		REGION,
		DATE_SAVE,
		DATE_SAVE_SERVER,
		RAW_SAVE,
		IS_FB_LAST_CONNECTION,
		POTION_HULK,
		POTION_FIRE,
		POTION_RESURECT,
		DAILY_RANK,
        POTION_HULK_ENABLE,
        POTION_FIRE_ENABLE,
        POTION_RESURECT_ENABLE
	};
	/// <summary>
	/// _Create sets CREATING, and _Reload moves through CREATING and LOADING to LOADED.
	/// </summary>
	public enum MEPROFILE_STATUS_t
	{
		UNKNOW,
		LOADING,
		EMPTY,
		CREATING,
		LOADED,
		ERROR
	};
	/// <summary>
	/// This state is only stored and returned here; other code sets it through GlobalState.
	/// </summary>
	public enum MEPROFILE_GLOBAL_STATUS_t
	{
		DISCONNECTED,
		CONNECT,
		DISCONNECT,
		LOADING,
		LOGGEDIN,
		ERROR
	};

	/// <summary>
	/// Holds a field that has no enum member. _Save joins the names with commas and _Reload splits
	/// them back, so a name that contains a comma reloads as separate fields.
	/// </summary>
	[Serializable]
	public class CUSTOM_DATA
	{ 
		public CUSTOM_DATA(string a_name, string a_value)
		{
			name = a_name;
			value = a_value;		
		}
		
		public string name;
		public string value;
	}



	//////////////////////////////////////////////////////////////////////////////////////////////
	protected static MEPROFILE_STATUS_t m_status                  = MEPROFILE_STATUS_t.UNKNOW;
	/// <summary>
	/// These statics are shared by every MEProfile component, including components that never
	/// became m_instance.
	/// </summary>
	protected static MEPROFILE_GLOBAL_STATUS_t m_global_state     = MEPROFILE_GLOBAL_STATUS_t.DISCONNECTED;

	/// <summary>
	/// Every value is a string. The typed properties index this dictionary directly, so they rely
	/// on _Create having added every enum key first.
	/// </summary>
	public Dictionary<PROFILE_DATA_t, string> m_data              = new Dictionary<PROFILE_DATA_t, string>();
	/// <summary>
	/// SetCustom keeps names unique, and the order of this list is the order of the saved name
	/// list.
	/// </summary>
	public List<CUSTOM_DATA> m_customFields                       = new List<MEProfile.CUSTOM_DATA>();

	protected static MEProfile m_instance                         = null;
	
	/// <summary>
	/// Needs MEngine.Instance to exist. When the object is active, Unity runs OnEnable inside
	/// AddComponent, so a new component has already loaded or created its data before it is
	/// returned.
	/// </summary>
	public static MEProfile Instance
	{
		get
		{
			if(m_instance == null)
			{
			 	m_instance = MEngine.Instance.GetComponent<MEProfile>();	
			}
			if (m_instance == null)
			{
				m_instance = MEngine.Instance.gameObject.AddComponent<MEProfile>();
			}
			return m_instance;
		}
	}
	//////////////////////////////////////////////////////////////////////////////////////////////
	public static MEPROFILE_STATUS_t Status
	{
		get
		{
			return m_status;
		}
	}
	//////////////////////////////////////////////////////////////////////////////////////////////
	public static MEPROFILE_GLOBAL_STATUS_t GlobalState
	{
		get
		{
			return m_global_state;
		}
		set
		{
			m_global_state = value;
		}
	}

	//////////////////////////////////////////////////////////////////////////////////////////////
	// la fonction est appelée lors du chargement de l'element dans la scene 
	void OnEnable()
	{ 
		// Only the first component to be enabled claims the shared instance and loads data; any
		// later one keeps an empty m_data.
		if (m_instance == null)
		{ 
			m_instance = this;
			// _Save is the only code here that writes REGISTERED, so this key exists only after a
			// profile has been saved at least once.
			if(PlayerPrefs.HasKey("PROFILE_"+PROFILE_DATA_t.REGISTERED.ToString()))
			{
				_Reload();
			}
			else
			{
				_Create();
			}
		}		
	}

	//////////////////////////////////////////////////////////////////////////////////////////////
	public static void Reload()
	{
		Instance._Reload();
	}
	/// <summary>
	/// _Create runs first so that every enum key exists, even one that was never saved.
	/// </summary>
	protected void _Reload()
	{
		_Create();
		
		m_status = MEPROFILE_STATUS_t.LOADING;

		foreach(PROFILE_DATA_t key in Enum.GetValues(typeof(PROFILE_DATA_t)))
		{
			// PlayerPrefs.GetString returns an empty string for an absent key. A key that was
			// never stored therefore overwrites the default set by _Create with "", and a numeric
			// getter such as Money then has nothing to parse.
			string data = PlayerPrefs.GetString("PROFILE_"+key.ToString());
		    if(data == null)
			{
				Debug.LogWarning(key+" cannot be reloaded");	
				data = string.Empty;
			}	

			
							
			// After _Create every key is already present, so this always takes the assignment
			// branch.
			if(m_data.ContainsKey(key) == false)
			{
				m_data.Add(key, data);
			}
			else
			{
				m_data[key] = data;
			}
		}

		if(PlayerPrefs.HasKey("PROFILE_CUSTOMDATALIST"))
		{
			string customKeysList = PlayerPrefs.GetString("PROFILE_CUSTOMDATALIST");
			// Mirrors the join in _Save. For example, "level,skin" restores the fields from
			// PROFILE_CUSTOM_level and PROFILE_CUSTOM_skin.
			string[] allCustoms   = customKeysList.Split(',');

			foreach(string key in allCustoms)
			{
				SetCustom(key, PlayerPrefs.GetString("PROFILE_CUSTOM_"+key));
			}
		}

		// Today's date goes only to PlayerPrefs, and m_data keeps the date just loaded.
		// LastConnexion therefore returns the loaded date, and the next _Save writes that m_data
		// value back over this one.
		PlayerPrefs.SetString("PROFILE_"+PROFILE_DATA_t.LASTCONNECT.ToString(), DateTime.Today.ToShortDateString());

		m_status = MEPROFILE_STATUS_t.LOADED;
	}

	//////////////////////////////////////////////////////////////////////////////////////////////
	public static void Create()
	{
		Instance._Create();
	}
	/// <summary>
	/// Resets only m_data and leaves custom fields and PlayerPrefs alone; nothing is stored until
	/// Save runs.
	/// </summary>
	protected void _Create()
	{
		m_status = MEPROFILE_STATUS_t.CREATING;

		foreach(PROFILE_DATA_t key in Enum.GetValues(typeof(PROFILE_DATA_t)))
		{
			// The indexer adds any missing key, so after this loop every enum member has an entry.
			m_data[key] = string.Empty;
		}

		m_data[PROFILE_DATA_t.LASTCONNECT] = DateTime.Today.ToShortDateString();
		m_data[PROFILE_DATA_t.FIRSTCONNECT] = DateTime.Today.ToShortDateString();
		// Starts the volume options from MESound's current levels, stored as float strings for the
		// Options_* getters.
		m_data[PROFILE_DATA_t.OPTIONS_SOUND_EFFECTS_VOLUME]   = MESound.VolumeEffect.ToString();
		m_data[PROFILE_DATA_t.OPTIONS_SOUND_MUSIC_VOLUME]     = MESound.VolumeMusic.ToString();
        // A new profile starts with 500 money, zero of each potion, all potions disabled and rank
        // 0. The counts are strings that the int getters parse.
        m_data[PROFILE_DATA_t.MONEY] = "500";
        m_data[PROFILE_DATA_t.POTION_FIRE] = "0";
        m_data[PROFILE_DATA_t.POTION_HULK] = "0";
        m_data[PROFILE_DATA_t.POTION_RESURECT] = "0";

        m_data[PROFILE_DATA_t.POTION_FIRE_ENABLE] = "0";
        m_data[PROFILE_DATA_t.POTION_HULK_ENABLE] = "0";
        m_data[PROFILE_DATA_t.POTION_RESURECT_ENABLE] = "0";

        m_data[PROFILE_DATA_t.DAILY_RANK] = "0";
	}

	//////////////////////////////////////////////////////////////////////////////////////////////
	public static void Save()
	{
		Instance._Save();
	}
	/// <summary>
	/// Writes every m_data entry, including empty ones, under "PROFILE_&lt;name&gt;".
	/// </summary>
	protected void _Save()
	{
		foreach(KeyValuePair<PROFILE_DATA_t, string> pair in m_data)
		{
			PlayerPrefs.SetString("PROFILE_"+pair.Key.ToString(), pair.Value);
		}

		if(m_customFields.Count > 0)
		{
			// Builds a comma-separated name list; for example, fields "a" and "b" give "a,b".
			string customKeysList = null;
			foreach(CUSTOM_DATA custom in m_customFields)
			{
				if(customKeysList == null)
				{
					customKeysList = custom.name;
				}
				else
				{
					customKeysList += ","+custom.name;
				}

				PlayerPrefs.SetString("PROFILE_CUSTOM_"+custom.name, custom.value);
			}

			PlayerPrefs.SetString("PROFILE_CUSTOMDATALIST", customKeysList);
		}

		// Written last; OnEnable checks this key to choose between reloading and creating.
		PlayerPrefs.SetString("PROFILE_"+PROFILE_DATA_t.REGISTERED.ToString(), "OK");
	}

	//////////////////////////////////////////////////////////////////////////////////////////////
	public static void EraseProfile(bool a_notifications = false)
	{
		// Removes every enum key, then only the custom keys whose names are in memory now. It then
		// clears memory and rebuilds defaults with Create. Create does not save, so REGISTERED
		// stays absent until the next Save. a_notifications is not read.
		foreach(PROFILE_DATA_t key in Enum.GetValues(typeof(PROFILE_DATA_t)))
		{
			PlayerPrefs.DeleteKey("PROFILE_"+key.ToString());
		}
		
		if(Instance.m_customFields.Count > 0)
		{
			foreach(CUSTOM_DATA custom in Instance.m_customFields)
			{
				PlayerPrefs.DeleteKey("PROFILE_CUSTOM_"+custom.name);
			}
			PlayerPrefs.DeleteKey("PROFILE_CUSTOMDATALIST");
		}
		
		Instance.m_customFields.Clear();
		Instance.m_data.Clear();		
		
		Create();
	}


	//////////////////////////////////////////////////////////////////////////////////////////////
	public static void UpdateProfile()
	{
		Instance._UpdateProfile();
	}
	/// <summary>
	/// Copies each MEMenu.formData entry whose key matches an enum member name, such as "PSEUDO",
	/// into m_data and then saves at once. Does nothing when formData is null.
	/// </summary>
	protected void _UpdateProfile()
	{
		if(MEMenu.formData != null)
		{
			foreach(PROFILE_DATA_t key in Enum.GetValues(typeof(PROFILE_DATA_t)))
			{
				if(MEMenu.formData.ContainsKey(key.ToString()))
				{
					m_data[key] = MEMenu.formData[key.ToString()];
				}
			}
			
			_Save();
		}
	}

	//////////////////////////////////////////////////////////////////////////////////////////////
	public static string GetValue(PROFILE_DATA_t a_value)
	{
		return Instance._GetValue(a_value);
	}
	/// <summary>
	/// Unlike the typed properties, this returns an empty string for an absent key instead of
	/// throwing.
	/// </summary>
	protected string _GetValue(PROFILE_DATA_t a_value)
	{
		if(m_data.ContainsKey(a_value))
		{
			return m_data[a_value];
		}
		return string.Empty;
	}

	/////////////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////////////
	public static string id
	{
		// Like the other plain string properties below, this reads and writes m_data without a key
		// check and touches PlayerPrefs only when Save runs.
		get
		{
			return Instance.m_data[PROFILE_DATA_t.ID];
		}		
		set
		{
			Instance.m_data[PROFILE_DATA_t.ID]=value;
		}
	}
	
	public static string mail
	{
		get
		{
			return Instance.m_data[PROFILE_DATA_t.MAIL];
		}		
		set
		{
			Instance.m_data[PROFILE_DATA_t.MAIL]=value;
		}
	}
	
	public static string password
	{
		get
		{
			return Instance.m_data[PROFILE_DATA_t.PASSWORD];
		}		
		set
		{
			Instance.m_data[PROFILE_DATA_t.PASSWORD]=value;
		}
	}
	
	public static string lastName
	{
		get
		{
			return Instance.m_data[PROFILE_DATA_t.LASTNAME];
		}		
		set
		{
			Instance.m_data[PROFILE_DATA_t.LASTNAME]=value;
		}
	}
	
	public static string firstName
	{
		get
		{
			return Instance.m_data[PROFILE_DATA_t.FIRSTNAME];
		}		
		set
		{
			Instance.m_data[PROFILE_DATA_t.FIRSTNAME]=value;
		}
	}
	
	public static string pseudo
	{
		get
		{
			return Instance.m_data[PROFILE_DATA_t.PSEUDO];
		}		
		set
		{	
			Instance.m_data[PROFILE_DATA_t.PSEUDO]=value;
		}
	}
	
	public static string dateBirth
	{
		get
		{
			return Instance.m_data[PROFILE_DATA_t.DATEBIRTH];
		}		
		set
		{
			Instance.m_data[PROFILE_DATA_t.DATEBIRTH]=value;
		}
	}
	
	public static string FacebookID
	{
		get
		{
			return Instance.m_data[PROFILE_DATA_t.FB_ID];
		}		
		set
		{
			Instance.m_data[PROFILE_DATA_t.FB_ID]=value;
		}
	}
	
	public static string FacebookToken
	{
		get
		{
			return Instance.m_data[PROFILE_DATA_t.FB_TOKEN];
		}		
		set
		{
			Instance.m_data[PROFILE_DATA_t.FB_TOKEN]=value;
		}
	}
	
	/// <summary>
	/// Read-only here; _Create sets FIRSTCONNECT to the creation day.
	/// </summary>
	public static string CreationDate
	{
		get
		{
			return Instance.m_data[PROFILE_DATA_t.FIRSTCONNECT];
		}		
	}

	public static string lastDateSave
	{
		get
		{
			return Instance.m_data[PROFILE_DATA_t.DATE_SAVE];
		}
		set
		{
			// The value is already a string, so ToString returns it unchanged.
			Instance.m_data[PROFILE_DATA_t.DATE_SAVE]=value.ToString();
		}
	}

	public static string lastDateSaveOnServer
	{
		get
		{
			return Instance.m_data[PROFILE_DATA_t.DATE_SAVE_SERVER];
		}
		set
		{
			Instance.m_data[PROFILE_DATA_t.DATE_SAVE_SERVER]=value.ToString();
		}
	}
	
	public static string RawSave
	{
		get
		{
			return Instance.m_data[PROFILE_DATA_t.RAW_SAVE];
		}
		set
		{
			Instance.m_data[PROFILE_DATA_t.RAW_SAVE]=value.ToString();
		}
	}
	
	
	/// <summary>
	/// Returns the date held in m_data, which _Reload does not replace with today's date.
	/// </summary>
	public static string LastConnexion
	{
		get
		{
			return Instance.m_data[PROFILE_DATA_t.LASTCONNECT];
		}		
	}
	
	public static string Avatar
	{
		get
		{
			return Instance.m_data[PROFILE_DATA_t.AVATAR];
		}		
		set
		{
			Instance.m_data[PROFILE_DATA_t.AVATAR]=value;
		}
	}

	/// <summary>
	/// Stored as "True" or "False" by bool.ToString. TryParse leaves the result false when the
	/// value is empty or unreadable.
	/// </summary>
	public static bool isFBLastConnection
	{
		get
		{
			bool result = false;
			
			if(Instance.m_data.ContainsKey(PROFILE_DATA_t.IS_FB_LAST_CONNECTION))
				Boolean.TryParse(Instance.m_data[PROFILE_DATA_t.IS_FB_LAST_CONNECTION], out result);

			return result;
		}		
		set
		{
			Instance.m_data[PROFILE_DATA_t.IS_FB_LAST_CONNECTION]=value.ToString();
		}
	}
	
	public static MENotificationStatus NotifsStatus
	{
		get
		{
			// An empty value means NEW. Otherwise the stored enum name is parsed, and Enum.Parse
			// throws on a name that is not a member.
			if(GetValue(PROFILE_DATA_t.NOTIFSSTATUS) != string.Empty)
			{
				return (MENotificationStatus)Enum.Parse(typeof(MENotificationStatus), GetValue(PROFILE_DATA_t.NOTIFSSTATUS));
			}
			return MENotificationStatus.NEW;
		}		
		set
		{
			Instance.m_data[PROFILE_DATA_t.NOTIFSSTATUS]=value.ToString();
		}
	}
	
	public static string NotifsToken
	{
		get
		{
			return Instance.m_data[PROFILE_DATA_t.NOTIFSTOKEN];
		}		
		set
		{
			Instance.m_data[PROFILE_DATA_t.NOTIFSTOKEN]=value;
		}
	}
	
	//////////////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////////////
	
	public static float Options_Effects_Volume
	{
		get
		{
			// The 1.0 default applies only when the key is absent. An empty stored string reaches
			// float.Parse, which throws. Parse and ToString both use the current culture.
			if(Instance.m_data.ContainsKey(PROFILE_DATA_t.OPTIONS_SOUND_EFFECTS_VOLUME))
			{	
				return float.Parse(Instance.m_data[PROFILE_DATA_t.OPTIONS_SOUND_EFFECTS_VOLUME]);
			}
			return 1.0f;
		}
		set
		{
			Instance.m_data[PROFILE_DATA_t.OPTIONS_SOUND_EFFECTS_VOLUME]=value.ToString();
		}
	}
	
	public static float Options_Music_Volume
	{
		get
		{
			
			// Unlike the effects volume, this has no key check or default.
			return float.Parse(Instance.m_data[PROFILE_DATA_t.OPTIONS_SOUND_MUSIC_VOLUME]);
		}
		set
		{
			Instance.m_data[PROFILE_DATA_t.OPTIONS_SOUND_MUSIC_VOLUME]=value.ToString();
		}
	}
	
	public static int Money
	{
		get
		{
			// int.Parse throws on an empty or non-numeric value.
			int money = int.Parse(Instance.m_data[PROFILE_DATA_t.MONEY]);
			return money;
		}
		set
		{
			Instance.m_data[PROFILE_DATA_t.MONEY]=value.ToString();
		}
	}
	
	public static string Region
	{
		get
		{
			return Instance.m_data[PROFILE_DATA_t.REGION];
		}
		set
		{
			Instance.m_data[PROFILE_DATA_t.REGION]=value;
		}
	}
	//////////////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////////////

    public static bool IsPotionTypeEnable(typePotion _potionType)
    {
        // A potion type not matched by the cases below stays false.
        bool isEnable = false;

        switch (_potionType)
        {
            case typePotion.FIRE:
                isEnable = IsPotionFireEnable;
                break;
            case typePotion.HULK:
                isEnable = IsPotionHulkEnable;
                break;
            case typePotion.RESURECT:
                isEnable = IsPotionResurectEnable;
                break;
        }

        return isEnable;
    }

    public static bool IsPotionHulkEnable
    {
        get
        {
            // Only "1" counts as enabled, and the setters write only "1" or "0".
            return int.Parse(Instance.m_data[PROFILE_DATA_t.POTION_HULK_ENABLE]) == 1 ? true : false;
        }
        set
        {
            // Enabling is refused while the count is zero or less. For example, setting true with
            // PotionHulk at 0 stores "0", so the count must be raised before enabling.
            if(PotionHulk <= 0 && value == true)
            {
                value = false;
            }

            Instance.m_data[PROFILE_DATA_t.POTION_HULK_ENABLE] = value ? "1" : "0";
        }
    }

    public static bool IsPotionFireEnable
    {
        get
        {
            return int.Parse(Instance.m_data[PROFILE_DATA_t.POTION_FIRE_ENABLE]) == 1 ? true : false;
        }
        set
        {
            if (PotionFire <= 0 && value == true)
            {
                value = false;
            }

            Instance.m_data[PROFILE_DATA_t.POTION_FIRE_ENABLE] = value ? "1" : "0";
        }
    }

    public static bool IsPotionResurectEnable
    {
        get
        {
            return int.Parse(Instance.m_data[PROFILE_DATA_t.POTION_RESURECT_ENABLE]) == 1 ? true : false;
        }
        set
        {
            if (PotionResurect <= 0 && value == true)
            {
                value = false;
            }

            Instance.m_data[PROFILE_DATA_t.POTION_RESURECT_ENABLE] = value ? "1" : "0";
        }
    }

    public static int GetPotionTypeCount(typePotion _potionType)
    {
        // A potion type not matched by the cases below yields 0.
        int count = 0;

        
        switch (_potionType)
        {
            case typePotion.FIRE:
                count = PotionFire;
                break;
            case typePotion.HULK:
                count = PotionHulk;
                break;
            case typePotion.RESURECT:
                count = PotionResurect;
                break;
        }


        

        return count;
    }

    public static int PotionHulk
    {
        get
        {
            return int.Parse(Instance.m_data[PROFILE_DATA_t.POTION_HULK]);
        }
        set
        {
            // Clamps to zero, so setting -3 stores "0". Reaching zero also disables the potion,
            // which keeps the rule that an enabled potion has a count above zero.
            value = Mathf.Max(value, 0);
            Instance.m_data[PROFILE_DATA_t.POTION_HULK] = value.ToString();

            if(value == 0)
            {
                IsPotionHulkEnable = false;
            }
        }
    }

    public static int PotionFire
    {
        get
        {
            return int.Parse(Instance.m_data[PROFILE_DATA_t.POTION_FIRE]);
        }
        set
        {
            // Same clamp and disable rule as PotionHulk.
            value = Mathf.Max(value, 0);
            Instance.m_data[PROFILE_DATA_t.POTION_FIRE] = value.ToString();

            if (value == 0)
            {
                IsPotionFireEnable = false;
            }
        }
    }

    public static int PotionResurect
    {
        get
        {
            return int.Parse(Instance.m_data[PROFILE_DATA_t.POTION_RESURECT]);
        }
        set
        {
            // Same clamp and disable rule as PotionHulk.
            value = Mathf.Max(value, 0);
            Instance.m_data[PROFILE_DATA_t.POTION_RESURECT] = value.ToString();

            if (value == 0)
            {
                IsPotionResurectEnable = false;
            }
        }
    }

    public static int DailyRank
    {
        get
        {
            // Tolerates an absent or non-numeric rank by returning 0, unlike the other int
            // getters.
            if (Instance.m_data.ContainsKey(PROFILE_DATA_t.DAILY_RANK))
            {
                string rank = Instance.m_data[PROFILE_DATA_t.DAILY_RANK];
                int result = 0;

                if (Int32.TryParse(rank, out result))
                {
                    return int.Parse(rank);
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return 0;
            }
        }
        set
        {
            // Adds the key when it is absent, so setting a rank works even after m_data has been
            // cleared.
            if (Instance.m_data.ContainsKey(PROFILE_DATA_t.DAILY_RANK) == false)
            {
                Instance.m_data.Add(PROFILE_DATA_t.DAILY_RANK, value.ToString());
            }
            else
            {
                Instance.m_data[PROFILE_DATA_t.DAILY_RANK] = value.ToString();
            }
        }
    }
	//////////////////////////////////////////////////////////////////////////////////////////////
	public static string GetCustom(string a_name)
	{
		// Linear search by exact name; returns an empty string when no field matches.
		if(Instance.m_customFields.Count != 0)
		{
			CUSTOM_DATA custom = Instance.m_customFields.Find(delegate(CUSTOM_DATA a_custom)
			                                        {
				return (a_name == a_custom.name);
			});
			
			if(custom != null)
			{
				return custom.value;
			}
		}
		return string.Empty;
	}
	
	public static void SetCustom(string a_name, string a_value)
	{
		// Skips empty names, which also drops the empty entry produced by splitting an empty list.
		// A null name passes this check.
		if(a_name == string.Empty)
		{
			return;
		}
		
		CUSTOM_DATA custom = Instance.m_customFields.Find(delegate(CUSTOM_DATA a_custom)
		       {
			return (a_name == a_custom.name);
		});
		
		// An existing name is updated in place, so each name appears at most once in the list.
		if(custom != null)
		{
			custom.value = a_value;
		}
		else
		{
			Instance.m_customFields.Add(new CUSTOM_DATA(a_name, a_value));
		}
		
	}
	//////////////////////////////////////////////////////////////////////////////////////////////
	public static bool AreNotificationsRegistered
	{
		get
		{
			// Checks PlayerPrefs, not memory. _Save writes every m_data key, so this is true after
			// any save, even when the token is empty.
			return (PlayerPrefs.HasKey("PROFILE_"+ PROFILE_DATA_t.NOTIFSTOKEN.ToString()));	
		}		
	}
	//////////////////////////////////////////////////////////////////////////////////////////////
	public static void Log()
	{
		foreach(PROFILE_DATA_t key in Enum.GetValues(typeof(PROFILE_DATA_t)))
		{
		}

		foreach(CUSTOM_DATA custom in Instance.m_customFields)
		{
		}
	}

}
