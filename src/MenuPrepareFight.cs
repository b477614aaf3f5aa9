/*
 * Builds the pre-fight screen. Here the player picks up to two of the current chicken's weapons
 * and views the opponent's weapons and abilities before starting a fight. InitInterface creates
 * name, level and viewer previews for both chickens. EndInitInterface then fills the weapon,
 * ability and potion clips, and it expects InitButton to have stored every arrow button in
 * m_arrowLeft and m_arrowRight. Each weapon arrow carries an arrow_button_config whose index picks
 * the group handled by onBtnArrow, while the red arrows page the player's abilities eight at a
 * time. OnBtnFight copies the selection into both chickens' fight weapons and launches the fight
 * for the current flow.
 */
using System.Collections.Generic;

using UnityEngine;

using BulkyPix.Unity;

public class MenuPrepareFight : MenuBase 
{
	const string BTN_FIGHT = "btn_combat_go";
	const string BTN_WEAPON_01_L = "btn_fleche_blue_left";
	const string BTN_WEAPON_01_R = "btn_fleche_blue_right";
	const string BTN_WEAPON_02_L = "btn_fleche_blue_left01";
	const string BTN_WEAPON_02_R = "btn_fleche_blue_right01";
	const string BTN_WEAPON_03_L = "btn_fleche_blue_left02";
	const string BTN_WEAPON_03_R = "btn_fleche_blue_right02";	
	const string BTN_WEAPON_04_L = "btn_fleche_blue_left03";
	const string BTN_WEAPON_04_R = "btn_fleche_blue_right03";
	const string BTN_COMP_01_L = "btn_fleche_blue_left04";
	const string BTN_COMP_01_R = "btn_fleche_blue_right04";

	const string LITTLE_POTION_1 = "mc_equip_potion01";
	const string LITTLE_POTION_2 = "mc_equip_potion02";
	const string LITTLE_POTION_3 = "mc_equip_potion03";
	const string WEAPON_01 = "mc_weapons_aperçu01";
	const string WEAPON_02 = "mc_weapons_aperçu02";
	const string WEAPON_03	= "mc_weapons_aperçu03";
	const string WEAPON_04 = "mc_weapons_aperçu04";
	const string CAPACITIES	= "mc_capacites";
    /// <summary>
    /// Serves both as the frame of the empty-hand weapon clip and as the value stored in a player
    /// weapon index when that slot has no weapon.
    /// </summary>
    const int    HAND_WEAPON_INDEX = 20;

	//FIRST MC WEAPON
	
	private UMovieClip m_weapon01;
	private UMovieClip m_weapon02;
	private UMovieClip m_weapon03;
	private UMovieClip m_weapon04;
	private UMovieClip m_oppCapacity;
	/// <summary>
	/// Eight ability slots, filled from the clips tagged mc_capacites01 to mc_capacites08.
	/// </summary>
	private UMovieClip[] m_currentCapacities = new UMovieClip[8];
	private ChickenPreview m_myChickenPreview;
	private List<int> m_currentChikenWeaponList;

	//SECOND MC WEAPON

	private ChickenPreview m_opponentPreview;
	private List<int> m_opponentChikenWeaponList;
	private List<int> m_opponentChikenAbilityList;
	/// <summary>
	/// Slots 0 to 4 hold arrows whose group index (1 to 5), parsed from the button name, minus one
	/// gives the slot; slot 5 holds the red ability paging arrows.
	/// </summary>
	private GUIButton[] m_arrowRight = new GUIButton[6];
	private GUIButton[] m_arrowLeft = new GUIButton[6];

    /// <summary>
    /// Positions in m_currentChikenWeaponList for the two player weapon slots. They start on the
    /// first two entries, and the arrow handlers skip the other slot's position when stepping.
    /// </summary>
    private int m_indexPlayerFirstWeapon  = 0;
    private int m_indexPlayerSecondWeapon = 1;

	private int m_indexOpponentWeapon  = 0;
	private int m_indexOpponentAbility = 0;

