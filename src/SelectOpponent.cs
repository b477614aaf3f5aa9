/*
 * Holds the list of opponents a player can fight and starts the chosen fight. Opponents come
 * either from three locally generated bots for single fights, or from a list of real chickens
 * supplied as XML or as a Chicken list. m_realOpponents decides which of the two lists
 * setCurrentOpponent reads, and the selected chicken is pushed into
 * ChickenManager.Instance.Opponent. m_start rotates the real list, so Previous and Next shift
 * which chicken each display slot maps to. GoToFightSelection and ResetOpponents route by fight
 * type to bot generation, matchmaking, tournament or a menu, and ValidateOpponent launches the
 * fight for the current type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using BulkyPix.Unity;

public class SelectOpponent : MonoBehaviour {
    /// <summary>
    /// Last death-fight server reply, stored after a confirmed death fight just before it is parsed
    /// to start that fight.
    /// </summary>
    private string m_xmlServer;
    public bool m_realOpponents;
    public FightType _currentFightType;
    public FightType m_currentFightType { get{ return _currentFightType;} set{ _currentFightType = value;}}

    /// <summary>
    /// Index of the selected opponent in m_oppList or in m_chickenBots, depending on
    /// m_realOpponents.
    /// </summary>
    public int m_currentOpponent;
    public List<Chicken> m_chickenBots = new List<Chicken>();
    private List<GameObject> m_chickenBotsGraphs = new List<GameObject>();

    private bool m_load;
    public List<Chicken> m_oppList = new List<Chicken>();

    private static SelectOpponent m_instance = null;

    /// <summary>
    /// Rotation offset for real-opponent slots; Previous and Next wrap it by m_oppList.Count.
    /// </summary>
    private int m_start; 

    public ChickenFight m_fightManager;
    /// <summary>
    /// Page that was active when the opponent list was set or the fight was validated; FightAgain
    /// returns to it.
    /// </summary>
    public MEPage m_lastBattlePage;


    public GameObject m_prefab_chicken;

    public MEPage m_loadingPage;

    private Texture2D m_squareSelection;

    public static SelectOpponent Instance 
    {
        get {return m_instance;}
        // Only the first assignment takes effect, so a later SelectOpponent whose Start runs does
        // not replace the existing instance.
        set {if(m_instance == null)m_instance=value;} 
    }

    public void Start () {
        Instance = this;
    }

    public void Reinit()
    {
        m_oppList.Clear();
        m_chickenBots.Clear();
    }

    public void generateChickenBots( MEPage a_page)
    {
        generateChickenBots( GUIConstants.GetMenuType(a_page));
    }

    public void generateChickenBots( GUIConstants.MenuType a_page)
    {
        // Selection and rotation are reset before the coroutine runs, so the first generated bot
        // becomes the current opponent.
        m_currentOpponent = 0;
        m_start = 0;
        StartCoroutine(generateChickenBotsThread(a_page));
    }

    public IEnumerator generateChickenBotsThread(GUIConstants.MenuType a_page)
    {
        yield return new WaitForEndOfFrame();
        
        m_chickenBots = new List<Chicken>();

        // Three distinct names are picked by drawing random indices and rejecting any index an
        // earlier bot already used; pickedNameIndex holds the accepted indices, with -1 for slots
        // not yet filled.
        int[] pickedNameIndex = new int[]{-1,-1,-1};
        for(int i=0;i<3;++i)
        {
            string name = "";
            while(name == "")
            {
                int index = Random.Range(0,Const.BOT_NAME_TAB.Length);
                bool alreadyPicked = Const.BOT_NAME_TAB.Length < 3; // short sur le nombre de tab
                for(int j=0;j<i;++j)
                alreadyPicked |= (pickedNameIndex[j] == index);
                if(!alreadyPicked)
                {
                    pickedNameIndex[i] = index;
                    name = Const.BOT_NAME_TAB[index];
                }
            }
            m_chickenBots.Add( new Chicken(false) );
            // Each bot is generated from the player's current chicken and then equipped for its
            // level.
            m_chickenBots[i].GenerateBot(ChickenManager.Instance.CurrentChicken,name);
            ChickenAccessoryManager.EquipBotAccordingLevel(m_chickenBots[i]);
        }
        ChickenManager.Instance.Opponent = m_chickenBots[m_currentOpponent];
        // Clearing m_realOpponents makes setCurrentOpponent read m_chickenBots instead of
        // m_oppList.
        m_realOpponents = false;
        
        ChickenManager.Instance.Opponent = m_chickenBots[0];
        m_currentFightType = FightType.SINGLE;
        setCurrentOpponent(m_currentOpponent);
        PopupManager.instance.CloseInterface(5);
        GUIManager.GotoMenu( a_page);
    }

    public delegate void CallBackNewOpponents();
    private CallBackNewOpponents m_OnNewOpponents;

    public void setCallBackNewOpponents (CallBackNewOpponents callBackNewOpponents)
    {
        // Only one callback is kept, and a new one replaces the previous; setCurrentOpponent
        // invokes it after every call.
        m_OnNewOpponents = callBackNewOpponents;
    }
    
    public void setOpponentListFromXml(XmlDocument a_xml, FightType a_type)
    {
        m_lastBattlePage = MEMenu.pageActive;
        m_oppList.Clear();
        m_currentOpponent = 0;
        m_start = 0;
        // Each "chicken" element becomes one Chicken, in document order.
        foreach(XmlNode node in a_xml.GetElementsByTagName("chicken"))
        {
            m_oppList.Add(new Chicken(false));
            m_oppList[m_oppList.Count-1].SetFromXmlNode(node);
        }
        // With no chicken elements the list stays empty while m_realOpponents, the opponent and
        // the fight type keep their previous values.
        if(m_oppList.Count > 0)
        {
            m_realOpponents  = true;
            ChickenManager.Instance.Opponent = m_oppList[0];
            setCurrentOpponent(m_currentOpponent);
            // The type is set after setCurrentOpponent, so the new-opponents callback still sees
            // the previous fight type.
            m_currentFightType = a_type;
        }
    }

    public void FightAgain()
    {
        GUIManager.GotoMenu(m_lastBattlePage,0);
    }

    public void ValidateOpponent(FightType a_type = FightType.NONE)
    {
        StartCoroutine(ValidateOpponentThread(a_type));
    }

    IEnumerator ValidateOpponentThread(FightType a_type = FightType.NONE)
    {
        yield return new WaitForEndOfFrame();

        ChickenFight.m_isFightOver = false;
        m_lastBattlePage = MEMenu.pageActive;
        // A NONE argument falls back to the stored m_currentFightType.
        switch(a_type == FightType.NONE? m_currentFightType : a_type)
        {
        case FightType.SINGLE:
            ChickenFight.m_instance.GenerateFight(ChickenManager.Instance.CurrentChicken,ChickenManager.Instance.Opponent,false,FightType.SINGLE);

            break;
        case FightType.MULTI:
            // Server-resolved fight against the selected real opponent: it sends both chicken ids,
            // the player's weapons and the opponent's user id, then parses the XML reply to start
            // the fight. m_oppList must contain index m_currentOpponent.
            HttpRequests.fight(ChickenManager.Instance.CurrentChicken.m_stats[ChickenStat.id],ChickenManager.Instance.CurrentChicken.m_fightWeapons
                               ,m_oppList[m_currentOpponent].UserId,m_oppList[m_currentOpponent].m_stats[ChickenStat.id]
                               ,(a_result)=> { 
                                            ChickenManager.Instance.ParticipateFight(false);
                                            ChickenFight.Instance.StartFight(MEData.LoadXML(a_result, false));
                                        }
                               ,(a_error)=> {
                            }
                                           );
            break;
        case FightType.DEATH:
        case FightType.DEATH_FRIENDS:
            // Death fights go to the loading page and ask for confirmation with a skull popup;
            // LauchDeathSelection continues with the answer.
            GUIManager.GotoMenu(ChickenFight.Instance.m_loadingPage, 0);
            MEMenu.RemovePopup(UTextManager.GetText("txt__Loading"), true);
            MEMenu.AddPopup(UTextManager.GetText("txt__WARNING"),UTextManager.GetText("txt__DeathWarning"),MEPopupType.Confirm
                , LauchDeathSelection,null,Resources.Load("Texture/UI/Skull", typeof(Texture2D)) as Texture2D);
            break;

        }
             
        
    }

    void LauchDeathSelection(bool a_confirm)
    {
        if(a_confirm)
        {
            // Both DEATH and DEATH_FRIENDS are stored as DEATH_FRIENDS once confirmed.
            Instance.m_currentFightType = FightType.DEATH_FRIENDS;
            HttpRequests.deathFight(ChickenManager.Instance.CurrentChicken.m_stats[ChickenStat.id],ChickenManager.Instance.CurrentChicken.m_fightWeapons
                               ,m_oppList[m_currentOpponent].UserId,m_oppList[m_currentOpponent].m_stats[ChickenStat.id]
                               ,(a_result)=> { 
                                    // A "not_enough_energy" reply starts no fight and leaves the
                                    // current page as it is.
                                    if(a_result != "not_enough_energy")
                                    {
                                        ChickenManager.Instance.ParticipateFight(false);
                                        m_xmlServer = a_result;
                                        ChickenFight.Instance.StartFight(MEData.LoadXML(m_xmlServer, false));
                                    }
                                }
                                ,(a_error)=> {
                                    // error callback
                                }
                                );
        }
        else
        {
            // Declining clears the opponent and returns to the "Arenes" menu.
            ChickenManager.Instance.clearOpponent();
            GUIManager.GotoMenu("Arenes", 0);
        }

    }
    /// <summary>
    /// In real mode the slot is shifted by m_start and wrapped: with 5 opponents, m_start 3 and
    /// a_pos 4, (4+3)%5 = 2 selects m_oppList[2]. In bot mode a_pos is used directly, without
    /// m_start. An out-of-range a_pos changes nothing, but the callback still fires.
    /// </summary>
    public void setCurrentOpponent(int a_pos)
    {
        if(m_realOpponents && a_pos < m_oppList.Count && m_oppList.Count > 0)
        {
            m_currentOpponent = (a_pos + m_start)%m_oppList.Count;
            ChickenManager.Instance.Opponent = m_oppList[m_currentOpponent];
        }
        else if( a_pos < m_chickenBots.Count)
        {
            m_currentOpponent = a_pos;	
            ChickenManager.Instance.Opponent = m_chickenBots[m_currentOpponent];
        }

        if (m_OnNewOpponents != null)
        {
            m_OnNewOpponents();
        }
      
        
    }

    public bool IsFightMulti()
    {
        // True for every type except SINGLE, TOURNAMENT and NONE, for example MULTI, DEATH,
        // DEATH_FRIENDS, MULTI_FRIENDLY and BLUETOOTH.
        return m_currentFightType != FightType.SINGLE && m_currentFightType != FightType.TOURNAMENT && m_currentFightType != FightType.NONE;
    }

    public bool IsRealOpponent()
    {
        return m_realOpponents;
    }

    public string GetChickenLevel(int a_pos)
    {
        // The level and name lookups both read m_chickenBots, shifted by m_start and wrapped by
        // the bot count, so they need at least one bot.
        int pos = (a_pos + m_start) % m_chickenBots.Count;
        return "level " + m_chickenBots[pos].GetStatValue(ChickenStat.level,false).ToString();
    }
    public string getChickenName(int a_pos, bool a_multi=false)
    {
        // In multi mode an empty name is returned.
        if(a_multi)
            return "";
        int pos = (a_pos + m_start) % m_chickenBots.Count;
        return m_chickenBots[pos].m_name;
    }
    public void Previous()
    {
        // Wraps backward: with 4 real opponents, an m_start of 0 becomes 3.
        m_start--;
        if(m_start < 0)
            m_start = m_oppList.Count-1;
    }

    public void Next()
    {
        // Wraps forward: with 4 real opponents, an m_start of 3 becomes 0.
        m_start++;
        if(m_start >= m_oppList.Count)
            m_start = 0;

    }

    public bool CanFightFriend()
    {
        return Application.isPlaying && ChickenManager.Instance.Opponent != null;
    }

    /// <summary>
    /// When a_forceSelection is false or the filtered list is empty, the current opponent is
    /// cleared instead of selecting slot 0.
    /// </summary>
    public void SetOpponentList( List<Chicken> a_chicken, bool a_forceSelection = true)
    {
        m_lastBattlePage = MEMenu.pageActive;
        m_oppList.Clear();
        m_start = 0;

        foreach( Chicken chicken in a_chicken)
        {
            // Only chickens whose category stat is at least 1 are kept.
            if(chicken.m_stats[ChickenStat.category] >= 1)
            {
                m_oppList.Add( chicken);
            }
        }

        // Set before the selection, and even when the filter leaves the list empty.
        m_realOpponents = true;

        // redefini l'opposant courant
        if(a_forceSelection && m_oppList.Count > 0)
            setCurrentOpponent(0);
        else
            ChickenManager.Instance.clearOpponent();
    }

    public bool IsFightOfType(FightType a_type)
    {
        return m_currentFightType == a_type;
    }


    public IEnumerator launchLoadingPopup()
    {
        // Shows the loading popup and then yields one frame; callers start it as a coroutine and
        // continue at once.
        MEMenu.AddPopup(UTextManager.GetText("txt__Loading"),UTextManager.GetText("txt__PleaseWait"),MEPopupType.Load);
        yield return new WaitForEndOfFrame();
    }

    public void ResetOpponents(GUIConstants.MenuType currentMenuType)
	{
        StartCoroutine(launchLoadingPopup());
		// Requests opponents again for the stored fight type, sending the result to the given
		// menu.
		switch(m_currentFightType)
        {
            case FightType.SINGLE:
                generateChickenBots(currentMenuType);
                break;
            case FightType.MULTI:
            case FightType.DEATH:
                 ChickenFight.Instance.InitMatchMaking(currentMenuType, m_currentFightType);
                break;
            case FightType.TOURNAMENT:
                ChickenManager.Instance.ParticipateTournament();
                break;
            case FightType.DEATH_FRIENDS:
            case FightType.MULTI_FRIENDLY:
                GUIManager.GotoMenu(currentMenuType);
                break;
            case FightType.BLUETOOTH:
                GUIManager.GotoMenu(currentMenuType);
                // Only this branch removes the loading popup here.
                MEMenu.RemovePopup(UTextManager.GetText("txt__Loading"), true);
                break;
        }
	}

	public void GoToFightSelection(FightType a_type, MEPage a_page, MEPage a_redirectionToRest = null)
	{
        GUIConstants.MenuType page , redirection;
        // A null page leaves its menu type at MenuType.None.
        page = GUIConstants.MenuType.None;
        redirection  = GUIConstants.MenuType.None;
        
        if( a_page != null)
        {
            GUIConstants.GetMenuType(a_page.name, ref page);
        }
        if( a_redirectionToRest != null)
        {
            GUIConstants.GetMenuType(a_redirectionToRest.name, ref redirection);
        }

       GoToFightSelection(a_type,page, redirection);
	}

    public void GoToFightSelection(FightType a_type, GUIConstants.MenuType a_page, GUIConstants.MenuType a_redirectionToRest = GUIConstants.MenuType.None)
    {
        StartCoroutine(launchLoadingPopup());
        // When CanParticipate refuses, only the loading popup started above has been shown; the
        // redirection menu is passed to that check.
        if(ChickenManager.Instance.CanParticipate(a_type, GUIConstants.MenuType.None, a_redirectionToRest, true))
        {
            switch(a_type)
            {
                case FightType.SINGLE:
                    // SINGLE does not set m_currentFightType here, because
                    // generateChickenBotsThread sets it to SINGLE once the bots are ready.
                    generateChickenBots(a_page);
                    break;
                case FightType.MULTI:
                case FightType.DEATH:
                    m_currentFightType = a_type;
                    ChickenFight.Instance.InitMatchMaking(a_page, a_type);
                    break;
                case FightType.TOURNAMENT:
                    m_currentFightType = a_type;
                    ChickenManager.Instance.ParticipateTournament();
                    break;
                case FightType.DEATH_FRIENDS:
                case FightType.MULTI_FRIENDLY:
                case FightType.BLUETOOTH:
                    m_currentFightType = a_type;
                    GUIManager.GotoMenu(a_page);
                    PopupManager.instance.CloseInterface(5);
                    break;
            }
		}
	}
}