	/// <summary>
	/// While paging, this holds one past the last ability shown: 8 after the first page of a
	/// chicken with 20 abilities.
	/// </summary>
	private int m_curAbilityIndex;	
	/// <summary>
	/// Indexed by ability id to get the frame passed to SetState, so ids must fall within its 20
	/// entries.
	/// </summary>
	private int[] abilitiesFrameMapping = new int[] { 0, 7, 3, 9, 18, 17, 10, 11, 12, 13, 15, 8, 1, 6, 5, -1, 4, 2, 16, 14 };

	//ARROW BUTTON
	public class arrow_button_config
	{
		/// <summary>
		/// index selects the group in onBtnArrow and isLeft the direction; an instance is attached
		/// to each weapon arrow as its button parameter.
		/// </summary>
		public int index;
		public bool isLeft;
	};

	public MenuPrepareFight():base(GUIConstants.MenuType.WeaponSelection, "chicken_interface/CLIP_mc_ecran_selection_arme_prefab")
	{
		// The back target is fixed when the menu is constructed, from the fight flow active at
		// that moment.
		if (GUIManager.Instance.m_fightingFlow == GUIManager.fightFlow.FightFlowFriend)
		{         
			m_backMenu = GUIConstants.MenuType.FriendsPage;   
		}
		else
		{
			m_backMenu = GUIConstants.MenuType.FighterSelection;   			
		}
	}

	public override void PrepareCloseInterface ()
	{
		// Release runs on both close paths; because it nulls each preview after releasing it, the
		// second call does nothing.
		Release ();
		base.PrepareCloseInterface ();
	}

	public override void CloseInterface ()
	{
		Release ();
		base.CloseInterface ();
	}

	void Release ()
	{
		if (m_myChickenPreview != null)
		{
			m_myChickenPreview.Release ();
			m_myChickenPreview = null;
		}
		if (m_opponentPreview != null)
		{
			m_opponentPreview.Release ();
			m_opponentPreview = null;
		}
	}

	public void Awake()
	{
		base.Awake ();
	}

	public override void SetParams(params object[] parameters)
	{

	}
	
	protected override void InitInterface()
	{
		base.InitInterface ();

		m_myChickenPreview = new ChickenPreview (ChickenManager.Instance.CurrentChicken);
		m_myChickenPreview.SetClipName (m_movieClip, "mc_txt_name_poulet");
		m_myChickenPreview.SetClipLevel (m_movieClip, "mc_txt_level");
		// The player and opponent previews write to separate name, level and viewer clips.
		m_myChickenPreview.SetClipChickenViewer (guiMovieClip, "mc_fake_poulet", false);

		m_opponentPreview = new ChickenPreview (ChickenManager.Instance.Opponent);
		m_opponentPreview.SetClipName (m_movieClip, "mc_txt_name_poulet02");
		m_opponentPreview.SetClipLevel (m_movieClip, "mc_txt_level02");
		m_opponentPreview.SetClipChickenViewer (guiMovieClip, "mc_fake_poulet02", false);
		// Only a real opponent viewer is flipped; a viewer named "noChicken" is left as is.
		if ((m_opponentPreview.chickenViewer != null) && (m_opponentPreview.chickenViewer.name != "noChicken"))
		{
			m_opponentPreview.chickenViewer.SetFlipped (true);
		}
	}


	/// <summary>
	/// Sets visibility on entries of m_arrowLeft and m_arrowRight, so InitButton must have
	/// registered the arrow buttons before this runs.
	/// </summary>
	protected override void EndInitInterface()
	{
		base.EndInitInterface ();

		int		frameValue = 0;

		//
		//INITIALIZE PLAYER WEAPONS
		//		
		{
			// The player's second weapon is drawn in the WEAPON_03 clip and the opponent's weapon
			// in WEAPON_02, matching arrow groups 3 and 2 that onBtnArrow uses for them.
			m_weapon01 = guiMovieClip.FindByTag(WEAPON_01) as UMovieClip;
			m_weapon02 = guiMovieClip.FindByTag(WEAPON_03) as UMovieClip;

			// Copies the chicken's weapon ids so the selection indexes work on a list of their
			// own.
			m_currentChikenWeaponList = new List<int>(ChickenManager.Instance.CurrentChicken.m_weapons);

			if (m_currentChikenWeaponList.Count > 0)
			{
				m_weapon01.Visible = true;
				frameValue = ChickenAccessoryManager.GetFrameForAccessorieById (m_currentChikenWeaponList[m_indexPlayerFirstWeapon]);
				m_weapon01.SetState (frameValue);
			}
			else
			{
                    //No Weapon , Index 20
                m_weapon01.SetState(HAND_WEAPON_INDEX);
			}
			// With two or more weapons, the first slot's right arrow and the second slot's left
			// arrow are shown and the second slot previews entry 1. The second slot's right arrow
			// is shown only if a third weapon exists.
			if (m_currentChikenWeaponList.Count > 1)
			{
				m_arrowRight[0].Visible = true;		
				m_arrowLeft[2].Visible = true;
				if (m_currentChikenWeaponList.Count > 2)
				{
					m_arrowRight[2].Visible = true;		
				}
				m_weapon02.Visible = true;	
				frameValue = ChickenAccessoryManager.GetFrameForAccessorieById (m_currentChikenWeaponList[m_indexPlayerSecondWeapon]);
				m_weapon02.SetState (frameValue);
			}
			else
			{
				m_weapon02.SetState(HAND_WEAPON_INDEX);
			}
		}
			
		//
		//INITIALIZE OPPONENT WEAPONS
		//
		{
			m_weapon03	= guiMovieClip.FindByTag(WEAPON_02) as UMovieClip;

			// OnBtnFight later gives the opponent every weapon in this list; the index here only
			// chooses which one is previewed.
			m_opponentChikenWeaponList = new List<int>(ChickenManager.Instance.Opponent.m_weapons);

			if (m_opponentChikenWeaponList.Count > 0)
			{
				m_weapon03.Visible = true;
				frameValue = ChickenAccessoryManager.GetFrameForAccessorieById (m_opponentChikenWeaponList[m_indexOpponentWeapon]);
				m_weapon03.SetState (frameValue);
			}
			else
			{
                //No Weapon , Index 20
                m_weapon03.SetState(HAND_WEAPON_INDEX);
			}
			if (m_opponentChikenWeaponList.Count > 1)
			{
				m_arrowRight[1].Visible = true;						
			}
        }

		//
		//INITIALIZE OPPONENT ABILITIES
		//
		{
			Dictionary<int, ChickenAbility>.Enumerator abilityEnum;

			m_opponentChikenAbilityList = new List<int>();
			m_oppCapacity = guiMovieClip.FindByTag(CAPACITIES) as UMovieClip;

			string sAbilityIndex;
            sAbilityIndex = "01";

			// Ability keys are collected in dictionary enumeration order, which is also the order
			// the opponent ability arrows step through.
			if (ChickenManager.Instance.Opponent.m_Abilities.Count > 0)
			{
				if (ChickenManager.Instance.Opponent.m_Abilities.Count > 1)
				{
					m_arrowRight[3].Visible = true;
				}
				abilityEnum = ChickenManager.Instance.Opponent.m_Abilities.GetEnumerator ();
				while (abilityEnum.MoveNext ())
				{
					m_opponentChikenAbilityList.Add (abilityEnum.Current.Key);
				}
				// Keys below 10 get a leading zero, so key 7 selects state "capacite07" and key 12
				// selects "capacite12".
				sAbilityIndex = System.Convert.ToString (m_opponentChikenAbilityList [0]);
				if (m_opponentChikenAbilityList [m_indexOpponentAbility] < 10)
				{
					sAbilityIndex = "0" + sAbilityIndex;
				}
				m_oppCapacity.SetState ("capacite" + sAbilityIndex);
				m_oppCapacity.Visible = true;
			}
			else
			{
				m_oppCapacity.Visible = false;
			}
		}

        //
        //DISPLAY CHICKEN ABILITIES
        //
        {
            // All eight slots are hidden first, so a chicken with fewer abilities leaves the
            // remaining slots empty.
            for (int i = 0; i < 8; i++)
            {
                m_currentCapacities[i] = guiMovieClip.FindByTag("mc_capacites0" + System.Convert.ToString(i + 1)) as UMovieClip;
                m_currentCapacities[i].Visible = false;
            }

            // Paging arrows appear only when there are more abilities than slots.
            if (ChickenManager.Instance.CurrentChicken.m_Abilities.Count > 8)
            {
                m_arrowLeft[5].Visible = true;
                m_arrowRight[5].Visible = true;
            }

            // After this loop m_curAbilityIndex holds how many abilities are shown, up to 8, which
            // the paging handlers treat as the next page start.
            m_curAbilityIndex = 0;
			Dictionary<int, ChickenAbility>.Enumerator abilityEnum = ChickenManager.Instance.CurrentChicken.m_Abilities.GetEnumerator();
            while (abilityEnum.MoveNext())
            {
                m_currentCapacities[m_curAbilityIndex].Visible = true;
                string abilityName = abilityEnum.Current.Value.m_name;
                m_currentCapacities[m_curAbilityIndex].SetState(abilitiesFrameMapping[abilityEnum.Current.Value.m_id]);
                m_curAbilityIndex++;

                if (m_curAbilityIndex >= 8)
                {
                    break;
                }
            }
        }

		//
		//INITIALIZE PLAYER POTIONS
		//

		m_littlePotion = new UMovieClip[3];
		// The three potion clips are looked up by tag and stored before UpdateLittlePotion is
		// called.
		m_littlePotion[0] = guiMovieClip.FindByTag(LITTLE_POTION_1) as UMovieClip;
		m_littlePotion[1] = guiMovieClip.FindByTag(LITTLE_POTION_2) as UMovieClip;
		m_littlePotion[2] = guiMovieClip.FindByTag(LITTLE_POTION_3) as UMovieClip;

		UpdateLittlePotion ();
	}

	protected override void InitButtons()
	{
		base.InitButtons ();
	}

	/// <summary>
	/// Registers the fight button and every arrow. Red arrows become the hidden ability paging
	/// arrows in slot 5. Every other arrow is hidden, given a group index parsed from its name, and
	/// routed to onBtnArrow.
	/// </summary>
	protected override void InitButton(GUIButton _button)
	{  
		arrow_button_config	btnConfig = null;

		base.InitButton (_button);

		if (_button == null)
		{
			return;
		}
		
		switch (_button.buttonName)
		{
		case BTN_FIGHT:
			_button.SetCallBack (OnBtnFight, null, null, null, null);
            break;
		}

		if (_button.buttonName.Contains("fleche"))
		{
			if (_button.buttonName.Contains("red_left"))
			{
				m_arrowLeft[5] = _button;
                m_arrowLeft[5].Visible = false;
                _button.SetCallBack(OnBtnCapacityLeft, null, null, null, null);
                return;
            }

            if (_button.buttonName.Contains("red_right"))
            {
                m_arrowRight[5] = _button;
                m_arrowRight[5].Visible = false;
                _button.SetCallBack(OnBtnCapacityRight, null, null, null, null);
                return;
            }

            btnConfig = new arrow_button_config();
			_button.Visible = false;
			btnConfig.isLeft = _button.buttonName.Contains("left");
			//get index;
			int pos = _button.buttonName.LastIndexOf("0");
			// The digit after the last '0' gives the group. btn_fleche_blue_left has no '0' and is
			// group 1, left01 is group 2, and left04 is group 5, stored at group minus one.
			if (pos == -1)
			{
				btnConfig.index = 1;
			}
			else
			{
				string strIndex = _button.buttonName.Substring(pos + 1, 1);
				btnConfig.index = System.Convert.ToInt32(strIndex) + 1;
			}
			if (btnConfig.isLeft)
			{
				m_arrowLeft [btnConfig.index - 1] = _button;
			}
			else
			{
				m_arrowRight [btnConfig.index - 1] = _button;
			}
			_button.SetParam (btnConfig);
			_button.SetCallBack (onBtnArrow, null, null, null, null);
		}
	}

	/// <summary>
	/// Rebuilds both chickens' fight weapons from the current selection, then starts the fight
	/// according to the fight flow. Flows other than alone and friend only get the weapon setup.
	/// </summary>
	bool OnBtnFight(GUIButton _button)
	{
        ChickenManager.Instance.CurrentChicken.ClearFightWeapons();
		// A slot holding HAND_WEAPON_INDEX adds no weapon for that slot.
		if (m_currentChikenWeaponList.Count > 0 && m_indexPlayerFirstWeapon != HAND_WEAPON_INDEX)
		{
			ChickenManager.Instance.CurrentChicken.AddFightWeapon (m_currentChikenWeaponList[m_indexPlayerFirstWeapon]);
		}
		if (m_currentChikenWeaponList.Count > 1 && m_indexPlayerSecondWeapon != HAND_WEAPON_INDEX)
		{
			ChickenManager.Instance.CurrentChicken.AddFightWeapon (m_currentChikenWeaponList[m_indexPlayerSecondWeapon]);
		}

		ChickenManager.Instance.Opponent.ClearFightWeapons();
		// The opponent fights with every weapon in its list, whatever is currently previewed.
		foreach (int idWeapon in m_opponentChikenWeaponList)
		{
			ChickenManager.Instance.Opponent.AddFightWeapon (idWeapon);
		}
		switch (GUIManager.Instance.m_fightingFlow)
		{
		case GUIManager.fightFlow.FightFlowAlone:
			SelectOpponent.Instance.ValidateOpponent (FightType.NONE);
			break;
		case GUIManager.fightFlow.FightFlowFriend:
			// Friend fights pass the two stored flow values and the player's fight weapons; a
			// death friend fight uses the death launch and any other friend fight uses the battle
			// launch.
			if (SelectOpponent.Instance._currentFightType == FightType.DEATH_FRIENDS)
			{
				FriendsManager.Instance.BulkyDeathLaunch (GUIManager.Instance.m_fightFlowData[0], GUIManager.Instance.m_fightFlowData[1], ChickenManager.Instance.CurrentChicken.m_fightWeapons);
			}
			else
			{
				FriendsManager.Instance.BulkyBattleLaunch (GUIManager.Instance.m_fightFlowData[0], GUIManager.Instance.m_fightFlowData[1], ChickenManager.Instance.CurrentChicken.m_fightWeapons);
			}
			break;
		}
		return true;
	}

	/// <summary>
	/// Shows or hides the four player weapon arrows from the two indexes. A left arrow is shown
	/// unless its slot is already empty hand. A right arrow is shown when a later entry is free:
	/// with 3 weapons, first on 1 and second on 2, the first slot's right arrow is hidden because
	/// entry 2 is taken.
	/// </summary>
	private void updateWeaponChoicesArrows()
	{
		//PLAYER FIRST WEAPON

        //ARROW LEFT FIRST CHIKEN WEAPON
		if (m_currentChikenWeaponList.Count > 0)
        {
            if (m_indexPlayerFirstWeapon != HAND_WEAPON_INDEX)
            {
                m_arrowLeft[0].Visible = true;
            }
            else
            {
                m_arrowLeft[0].Visible = false;
            }
        }
        else
        {
            m_arrowLeft[0].Visible = false;
        }
		
		//ARROW RIGHT FIRST CHIKEN WEAPON
		if (m_currentChikenWeaponList.Count > 0)
        {
			if (   (m_indexPlayerFirstWeapon == HAND_WEAPON_INDEX) 
			    || (m_indexPlayerFirstWeapon < (m_currentChikenWeaponList.Count - 2))
			    || ((m_indexPlayerFirstWeapon == (m_currentChikenWeaponList.Count - 2))
			    && (m_indexPlayerSecondWeapon != (m_currentChikenWeaponList.Count - 1))))
			{
                m_arrowRight[0].Visible = true;
            }
            else
            {
                m_arrowRight[0].Visible = false;
            }
        }
        else
        {
            m_arrowRight[0].Visible = false;
        }

		//PLAYER SECOND WEAPON
		
		//ARROW LEFT SECOND CHIKEN WEAPON
		if (m_currentChikenWeaponList.Count > 1)
        {
            if (m_indexPlayerSecondWeapon != HAND_WEAPON_INDEX)
            {
                m_arrowLeft[2].Visible = true;
            }
            else
            {
                m_arrowLeft[2].Visible = false;
            }
        }
        else
        {
            m_arrowLeft[2].Visible = false;
        }

        //ARROW RIGHT SECOND CHIKEN WEAPON
        if (m_currentChikenWeaponList.Count > 1)
        {
			if ((m_indexPlayerSecondWeapon == HAND_WEAPON_INDEX)
			    || (m_indexPlayerSecondWeapon < (m_currentChikenWeaponList.Count - 2))
			    || ((m_indexPlayerSecondWeapon == (m_currentChikenWeaponList.Count - 2))
			    && (m_indexPlayerFirstWeapon != (m_currentChikenWeaponList.Count - 1))))
			{
                m_arrowRight[2].Visible = true;
            }
            else
            {
                m_arrowRight[2].Visible = false;
            }
        }
        else
        {
            m_arrowRight[2].Visible = false;
        }
    }

	/// <summary>
	/// Steps one arrow group and redraws its clip: group 1 is the player's first weapon, 2 the
	/// opponent's previewed weapon, 3 the player's second weapon, and 4 the opponent's ability.
	/// Other groups change nothing.
	/// </summary>
	bool onBtnArrow(GUIButton _button)
	{
		arrow_button_config btnConfig = (arrow_button_config)_button.GetParam();
		int		frameValue = 0;			

		int numWeaponChickenOne = m_currentChikenWeaponList.Count;
		int numWeaponChickenTwo = m_opponentChikenWeaponList.Count;   
		switch (btnConfig.index)
		{
			case 1:
				if (btnConfig.isLeft)
				{
                    // Stepping left skips the other slot's index and drops below 0 to empty hand.
                    // With first on 1 and second on 0, first goes to 0, then -1, then
                    // HAND_WEAPON_INDEX.
                    m_indexPlayerFirstWeapon--;
                    if (m_indexPlayerFirstWeapon != HAND_WEAPON_INDEX)
                    {
                        if (m_indexPlayerFirstWeapon == m_indexPlayerSecondWeapon)
                        {
                            m_indexPlayerFirstWeapon--;
                        }
                    }
					if (m_indexPlayerFirstWeapon < 0)
                    {
                        m_indexPlayerFirstWeapon = HAND_WEAPON_INDEX;
                    }
                }
				else
				{
					int prevIndexFirstWeapon = m_indexPlayerFirstWeapon;
					if (m_indexPlayerFirstWeapon == HAND_WEAPON_INDEX)
					{
						// From empty hand, stepping right restarts at entry 0.
						m_indexPlayerFirstWeapon = 0;
					}
					else
					{
						m_indexPlayerFirstWeapon++;
					}
					// Stepping right also skips the other weapon's index, then is clamped to the
					// last entry. If the clamp lands back on weapon two's index, weapon one stays
					// where it was.
					if (m_indexPlayerFirstWeapon == m_indexPlayerSecondWeapon)
					{
						m_indexPlayerFirstWeapon++;
					}
					// With 3 weapons, first on 0 and second on 1: the step gives 1, the skip gives
					// 2 and the clamp keeps 2, so first ends on 2.
					if (m_indexPlayerFirstWeapon >= numWeaponChickenOne - 1)
					{
						m_indexPlayerFirstWeapon = numWeaponChickenOne - 1;
					}
					if (m_indexPlayerFirstWeapon == m_indexPlayerSecondWeapon)
					{
						m_indexPlayerFirstWeapon = prevIndexFirstWeapon;
					}
				}
                // HAND_WEAPON_INDEX is not a list position, so it is used directly as the frame
                // instead of being looked up.
                if (m_indexPlayerFirstWeapon == HAND_WEAPON_INDEX)
                {
                    m_weapon01.SetState(HAND_WEAPON_INDEX);
                }
                else
                {
                    frameValue = ChickenAccessoryManager.GetFrameForAccessorieById(m_currentChikenWeaponList[m_indexPlayerFirstWeapon]);
				    m_weapon01.SetState(frameValue);
				}
				updateWeaponChoicesArrows();
				break;
			case 2:
				if (btnConfig.isLeft)
				{
					// The opponent weapon arrows are toggled here: moving one way always re-shows
					// the opposite arrow and hides the arrow that reached the end.
					m_arrowRight [1].Visible = true;
					
					m_indexOpponentWeapon--;
					if (m_indexOpponentWeapon <= 0)
					{
						m_arrowLeft [1].Visible = false;
						m_indexOpponentWeapon = 0;
					}
				} 
				else 
				{
					m_arrowLeft [1].Visible = true;
					
					m_indexOpponentWeapon++;
					if (m_indexOpponentWeapon >= numWeaponChickenTwo - 1)
					{
						m_indexOpponentWeapon = numWeaponChickenTwo - 1;
						m_arrowRight [1].Visible = false;
					}
				}
				frameValue = ChickenAccessoryManager.GetFrameForAccessorieById (m_opponentChikenWeaponList[m_indexOpponentWeapon]);
				m_weapon03.SetState (frameValue);
				break;
			case 3:
                if (btnConfig.isLeft)
                {
                    // Mirrors group 1 for the second slot, skipping the first slot's index and
                    // falling to empty hand below 0.
                    m_indexPlayerSecondWeapon--;
                    if (m_indexPlayerSecondWeapon != HAND_WEAPON_INDEX)
                    {
                        if (m_indexPlayerFirstWeapon == m_indexPlayerSecondWeapon)
                        {
                            m_indexPlayerSecondWeapon--;
                        }
                    }
					if (m_indexPlayerSecondWeapon < 0)
                    {
                        m_indexPlayerSecondWeapon = HAND_WEAPON_INDEX;
                    }
                }
				else
				{
                    if (m_indexPlayerSecondWeapon == HAND_WEAPON_INDEX)
                    {
                        m_indexPlayerSecondWeapon = 0;
                    }
                    else
                    {
                        m_indexPlayerSecondWeapon++;
                    }
					// From empty hand with 3 weapons and first on 0: the step gives 0, the skip
					// gives 1 and the clamp leaves 1.
					if (m_indexPlayerFirstWeapon == m_indexPlayerSecondWeapon)
					{
						m_indexPlayerSecondWeapon++;
					}
					if (m_indexPlayerSecondWeapon >= numWeaponChickenOne - 1)
					{
						m_indexPlayerSecondWeapon = numWeaponChickenOne - 1;
					}
				}

                if (m_indexPlayerSecondWeapon == HAND_WEAPON_INDEX)
                {
                    m_weapon02.SetState(HAND_WEAPON_INDEX);
                }
                else
                {
                    frameValue = ChickenAccessoryManager.GetFrameForAccessorieById(m_currentChikenWeaponList[m_indexPlayerSecondWeapon]);
				    m_weapon02.SetState(frameValue);
				}
				updateWeaponChoicesArrows();
				break;
			case 4:
				if (btnConfig.isLeft)
				{
					// Same arrow pattern as the opponent weapons, applied to the opponent ability
					// list.
					m_arrowRight [3].Visible = true;
					
					m_indexOpponentAbility--;
					if (m_indexOpponentAbility <= 0)
					{
						m_indexOpponentAbility = 0;
						m_arrowLeft [3].Visible = false;
					}
				} 
				else 
				{
					m_arrowLeft [3].Visible = true;
					
					m_indexOpponentAbility++;
					if (m_indexOpponentAbility >= m_opponentChikenAbilityList.Count - 1)
					{
						m_indexOpponentAbility = m_opponentChikenAbilityList.Count - 1;
						m_arrowRight [3].Visible = false;
					}
				}
				string sAbilityIndex;
				// Uses the same zero-padded "capacite" state naming as EndInitInterface.
				sAbilityIndex = System.Convert.ToString (m_opponentChikenAbilityList [m_indexOpponentAbility]);
				if (m_opponentChikenAbilityList [m_indexOpponentAbility] < 10)
				{
					sAbilityIndex = "0" + sAbilityIndex;
				}
				m_oppCapacity.SetState ("capacite" + sAbilityIndex);
				break;
		}
		return true;
	}


    /// <summary>
    /// Shows the previous page of eight abilities. m_curAbilityIndex is one past the last ability
    /// shown, so subtracting 9 lands inside the previous page and the loop rounds down to its
    /// start. With 20 abilities and 16 to 19 shown, 20 becomes 11 then 8, page 8 to 15 is shown,
    /// and the index becomes 16. At 8 or less nothing happens.
    /// </summary>
    bool OnBtnCapacityLeft(GUIButton _button)
    {
        if (m_curAbilityIndex > 8)
        {
			Dictionary<int, ChickenAbility>.Enumerator abilityEnum;
            int localIndex = 0;
            m_curAbilityIndex = m_curAbilityIndex - 8 - 1;
            while (m_curAbilityIndex > 0 && m_curAbilityIndex % 8 != 0)
            {
                m_curAbilityIndex--;
            }
            for (int i = 0; i < 8; i++)
            {
				m_currentCapacities[i].Visible = false;
            }
			abilityEnum = ChickenManager.Instance.CurrentChicken.m_Abilities.GetEnumerator();
			while (abilityEnum.MoveNext())
            {
                // Entries before the page start are skipped but still counted, so each slot
                // position is localIndex minus the page start.
                if (localIndex >= m_curAbilityIndex)
                {
                    m_currentCapacities[localIndex - m_curAbilityIndex].Visible = true;
                    string abilityName = abilityEnum.Current.Value.m_name;
 					m_currentCapacities[localIndex - m_curAbilityIndex].SetState(abilitiesFrameMapping[abilityEnum.Current.Value.m_id]);
				}
                localIndex++;

                if (localIndex >= m_curAbilityIndex + 8)
                {
                    break;
                }
            }
            // Sets m_curAbilityIndex to localIndex, one past the last ability drawn.
            m_curAbilityIndex += localIndex - m_curAbilityIndex;
		}
        return true;
    }

    /// <summary>
    /// Shows up to eight abilities starting at m_curAbilityIndex, then moves the index past them.
    /// With 20 abilities, 8 shows 8 to 15 and becomes 16, and 16 shows 16 to 19 and becomes 20,
    /// after which the button does nothing.
    /// </summary>
    bool OnBtnCapacityRight(GUIButton _button)
    {
		if (m_curAbilityIndex < ChickenManager.Instance.CurrentChicken.m_Abilities.Count)
        {
			Dictionary<int, ChickenAbility>.Enumerator abilityEnum;
            int localIndex = 0;
            for (int i = 0; i < 8; i++)
            {
                m_currentCapacities[i].Visible = false;
			}
			abilityEnum = ChickenManager.Instance.CurrentChicken.m_Abilities.GetEnumerator();
			while (abilityEnum.MoveNext())
            {
                if (localIndex >= m_curAbilityIndex)
                {
                    m_currentCapacities[localIndex - m_curAbilityIndex].Visible = true;
                    string abilityName = abilityEnum.Current.Value.m_name;
					m_currentCapacities[localIndex - m_curAbilityIndex].SetState(abilitiesFrameMapping[abilityEnum.Current.Value.m_id]);
				}
                localIndex++;

                if (localIndex >= m_curAbilityIndex + 8)
                {
                    break;
                }
            }
            m_curAbilityIndex += localIndex - m_curAbilityIndex;
        }
        return true;
    }

	/// <summary>
	/// Opens the menu stored as the button's parameter; the parameter must be a
	/// GUIConstants.MenuType or the cast throws.
	/// </summary>
	bool OnGoToPage(GUIButton _button)
	{
		GUIConstants.MenuType	lTarget;

		lTarget = (GUIConstants.MenuType)_button.GetParam ();
		GUIManager.GotoMenu (lTarget);
		return true;
	}

	public override void Refresh ()
	{
		base.Refresh ();

		// Only the player's preview is refreshed; the opponent preview is left as built.
		if (m_myChickenPreview != null)
		{
			m_myChickenPreview.RefreshPreview ();
		}
	}
}
