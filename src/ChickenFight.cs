/*
 * Simulates a whole two-chicken fight up front, writes every turn into an XML document, and then
 * replays that document as an animated fight. GenerateFight prepares both chickens and calls
 * GenerateActions, which repeats ability checks, DeterminateAttDef and ValueHits until one side's
 * current HP reaches zero. It then serializes each action through WriteAction and either returns
 * the parsed document (bluetooth) or passes it to StartFight. StartFight resets the static HP and
 * action fields and starts the ReadFight coroutine. ReadFight sets m_state and polls until
 * animation code elsewhere puts it back to WAITING, through ChickenReady, CanLaunchFight or
 * HitPerformed. Most fight state is static, so other components read it directly or through
 * Instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Text;
using BulkyPix.Unity;
using UnityEngine;

/// <summary>
/// Unity component driving both fight generation and fight replay; Awake stores the latest instance
/// in the static m_instance returned by Instance.
/// </summary>
public class ChickenFight : MonoBehaviour {
	
	/// <summary>
	/// Applied in ValueHits when the hitting chicken is ChickenManager's CurrentChicken and the
	/// fire potion is on: to the weapon hit term for weapons whose subtype is not 0, and again to
	/// the final hit.
	/// </summary>
	public const float POTION_FIRE_FACTOR = 1.5f;
	public const float POTION_HULK_DAMAGE_FACTOR = 1.5f;
	/// <summary>
	/// Cuts damage taken by CurrentChicken while the hulk potion is on; the result is truncated, so
	/// a hit of 10 becomes 7.
	/// </summary>
	public const float POTION_HULK_REDUCTION_FACTOR = 0.75f;

	/// <summary>
	/// Displayed HP of the player and the opponent during replay: set to full HP in StartFight,
	/// changed by HitPerformed and resurrection, and used by the HUD bars and the end-of-fight win
	/// test (m_HP &gt; 0).
	/// </summary>
	public static int m_HP = 0;
	public static int m_opp_HP = 0;
	/// <summary>
	/// Start equal to the full HP in StartFight; the losing flags below are reset there too.
	/// </summary>
	public static float m_lossHP = 0;
	public static float m_opp_lossHP = 0;
	public static bool m_losingHP = false;
	public static bool m_opp_losingHP = false;
	/// <summary>
	/// Reset by GenerateActions and StartFight and set once one of the delayed end coroutines has
	/// reported EndBattle, which stops any other from reporting again.
	/// </summary>
	public static bool m_isFightOver = false;
	/// <summary>
	/// Holds "attaque" for the side whose action is being replayed and an empty string for the
	/// other; HitPerformed uses it to decide which displayed HP a hit changes.
	/// </summary>
	public static string m_action = "start";
	public static string m_opp_action = "start";

	public bool m_hit = false;
	public bool m_opp_hit = false;
	public bool m_dodge = false;
	public bool m_opp_dodge = false;
	public bool m_double = false;
	public bool m_opp_double = false;

	public bool loaded = false;

	public Texture2D XPImage;
	public Texture2D FeatherImage;
	public Texture2D EggImage;

	public MEPage m_needCreationChicken;
	public MEPage			m_mainPage;
	public MEPage			m_loadingPage;
	public MEPage			m_loadingFightPage;
	public MEPage			m_fightingPage;
	MEPage		m_ArenaPage;

	public AudioClip m_menuMusic;
	public AudioClip m_BattleMusic;

	public static System.Action m_callBackEndFight;

	/// Last Bonus
	FightBenefits m_lastBonus = null;

	/// Current Linked Attack
	public Attack currentAttack;
	/// Current Linked Defense
	public Defense currentDefense;
	/// Current linked Ability
	public ChickenAbility m_currentCapacity = null;
	/// Current Linked Special Attacks
	public List<Attack> currentSpecialAttacks = new List<Attack>();
	/// Current linked Special Defense
	public List<Defense> currentSpecialDefense = new List<Defense>();
	/// soundLinker
	public LinkSoundAttack m_soundLinker = null;

	/// <summary>
	/// Handshake between ReadFight and the animation code: ReadFight sets a state such as START or
	/// Chicken_1_Attack and waits until something else sets WAITING again.
	/// </summary>
	public static FightingStates m_state = FightingStates.FREE;
	/// <summary>
	/// Weapon change to show for the current attack: WEAPON_OUT when a new weapon id appears,
	/// WEAPON_IN when the player's weapon is put away, and NONE again after each attack.
	/// </summary>
	public static FightingWeaponStats m_adds = FightingWeaponStats.NONE;

	/// VSPanel
	public GUITexture VSPanel;

	static public ChickenFight m_instance = null;

	public static ChickenFight Instance {
		get {
			return m_instance;
		}
	}

	/// <summary>
	/// fight_id (0 or 1) of the local player's chicken inside the replayed XML; ReadFight compares
	/// each action's fighter attribute with it to pick the player or opponent branch.
	/// </summary>
	public int m_chickenPlayer;
	public static XmlDocument m_xmlFight;

	/// <summary>
	/// Resurrection flags, index 0 for the player and 1 for the opponent. Both GenerateActions and
	/// ReadFight fill them the same way (only the player, and only with the resurrect potion on),
	/// so the simulation and the replay agree.
	/// </summary>
	bool[] m_canResurrectTab = new bool[2];
	/// <summary>
	/// True while fight XML is being produced or loaded; GenerateFight clears it once the document
	/// is written, and ReadFight sets it again.
	/// </summary>
	public static bool m_waitForXml = true;

	/// ///////////////////////// ///
	/// Fight / Xml serialization ///
	/// ///////////////////////// ///
	public void Awake() {
		// Registers this component as the singleton and resets the waiting flag and state before
		// any fight starts.
		m_instance = this;
		m_waitForXml = true;
		m_state = FightingStates.FREE;
		ChickenAbilityManager.Start();
		// Centres the VS panel horizontally on its own position, a quarter of the screen wide and
		// tall; for 800x600 the inset is (-100, 150, 200, 150).
		if (VSPanel != null)
			VSPanel.pixelInset = new Rect(-Screen.width / 8, Screen.height / 2 - Screen.height / 4, Screen.width / 4, Screen.height / 4);
	}

	/// <summary>
	/// Number of hint texts; DefineHint appends a random index from 0 up to but not including this
	/// count.
	/// </summary>
	static int NB_TRUCS_ASTUCES = 2;
	static string	m_Hint;

	/// <summary>
	/// Writes one element per action. A start action becomes "start" with fighter, an optional
	/// weapon (omitted when -1 or lower) and ability children. An end action becomes "end" with
	/// abilities, followed by a sibling "benef" element holding the rewards. Any other action
	/// becomes "action" with one "attack" child per hit, carrying the defense as an int, the
	/// damage, the target's HP after the hit and the abilities that hit triggered. The three
	/// parallel lists are read by index, so they must each hold nbAttack entries.
	/// </summary>
	public void WriteAction(XmlWriter a_writer, ChickenAction a_action, FightType a_type) {
		// start
		if (a_action.start) {
			// set action
			a_writer.WriteStartElement("start");
			// set fighter
			a_writer.WriteAttributeString("fighter", string.Empty + a_action.m_id_fighter);
			// set weapon
			if (a_action.m_weapon > -1) 
				a_writer.WriteAttributeString("weapon", string.Empty + a_action.m_weapon);
			// set abilities
			foreach (string ability in a_action.m_abilities) {
				// set ability
				a_writer.WriteStartElement("ability"); 
				// set ability id
				a_writer.WriteAttributeString("id", string.Empty + ability);
				// close ablity
				a_writer.WriteEndElement();
			}
			// close action
			a_writer.WriteEndElement();
		}
		// end
		else if (a_action.end) {
			// action end
			a_writer.WriteStartElement("end");
			// set fighter
			a_writer.WriteAttributeString("fighter", string.Empty + a_action.m_id_fighter);
			// set abilities
			foreach (string ability in a_action.m_abilities) {
				// set ability
				a_writer.WriteStartElement("ability");
				// set ability id
				a_writer.WriteAttributeString("id", string.Empty + ability);
				// close ablity
				a_writer.WriteEndElement();
			}
			// close action
			a_writer.WriteEndElement();

			// benef
			a_writer.WriteStartElement("benef");
			// Only fighter 0, the player side in GenerateActions, replaces m_lastBonus; the
			// opponent's end action leaves the stored benefits as they were.
			m_lastBonus = a_action.m_id_fighter == 0 ? new FightBenefits(a_action.m_benefits) : m_lastBonus;
			a_writer.WriteAttributeString("fighter", string.Empty + a_action.m_id_fighter);
			// These attribute names are the ones ReadFight parses back into a FightBenefits, so
			// renaming one here breaks the replay side.
			a_writer.WriteAttributeString("xp", string.Empty + a_action.m_benefits.m_xp);
			a_writer.WriteAttributeString("lowPrice", string.Empty + a_action.m_benefits.m_lowPrice);
			a_writer.WriteAttributeString("HighPrice", string.Empty + a_action.m_benefits.m_HighPrice);
			a_writer.WriteAttributeString("rip", string.Empty + a_action.m_benefits.m_rip);
			a_writer.WriteEndElement();
		}
		// default
		else {
			// set action
			a_writer.WriteStartElement("action");
			// set fighter
			a_writer.WriteAttributeString("fighter", string.Empty + a_action.m_id_fighter);
			// set weapon
			if (a_action.m_weapon > -1) 
				a_writer.WriteAttributeString("weapon", string.Empty + a_action.m_weapon);
			// set attacks
			for (int i = 0; i < a_action.nbAttack; i++) {
				// set attack
				a_writer.WriteStartElement("attack");
				// write defense
				a_writer.WriteAttributeString("defense", string.Empty + (int)a_action.m_defense[i]);
				// write damage
				a_writer.WriteAttributeString("damage", string.Empty + a_action.m_hits[i]);
				// write opponentHP
				a_writer.WriteAttributeString("opponentHP", string.Empty + a_action.m_opponentHP[i]);
				// set abilities opponent
				foreach (string abilityOpp in a_action.m_abilitiesOpponent[i]) {
					// set ability
					a_writer.WriteStartElement("abilityOpponent");
					// write ability name
					a_writer.WriteAttributeString("id", string.Empty + abilityOpp);
					// close ability
					a_writer.WriteEndElement();
				}
				// close attack
				a_writer.WriteEndElement();
			}
			// set abilities
			foreach (string ability in a_action.m_abilities) {
				// set ability
				a_writer.WriteStartElement("ability");
				// write ability name
				a_writer.WriteAttributeString("id", string.Empty + ability);
				// close ablity
				a_writer.WriteEndElement();
			}
			// close action
			a_writer.WriteEndElement();
		}
	}

	/// <summary>
	/// Initialize first action.
	/// </summary>
	/// <param name="a_chicken">current player's chicken.</param>
	/// <param name="a_opponent">current opponent's chicken.</param>
	/// <param name="a_id_fighter">player(0) or opponent (1).</param>
	/// <returns>The first ChickenAction.</returns>
	public ChickenAction FirstAction(Chicken a_chicken, Chicken a_opponent, int a_id_fighter) { 
		// Builds the opening action for one fighter; a_id_fighter also becomes the fighter
		// attribute that ReadFight compares with m_chickenPlayer.
		ChickenAction action = new ChickenAction();
		action.m_id_fighter = a_id_fighter;
		// The true argument marks this as the opening trigger check, and the returned ability ids
		// are written as children of "start".
		action.m_abilities = ChickenAbilityManager.CheckTriggerAbility(a_chicken, a_opponent, true);
		// Weapon use is initialised before CheckWeaponEquipment reads it to choose the opening
		// weapon.
		a_chicken.initFightWeaponUse();
		action.m_weapon = ChickenAccessoryManager.CheckWeaponEquipment(a_chicken);
		action.start = true;
		return action;
	}

	/// <summary>
	/// Initialize last action.
	/// </summary>
	/// <param name="a_chicken">current player's chicken.</param>
	/// <param name="a_opponent">current opponent's chicken.</param>
	/// <param name="a_id_fighter">player(0) or opponent (1).</param>
	/// <returns>The last ChickenAction.</returns>
	public ChickenAction LastAction(Chicken a_chicken, Chicken a_opponent, int a_id_fighter, bool a_win, FightType a_type) { 
		// Builds the closing action; the end-of-fight trigger check runs first and the rewards are
		// computed from this fighter's point of view with a_win.
		ChickenAction action = new ChickenAction();
		action.m_id_fighter = a_id_fighter;
		action.m_abilities = ChickenAbilityManager.CheckTriggerAbility(a_chicken, a_opponent, false, true);
		action.end = true;
		int coeffMulXP = ChickenManager.MultiplicatorXP;
		int coeffMulFeather = ChickenManager.MultiplicatorFeather;
		// desactivate special XP gain
		if (a_type == FightType.BLUETOOTH || a_type == FightType.DEATH_FRIENDS) {
			coeffMulXP = 1;
			coeffMulFeather = 1;
		}

		if (a_id_fighter == 0)
			action.m_benefits = new FightBenefits(a_chicken, a_opponent, a_win, a_type, coeffMulXP, coeffMulFeather);
		else
			action.m_benefits = new FightBenefits(a_chicken, a_opponent, a_win, a_type, coeffMulXP, coeffMulFeather);
		return action;
	}

	/// <summary>
	/// Determinates Attack and Defense for current action.
	/// </summary>
	/// <param name="a_action">Current ChickenAction.</param>
	/// <param name="a_chicken">current player's chicken.</param>
	/// <param name="a_opponent">current opponent's chicken.</param>
	public void DeterminateAttDef(ChickenAction a_action, Chicken a_chicken, Chicken a_opponent) {
		// Chance in percent of a second attack. Example: agility 10, weapon coeff 1 and no bonus
		// give min(5, 10) * ln(10), about 11.5. Agility 40 caps the first factor at 10 and gives
		// 10 * ln(40), about 36.9. The roll below passes when it is at or under this value.
		float chance2att = Mathf.Min(a_chicken.GetStat(ChickenStat.agility, true) / 2f, 10) * Mathf.Log(Mathf.Max(1, a_chicken.GetStat(ChickenStat.agility, true))) * a_chicken.actualWeapon.GetStat(AccessoryStat.coeff) + a_chicken.actualWeapon.getBonusWeapon(BonusWeapon.DOUBLE) + a_chicken.GetStat(ChickenStat.double_attack, true);
		if (UnityEngine.Random.Range(0.0f, 100.0f) <= chance2att)
			a_action.nbAttack = 2;
		else
			a_action.nbAttack = 1;

		if (a_action.nbAttack == 2) {
			// Each further attack is rolled with the base term divided twice by nbAttack*2, plus
			// the MULTIPLE bonus divided by nbAttack. With agility 10 and coeff 1 at nbAttack 2
			// this is 11.5/4/4, about 0.72 plus half the bonus, and it falls again after every
			// extra attack, which ends the loop.
			float chanceNatt = Mathf.Min(a_chicken.GetStat(ChickenStat.agility, true) / 2f, 10) * Mathf.Log(Mathf.Max(1, a_chicken.GetStat(ChickenStat.agility, true))) / (a_action.nbAttack * 2) * a_chicken.actualWeapon.GetStat(AccessoryStat.coeff) / (a_action.nbAttack * 2) + a_chicken.actualWeapon.getBonusWeapon(BonusWeapon.MULTIPLE) / a_action.nbAttack;
			while (UnityEngine.Random.Range(0.0f, 100.0f) <= chanceNatt) {
				a_action.nbAttack++;
				chanceNatt = Mathf.Min(a_chicken.GetStat(ChickenStat.agility, true) / 2f, 10) * Mathf.Log(Mathf.Max(1, a_chicken.GetStat(ChickenStat.agility, true))) / (a_action.nbAttack * 2)* a_chicken.actualWeapon.GetStat(AccessoryStat.coeff) / (a_action.nbAttack * 2) + a_chicken.actualWeapon.getBonusWeapon(BonusWeapon.MULTIPLE) / a_action.nbAttack;
			}
		}
	
		// One defense entry per attack from a single 0-100 roll, checked in order: the /20
		// threshold gives Counter, the /10 threshold gives CounterAttack, then Dodge, then Block
		// (baseChance plus the block stat), else None.
		for (int i = 0; i < a_action.nbAttack; i++) {
			float chanceAtt = UnityEngine.Random.Range(0.0f, 100.0f);
			// baseChance = 5 + (ln(1 + 5*max(0, agility gap)) + 5*ln(max(1, defender agility))) /
			// max(0.1, precision). With equal agility 10 and precision 1 this is 5 + 11.51 =
			// 16.51, giving counter 0.83, counter-attack 1.65, dodge 5.50 and block 16.51 before
			// bonuses.
			float baseChance = 5 + (Mathf.Log(1 + Mathf.Max(0, a_opponent.GetStat(ChickenStat.agility, true) - a_chicken.GetStat(ChickenStat.agility, true)) * 5) + Mathf.Log(Mathf.Max(1, a_opponent.GetStat(ChickenStat.agility, true)))  * 5) / Mathf.Max(0.1f, a_chicken.actualWeapon.GetStat(AccessoryStat.precision)) ; 
			float vuDodge = Mathf.Max(0, baseChance  / 3 + a_opponent.actualWeapon.getBonusWeapon(BonusWeapon.DODGE) + a_opponent.GetStat(ChickenStat.dodge, true) - a_chicken.GetStat(ChickenStat.undodge, true) );
			float vuCounter = baseChance  / 10 + a_opponent.actualWeapon.getBonusWeapon(BonusWeapon.COUNTER) + a_opponent.GetStat(ChickenStat.counter_attack, true);
			float vuCounter_attack = baseChance / 20 + a_opponent.actualWeapon.getBonusWeapon(BonusWeapon.COUNTER) + a_opponent.GetStat(ChickenStat.counter, true);
			if (chanceAtt <= vuCounter_attack) {
				a_action.m_defense.Add(Defense.Counter);
				continue;
			} else if (chanceAtt <= vuCounter) {
				a_action.nbAttack++;
				i++;
				a_action.m_defense.Add(Defense.None);
				a_action.m_defense.Add(Defense.CounterAttack);
				continue;
			} else if (chanceAtt <= vuDodge) {
				a_action.m_defense.Add(Defense.Dodge);
			} else if (chanceAtt <= baseChance + a_opponent.GetStat(ChickenStat.block, true)) {
				a_action.m_defense.Add(Defense.Block);
			} else
				a_action.m_defense.Add(Defense.None);
		}
	}

	/// <summary>
	/// Determinates values hits for current action.
	/// </summary>
	/// <param name="a_action">Current ChickenAction.</param>
	/// <param name="a_chicken">current player's chicken.</param>
	/// <param name="a_opponent">current opponent's chicken.</param>
	public void ValueHits (ChickenAction a_action, Chicken a_chicken, Chicken a_opponent) {
		// Produces exactly one hit per defense entry, so m_hits lines up with m_defense. Dodge
		// entries start at 0, and counter entries use the defender's strength and weapon against
		// the attacker's stamina.
		for (int i = 0; i < a_action.nbAttack; i++) {
			int tmpHit = 0;
			if (a_action.m_defense[i] != Defense.Dodge &&
			    a_action.m_defense[i] != Defense.Counter&&
			    a_action.m_defense[i] != Defense.CounterAttack) {
				int rnd = 0;
				// Five steps, where step r fires with chance 1/(r+1) and adds +1 or -1, so rnd
				// lies in -5..5 and is usually close to 0.
				for (int r = 1; r <= 5; r++)
					if (UnityEngine.Random.Range(0, r + 1) == r)
						rnd += UnityEngine.Random.Range(0, 2) > 0 ? 1 : -1;
				// Base hit is at least 1: 5 + max(strength/10, strength - defender stamina) + rnd.
				// With strength 20 and stamina 15 it is 5 + 5 + rnd, so 10 when rnd is 0.
				int hitTmp = (int)Mathf.Max(1 , 5 + Mathf.Max((a_chicken.GetStat(ChickenStat.strength, true) / 10f), (a_chicken.GetStat(ChickenStat.strength, true) - a_opponent.GetStat(ChickenStat.stamina, true))) + rnd);
				// hitTmp/(nbAttack*2) is integer division. With hitTmp 10, one attack and weapon
				// hit 6 against stamina 15: 5 + 3 + max(0, -4.5) truncates to 8.
				if ((int)a_chicken.actualWeapon.m_subType == 0)
					tmpHit = (int)(hitTmp / (a_action.nbAttack * 2) + a_chicken.actualWeapon.m_stats[AccessoryStat.hit] / 2f + Mathf.Max(0, (a_chicken.actualWeapon.m_stats[AccessoryStat.hit] - a_opponent.GetStat(ChickenStat.stamina, true)) / 2f));
				else {
					float coeff = 1;
					if (a_chicken == ChickenManager.Instance.CurrentChicken && MEProfile.IsPotionFireEnable)
						coeff = POTION_FIRE_FACTOR;
					float weaponHit = a_chicken.actualWeapon.m_stats[AccessoryStat.hit] ;
					tmpHit = (int)(hitTmp  / (a_action.nbAttack * 2) + a_chicken.actualWeapon.m_stats[AccessoryStat.hit] / 2f + Mathf.Max(0, (a_chicken.actualWeapon.m_stats[AccessoryStat.hit] * coeff - a_opponent.GetStat(ChickenStat.stamina, true)) / 2));
				}
				// Blocked hits are halved with integer division, so 8 becomes 4 and 7 becomes 3;
				// the potion factors are applied after this.
				if (a_action.m_defense[i] == Defense.Block)
					tmpHit /= 2;
				if (a_chicken == ChickenManager.Instance.CurrentChicken && MEProfile.IsPotionFireEnable)
					tmpHit = (int)(tmpHit * POTION_FIRE_FACTOR);
				if (a_opponent == ChickenManager.Instance.CurrentChicken && MEProfile.IsPotionHulkEnable)
					tmpHit = (int)(tmpHit * POTION_HULK_REDUCTION_FACTOR);
			} else if (a_action.m_defense[i] == Defense.Counter || a_action.m_defense[i] == Defense.CounterAttack) {
				int rnd = 0;
				for (int r = 1; r <= 5; r++)
					if (UnityEngine.Random.Range(0, r + 1) == r)
						rnd += UnityEngine.Random.Range(0, 2) > 0 ? 1 : -1;
				// Same formula with the roles swapped: the defender's strength and weapon against
				// the attacker's stamina. GenerateActions takes this hit off the attacker.
				int hitTmp = (int)Mathf.Max(1 , 5 + Mathf.Max((a_opponent.GetStat(ChickenStat.strength, true) / 10f), (a_opponent.GetStat(ChickenStat.strength, true) - a_chicken.GetStat(ChickenStat.stamina, true))) + rnd);
				if ((int)a_opponent.actualWeapon.m_subType == 0)
					tmpHit = (int)(hitTmp / (a_action.nbAttack * 2) + a_opponent.actualWeapon.m_stats[AccessoryStat.hit] / 2f + Mathf.Max(0, (a_opponent.actualWeapon.m_stats[AccessoryStat.hit] - a_chicken.GetStat(ChickenStat.stamina, true)) / 2f));
				else {
					float coeff = 1;
					if (a_opponent == ChickenManager.Instance.CurrentChicken && MEProfile.IsPotionFireEnable)
						coeff = POTION_FIRE_FACTOR;
					float weaponHit = a_opponent.actualWeapon.m_stats[AccessoryStat.hit];
					tmpHit = (int)(hitTmp / (a_action.nbAttack * 2) + a_opponent.actualWeapon.m_stats[AccessoryStat.hit] / 2f + Mathf.Max(0, (a_opponent.actualWeapon.m_stats[AccessoryStat.hit] * coeff - a_chicken.GetStat(ChickenStat.stamina, true)) / 2));
				}

				if (a_opponent == ChickenManager.Instance.CurrentChicken && MEProfile.IsPotionFireEnable)
					tmpHit = (int)(tmpHit * POTION_FIRE_FACTOR);
				if (a_chicken == ChickenManager.Instance.CurrentChicken && MEProfile.IsPotionHulkEnable)
					tmpHit = (int)(tmpHit * POTION_HULK_REDUCTION_FACTOR);
			}
			// Every entry, dodges included, then passes through the attacker's special attack
			// modifiers and then the defender's special defense modifiers, in that order.
			tmpHit = a_chicken.ApplySpecialAttacks(tmpHit, a_opponent, a_action.m_defense[i]);
			tmpHit = a_opponent.ApplySpecialDefenses(tmpHit, a_chicken, a_action.m_defense[i]);
			a_action.m_hits.Add(tmpHit);
		}
	}

	/// <summary>
	/// Generates the actions.
	/// </summary>
	/// <returns>The actions.</returns>
	/// <param name="a_chicken">Current player's chicken.</param>
	/// <param name="a_opponent">Current opponent's chicken.</param>
	public List<ChickenAction> GenerateActions(Chicken a_chicken, Chicken a_opponent, FightType a_type) {
		// Runs the whole fight on the chickens' live stats; HP losses are applied through m_buffs,
		// so PrepareForBattle and EndBattle in GenerateFight bracket this call.
		m_isFightOver = false;
		List<ChickenAction> actions = new List<ChickenAction>();
		int chance = a_chicken.GetStat(ChickenStat.speed, true) + a_opponent.GetStat(ChickenStat.speed, true);
		// The player opens only when strictly faster; equal speeds give the first action to the
		// opponent.
		int turn = a_chicken.GetStat(ChickenStat.speed, true) > a_opponent.GetStat(ChickenStat.speed, true) ? 0 : 1; // 0 = player, 1 = opponent
		int tmpTurn = turn;
		// Speeds are clamped to at least 1 because the stall chance divides by the other fighter's
		// speed.
		int playerSpeed = Mathf.Max(1, a_chicken.GetStat(ChickenStat.speed, true));
		int opponentSpeed = Mathf.Max(1, a_opponent.GetStat(ChickenStat.speed, true));

		int nbTour = 0;
		int nbStallement = 0;
		int nbRound = 0;
		bool hyperActif = false;

		// Only the player can resurrect, and only with the resurrect potion on; ReadFight sets the
		// same flags for the replay.
		m_canResurrectTab[0] = MEProfile.IsPotionResurectEnable;
		m_canResurrectTab[1] = false;

		 /// first action         
		actions.Add(FirstAction(a_chicken, a_opponent, 0));
		actions.Add(FirstAction(a_opponent, a_chicken, 1));

		if (nbTour == 0) {	
			// nbTour is the slower fighter's speed; during turn updates a fighter whose remaining
			// speed is above it may try to stall.
			nbTour = Mathf.Min(a_chicken.GetStat(ChickenStat.speed, true), a_opponent.GetStat(ChickenStat.speed, true));
			tmpTurn = turn;
		}

		/// loop
			
		while (a_chicken.GetStat(ChickenStat.currentHP, true) > 0 && a_opponent.GetStat(ChickenStat.currentHP, true) > 0) {
			ChickenAction newAction = new ChickenAction();
			newAction.m_id_fighter = tmpTurn;
			if (newAction.m_id_fighter == 0) {
				// clear buff
				a_chicken.m_specialAttacks.Clear();
				a_chicken.m_specialDefenses.Clear();
				// set trigger
				a_opponent.m_specialDefenses.Clear();
				ChickenAbilityManager.CheckTriggerAbility(a_opponent, a_chicken, false,false, false);
				a_opponent.m_specialAttacks.Clear();
				//set Weapon special hit
				newAction.m_weapon = ChickenAccessoryManager.CheckWeaponEquipment(a_chicken);
				// check for trigger ability
				newAction.m_abilities = ChickenAbilityManager.CheckTriggerAbility(a_chicken, a_opponent);
			} else {
				// clear buff
				a_opponent.m_specialAttacks.Clear();
				a_opponent.m_specialDefenses.Clear();
				// set trigger
				a_chicken.m_specialDefenses.Clear();
				ChickenAbilityManager.CheckTriggerAbility(a_chicken, a_opponent,false, false);
				a_chicken.m_specialAttacks.Clear();
				newAction.m_weapon = ChickenAccessoryManager.CheckWeaponEquipment(a_opponent);
				// check for trigger spells
				newAction.m_abilities = ChickenAbilityManager.CheckTriggerAbility(a_opponent, a_chicken);

			}

			/// Attack Defense
			if (newAction.m_id_fighter == 0) {
				DeterminateAttDef(newAction, a_chicken, a_opponent);
				ValueHits(newAction, a_chicken, a_opponent);
				// Counter entries hit the attacker, the rest hit the defender. After each hit the
				// target's abilities are checked, and its remaining HP is recorded under the same
				// index i that WriteAction reads.
				int i = 0;
				foreach (int hit in newAction.m_hits) {
					if (newAction.m_defense[i] == Defense.Counter || newAction.m_defense[i] == Defense.CounterAttack) {
						a_chicken.m_buffs[ChickenStat.HP] -= hit;
						newAction.m_abilitiesOpponent.Add(i , ChickenAbilityManager.CheckTriggerAbility(a_chicken, a_opponent, false, false, true));
						newAction.m_opponentHP.Add(a_chicken.GetStat(ChickenStat.currentHP, true));
					} else {
						a_opponent.m_buffs[ChickenStat.HP] -= hit;
						newAction.m_abilitiesOpponent.Add(i , ChickenAbilityManager.CheckTriggerAbility(a_opponent, a_chicken, false, false, true));
						newAction.m_opponentHP.Add(a_opponent.GetStat(ChickenStat.currentHP, true));
					}
					i++;
				}
			}	
			else {
				DeterminateAttDef(newAction, a_opponent, a_chicken);
				ValueHits(newAction, a_opponent, a_chicken);
				int i = 0;
				foreach (int hit in newAction.m_hits) {
					if (newAction.m_defense[i] == Defense.Counter || newAction.m_defense[i] == Defense.CounterAttack) {
						a_opponent.m_buffs[ChickenStat.HP] -= hit;
						newAction.m_abilitiesOpponent.Add(i , ChickenAbilityManager.CheckTriggerAbility(a_opponent, a_chicken, false, false, true));
						newAction.m_opponentHP.Add(a_opponent.GetStat(ChickenStat.currentHP, true));
					} else {
						a_chicken.m_buffs[ChickenStat.HP] -= hit;
						newAction.m_abilitiesOpponent.Add(i , ChickenAbilityManager.CheckTriggerAbility(a_chicken, a_opponent, false, false, true));
						newAction.m_opponentHP.Add(a_chicken.GetStat(ChickenStat.currentHP, true));
					}
					i++;
				}
			}

			/// Add new action to list
			actions.Add(newAction);
			// A fighter at 0 HP that still has its flag gets its current HP set back to full HP,
			// once per fight.
			for (int j = 0 ; j < 2 ; j++) {
				Chicken currentChicken = j == 0 ? a_chicken : a_opponent;
				if (currentChicken.GetStat(ChickenStat.currentHP, true) <= 0 && m_canResurrectTab[j]) {
					currentChicken.m_buffs[ChickenStat.currentHP] = currentChicken.GetStat(ChickenStat.HP, true) ;
					m_canResurrectTab[j] = false;
				}
			}


			/// update loop
			int lastturn = tmpTurn;
			// When the turn passed to a fighter with HyperActif, that fighter's next action skips
			// this update, so it acts twice in a row.
			if (hyperActif) {
				hyperActif = false;
			} else if (newAction.m_opponentHP[newAction.m_opponentHP.Count - 1] > 0) {
				if (tmpTurn == 0) {
					if (playerSpeed > nbTour) {
						float chanceStall = UnityEngine.Random.Range(0.0f,1.0f); 
						// A faster fighter may keep the turn ("stall"), at most 2 times in a row.
						// Each stall costs 3 speed and the chance falls with every stall. Example:
						// speeds 12 and 6 give (12-6)/(3*1*6), about 0.33. The gap is taken as a
						// float, so the division keeps its fraction.
						if (nbStallement < 2 && chanceStall <= (float)(playerSpeed - opponentSpeed) / (3 * (nbStallement + 1) * opponentSpeed)) {
							playerSpeed -= 3;
							nbStallement ++;
						} else {
							nbStallement = 0;
							tmpTurn = 1;
						}
					} else {
						// A turn without a stall attempt counts as a round. After more than 3
						// rounds, counted over both sides, playerSpeed is restored to the stat,
						// undoing earlier -3 stall penalties.
						nbRound ++;
						nbStallement = 0;
						tmpTurn = 1;
						if (nbRound > 3) {
							nbRound = 0; // reset number of tours
							playerSpeed = a_chicken.GetStat(ChickenStat.speed, true);
						}
					}
				} else {
					// On the opponent's side the turn always goes back to the player; a successful
					// stall roll only lowers opponentSpeed by 3.
					if (opponentSpeed > nbTour) {
						float chanceStall = UnityEngine.Random.Range(0.0f,1.0f); 
						if (nbStallement < 2 && chanceStall <= (opponentSpeed - playerSpeed) / (3 * (nbStallement + 1) * playerSpeed)) {
							opponentSpeed -= 3;
							nbStallement ++;
						}
						nbStallement = 0;
						tmpTurn = 0;
					}  else {
						nbRound ++;
						nbStallement = 0;
						tmpTurn = 0;
						if (nbRound > 3) {
							nbRound = 0; // reset number of tours
							opponentSpeed = a_opponent.GetStat(ChickenStat.speed, true);
						}
					}
				}
			}

			// HyperActif is checked only when the turn actually changes, using the special
			// defenses of the fighter about to act.
			if (lastturn != tmpTurn) {
				hyperActif = (tmpTurn == 0 ? a_chicken : a_opponent).m_specialDefenses.Contains(SpecialDefense.HyperActif);
			}
		}

		/// Last Action
		actions.Add(LastAction(a_chicken, a_opponent, 0, tmpTurn == 0, a_type));
		actions.Add(LastAction(a_opponent, a_chicken, 1, tmpTurn == 1, a_type));

		return actions;
	}
			
	public void forceAbility(Chicken a_chicken, int m_abilityUnlock) {
		// Adds the loaded ability to the chicken under the given id.
		a_chicken.m_Abilities.Add(m_abilityUnlock, ChickenAbilityManager.LoadAbility(m_abilityUnlock));
	}

	/// <summary>
	/// Generates all fight actions.
	/// </summary>
	/// <returns>XML Document.</returns>
	/// <param name="a_chicken">Current player's chicken.</param>
	/// <param name="a_opponent">Current opponent's chicken.</param>
	public XmlDocument GenerateFight(Chicken a_chicken, Chicken a_opponent, bool a_bluetooth = false, FightType a_type = FightType.SINGLE) {
		((MenuBase)MenuManager.instance.currentInterface).CheckPotions();
		
		// The fight-loading menu is shown before the simulation runs.
		GUIManager.GotoMenu(GUIConstants.MenuType.ChargementCombat);

		// For bluetooth fights, each chicken's fight weapon list is rebuilt from all weapons it
		// owns before the simulation.
		if (a_bluetooth) {
			a_chicken.ClearFightWeapons();
			foreach (int i in a_chicken.m_weapons)
				a_chicken.AddFightWeapon(i);
			a_opponent.ClearFightWeapons();
			foreach (int i in a_opponent.m_weapons)
				a_opponent.AddFightWeapon(i);
		}

		// Both chickens are prepared before any action is generated and released with EndBattle
		// after the XML is written.
		a_chicken.PrepareForBattle();
		a_opponent.PrepareForBattle();

		/// get the page
		m_ArenaPage = MEMenu.pageActive;
		/// generate xml
		XmlWriterSettings setting = new XmlWriterSettings();
		setting.Encoding = Encoding.UTF8;
		StringBuilder output = new StringBuilder();
		bool win = false;
		// Layout: root holds the two chicken elements (fight ids 0 and 1) and then a fight element
		// with a type attribute, which contains every start, action, end and benef element.
		using (XmlWriter writer = XmlWriter.Create(output, setting)) {
			writer.WriteStartDocument();
			writer.WriteStartElement("root");


			int idP = a_chicken.m_stats[ChickenStat.id];
			int idO = a_opponent.m_stats[ChickenStat.id];

			a_chicken.generateXML(writer, 0);
			a_opponent.generateXML(writer, 1);

			writer.WriteStartElement("fight");
			writer.WriteAttributeString("type", string.Empty + (int)a_type);

			List<ChickenAction> actions = GenerateActions(a_chicken, a_opponent, a_type);
			foreach (ChickenAction action in actions) {
				WriteAction(writer, action, a_type);
			}

			// The win flag is taken from the last action in the list, the opponent's end action.
			win = actions[actions.Count - 1].m_win;
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.Flush();
			writer.Close();
		}
		a_chicken.EndBattle(a_opponent);
		a_opponent.EndBattle(a_chicken);
		// The XML is complete at this point, so code waiting on m_waitForXml can continue.
		m_waitForXml = false;
		string xmlOutput = output.ToString();

		// Bluetooth returns the parsed document to the caller without replaying it. Other fights
		// count a participation, report the result and replay at once, and null is returned.
		if (a_bluetooth) {
			ChickenManager.Instance.UpdateChickenProfile();
			return MEData.LoadXML(xmlOutput, false);
		} else {
			ChickenManager.Instance.ParticipateFight(true);
			ChickenAds.trackPlayMatchEventWithFlurry(SelectOpponent.Instance.m_currentFightType, win);
			StartFight(MEData.LoadXML(xmlOutput, false));
		}
		return null;
	}

	/// <summary>
	/// Writes the text to a time-stamped file in the FightXML folder; any exception is caught and
	/// ignored, so a missing folder just leaves no file.
	/// </summary>
	void saveFightXML(string str, string filename) {
		try {
			System.IO.StreamWriter sw = new System.IO.StreamWriter("FightXML/" + filename + "_" + DateTime.Now.ToString("dd_MM_yyyy_HH_mm_ss")  + ".xml");
			sw.WriteLine(str);
			sw.Close();
		}
		catch (Exception) {
		}
	}

	/// <summary>
	/// Returns the content of FightXML/toload.xml, or an empty string when reading fails.
	/// </summary>
	string loadPreviousFightXML() {
		string res = string.Empty;
		try {
			System.IO.StreamReader sr = new System.IO.StreamReader("FightXML/toload.xml");
			res = sr.ReadToEnd();
			sr.Close();
		}
		catch (Exception) {
		}
		return res;
	}
	/**********************/
	/// getter / setter ///
	/**********************/

	public string GetCurrentAction(bool a_player = true) {
		if (a_player)
			return m_action;
		return m_opp_action;
	}

	public string GetCurrentHit() {
		// Shows "miss" for zero damage, otherwise the damage negated, so 12 becomes "-12".
		return currentDamage == 0 ? "miss" : "" + (-currentDamage) + "";
	}

	public void FreeFight() {
		m_state = FightingStates.FREE;
	}

	/// <summary>
	/// Marks the replay as ended and reports the result after 7 seconds unless a shorter path has
	/// already done so.
	/// </summary>
	public void EndFight() {
		m_state = FightingStates.END;
		StartCoroutine(HackEndFight());
	}

	IEnumerator HackEndFight() {
		yield return new WaitForSeconds(7.0f);
		// m_isFightOver makes EndBattle run once, whichever of the end coroutines finishes first;
		// m_HP > 0 counts as a player win.
		if (!m_isFightOver) {
			ChickenManager.Instance.EndBattle(m_HP > 0, m_lastBonus);
			m_isFightOver = true;
			m_fightOverWaiting = false;
		}
	}

	IEnumerator DisplayDelayedEndFight() {
		yield return new WaitForSeconds(2f);
		if (!m_isFightOver) {
			ChickenManager.Instance.EndBattle(m_HP > 0, m_lastBonus);
			m_isFightOver = true;
			m_fightOverWaiting = false;
		}
	}

	static bool m_fightOverWaiting = false;

	/// <summary>
	/// m_fightOverWaiting stops repeated calls from starting more than one 2-second coroutine, and
	/// it is cleared in StartFight for the next fight.
	/// </summary>
	public static void DisplayEndFight() {
		if (!m_isFightOver && !m_fightOverWaiting) {
			m_fightOverWaiting = true;
			m_state = FightingStates.WAITING;
			Instance.StartCoroutine(Instance.DisplayDelayedEndFight());
		}
	}

	public void ChickenReady() {
		m_state = FightingStates.WAITING;
		// If a side is at 0 HP with no resurrection left, the state moves to RETURN and the end of
		// the fight is scheduled instead of continuing.
		if ((m_HP <= 0 && !m_canResurrectTab[0]) ||
		    (m_opp_HP <= 0 && !m_canResurrectTab[1])) {
			m_state = FightingStates.RETURN;
			StartCoroutine(HackEndFight());
		}
	}

	public int HitPerformed(bool m_opponent = false) {
		int oldHP = 0;
		// RETURN is kept so that a hit finishing after an end has been scheduled does not put the
		// replay back to WAITING.
		if (m_state != FightingStates.RETURN)
			m_state = FightingStates.WAITING; /// WAITING END ANIMATION FROM THE CHICKEN
		// A counter hit lands on the side whose action is being replayed, and a normal hit on the
		// other side. The return value is the HP lost, so a change from 50 to 38 returns 12.
		if (currentDefense == Defense.Counter || currentDefense == Defense.CounterAttack) {
			if (m_action == "attaque") {
				oldHP = m_HP - currentopponentHP;
				m_HP = currentopponentHP;
			} else {
				oldHP = m_opp_HP - currentopponentHP;
				m_opp_HP = currentopponentHP;
			}
		} else {
			if (m_action == "attaque") {
				oldHP = m_opp_HP - currentopponentHP;
				m_opp_HP = currentopponentHP;
			} else {
				oldHP = m_HP - currentopponentHP;
				m_HP = currentopponentHP;
			}
		}

		SetDisplayCurrentHP(true);
		return oldHP;
	}

	public void CanLaunchFight() {
		m_state = FightingStates.WAITING;
	}

	/// <summary>
	/// isRunning prevents a second ReadFight from running at the same time; it is cleared only at
	/// the end of ReadFight. currentDamage and currentopponentHP carry the attack being animated.
	/// </summary>
	static bool isRunning = false;
	static int currentDamage = 0;
	static int currentopponentHP = 0;

	/// <summary>
	/// Replays a fight document. It shows the loading menu, finds which fight_id is the local
	/// player, and loads the player's rewards. It then waits for the fighters to be ready and steps
	/// through each action element, waiting for WAITING after every attack and after every
	/// resurrection. Finally it applies rewards and moral cost.
	/// </summary>
	private IEnumerator ReadFight(XmlDocument a_xml) {
		if (isRunning) {
			yield break;
		}
		isRunning = true;
		currentDamage = 0;
		m_waitForXml = true;
		GUIManager.GotoMenu(GUIConstants.MenuType.ChargementCombat);
		m_canResurrectTab[0] = MEProfile.IsPotionResurectEnable;
		m_canResurrectTab[1] = false;
		// The loading screen stays up at least 3 seconds before the VS panel appears.
		yield return new WaitForSeconds(3.0f);

		if (VSPanel != null) {
			VSPanel.enabled = true;
		}

		XmlNodeList fighters = a_xml.GetElementsByTagName("chicken");
		foreach (XmlNode fighter in fighters) {
			// The player's fight_id comes from the chicken element whose id matches the player's
			// stat id; if none matches, m_chickenPlayer keeps its previous value.
			if (int.Parse(fighter.Attributes["id"].Value) == ChickenManager.Instance.m_ChickenPlayer.m_stats[ChickenStat.id])
				m_chickenPlayer = int.Parse(fighter.Attributes["fight_id"].Value);
		}

		foreach (XmlNode benef in a_xml.GetElementsByTagName("benef")) {
			// Only the benef element for the player's fight_id sets m_lastBonus; elements without
			// a fighter attribute are skipped.
			if (benef.Attributes["fighter"] != null && int.Parse(benef.Attributes["fighter"].Value) == m_chickenPlayer) {
				m_lastBonus = new FightBenefits(int.Parse(benef.Attributes["xp"].Value), int.Parse(benef.Attributes["lowPrice"].Value), int.Parse(benef.Attributes["HighPrice"].Value), int.Parse(benef.Attributes["rip"].Value));
			}
		}

		m_state = FightingStates.START;

		/// WAIT FIGHTER TO BE READY
		float stamp = Time.time;
		// If nothing reports the fighters ready within 7 seconds, CanLaunchFight forces WAITING so
		// the replay cannot hang here.
		GUIManager.askToCloseCurrentMenu();
		while (m_state != FightingStates.WAITING) {
			if (Time.time - stamp > 7.0f)
				CanLaunchFight();
			yield return new WaitForSeconds(0.2f);
			/// wait chicken to be creation
		}
		m_state = FightingStates.START;
		GUIManager.GotoMenu(m_fightingPage);

		/// BEGIN
		XmlNodeList actions = a_xml.GetElementsByTagName("action");
		int previousWeaponP1 = -1;
		int previousWeaponP2 = -1;
		while (m_state != FightingStates.WAITING) {
			yield return new WaitForSeconds(0.1f);
		}
		// Only "action" elements are replayed; start, end and benef elements are not part of this
		// list.
		foreach (XmlNode action in actions) {
			while (m_state != FightingStates.WAITING) {
				yield return new WaitForSeconds(0.1f);
			}
			if (int.Parse(action.Attributes["fighter"].Value) == m_chickenPlayer) {
				/// player chicken 1 action

				m_adds = FightingWeaponStats.NONE;
				// A weapon id that differs from the last one shown puts the old weapon away and
				// equips the next one. An action without a weapon attribute puts the weapon away
				// and resets the tracker to -1.
				if (action.Attributes["weapon"] != null && int.Parse(action.Attributes["weapon"].Value) != previousWeaponP1) {
					m_adds = FightingWeaponStats.WEAPON_OUT;
					previousWeaponP1 = int.Parse(action.Attributes["weapon"].Value);
					ChickenManager.Instance.m_ChickenPlayer.DesequipWeapon(true);
					int weaponId = ChickenManager.Instance.m_ChickenPlayer.NextWeapon();
					ChickenManager.Instance.m_ChickenPlayer.EquipCurrentWeapon();
				} else if (action.Attributes["weapon"] == null) {
					m_adds = ChickenManager.Instance.m_ChickenPlayer.DesequipWeapon(true) ? FightingWeaponStats.WEAPON_IN : m_adds;
					previousWeaponP1 = -1;
				}
				
				m_action = "attaque";
				m_opp_action = string.Empty;
				ChickenManager.Instance.m_ChickenPlayer.m_fightTriggeredAbilities.Clear();
				ChickenManager.Instance.m_ChickenOpponent.m_fightTriggeredAbilities.Clear();
				foreach (XmlNode ability in action.ChildNodes) {
					if (ability.Name == "ability") {
						ChickenManager.Instance.m_ChickenPlayer.m_fightTriggeredAbilities.Add(int.Parse(ability.Attributes["id"].Value));
					}
				}
				// Ability id 15 in this action adds the PluieDeLames special attack, which divides
				// each shown hit by the number of unused weapons (at least 1), so 30 damage with 3
				// unused weapons shows as 10.
				if (ChickenManager.Instance.m_ChickenPlayer.m_fightTriggeredAbilities.Contains(15)) {
					ChickenManager.Instance.m_ChickenPlayer.m_specialAttacks.Add(SpecialAttack.PluieDeLames);
				}

				foreach (XmlNode ability in action.ChildNodes) {
					if (ability.Name == "attack") {
						currentDefense = (Defense)(int.Parse(ability.Attributes["defense"].Value));
						currentDamage = int.Parse(ability.Attributes["damage"].Value);
						if (ChickenManager.Instance.m_ChickenPlayer.m_specialAttacks.Contains(SpecialAttack.PluieDeLames)) {
							currentDamage /= Mathf.Max(1, ChickenManager.Instance.m_ChickenPlayer.m_unusedWeapons.Count);
						}
						// The HP to show is the larger of current HP minus damage and the recorded
						// HP; with current 40, damage 15 and recorded 20 it shows 25. The live HP
						// buff is then lowered by the damage.
						currentopponentHP = Mathf.Max((ChickenManager.Instance.m_ChickenOpponent.GetStat(ChickenStat.currentHP, true) - currentDamage), int.Parse(ability.Attributes["opponentHP"].Value));
						ChickenManager.Instance.m_ChickenOpponent.m_buffs[ChickenStat.HP] -= currentDamage;

						foreach (XmlNode abilityOpponent in ability.ChildNodes) {
							ChickenManager.Instance.m_ChickenOpponent.m_fightTriggeredAbilities.Add(int.Parse(abilityOpponent.Attributes["id"].Value));
						}
						// The attack animation runs now, and the loop waits until it sets WAITING,
						// normally through HitPerformed, before the next attack.
						m_state = FightingStates.Chicken_1_Attack;
						while (m_state != FightingStates.WAITING) {
							yield return new WaitForSeconds(0.1f);
						}
						m_adds = FightingWeaponStats.NONE;
						ChickenManager.Instance.m_ChickenOpponent.m_fightTriggeredAbilities.Clear();
					}
				}
			} else {
				/// player chicken 2 action
				m_adds = FightingWeaponStats.NONE;
				if (action.Attributes["weapon"] != null && int.Parse(action.Attributes["weapon"].Value) != previousWeaponP2) {
					m_adds = FightingWeaponStats.WEAPON_OUT;
					previousWeaponP2 = int.Parse(action.Attributes["weapon"].Value);
					ChickenManager.Instance.Opponent.DesequipWeapon(true);
					int weaponId = ChickenManager.Instance.Opponent.NextWeapon();
					ChickenManager.Instance.Opponent.EquipCurrentWeapon();
				} else if (action.Attributes["weapon"] == null) {
					m_adds = ChickenManager.Instance.Opponent.DesequipWeapon(true) ? FightingWeaponStats.NONE : m_adds;
					previousWeaponP2 = -1;
				}
				m_opp_action = "attaque";
				m_action = string.Empty;
				m_state = FightingStates.Chicken_2_Attack;
				ChickenManager.Instance.m_ChickenPlayer.m_fightTriggeredAbilities.Clear();
				ChickenManager.Instance.m_ChickenOpponent.m_fightTriggeredAbilities.Clear();
				foreach (XmlNode ability in action.ChildNodes) {
					if (ability.Name == "ability") {
						ChickenManager.Instance.m_ChickenOpponent.m_fightTriggeredAbilities.Add(int.Parse(ability.Attributes["id"].Value));
					}
				}
				if (ChickenManager.Instance.m_ChickenOpponent.m_fightTriggeredAbilities.Contains(15)) {
					ChickenManager.Instance.m_ChickenOpponent.m_specialAttacks.Add(SpecialAttack.PluieDeLames);
				}

				foreach (XmlNode ability in action.ChildNodes) {
					if (ability.Name == "attack") {
						currentDefense = (Defense)(int.Parse(ability.Attributes["defense"].Value));
						currentDamage = int.Parse(ability.Attributes["damage"].Value);
						if (ChickenManager.Instance.m_ChickenOpponent.m_specialAttacks.Contains(SpecialAttack.PluieDeLames)) {
							currentDamage /= Mathf.Max(1, ChickenManager.Instance.m_ChickenOpponent.m_unusedWeapons.Count);
						}
						currentopponentHP = Mathf.Max(ChickenManager.Instance.m_ChickenPlayer.GetStat(ChickenStat.currentHP, true) - currentDamage, int.Parse(ability.Attributes["opponentHP"].Value));
						ChickenManager.Instance.m_ChickenPlayer.m_buffs[ChickenStat.HP] -= currentDamage;
						/// opponenent ability
						foreach (XmlNode abilityOpponent in ability.ChildNodes) {
							ChickenManager.Instance.m_ChickenPlayer.m_fightTriggeredAbilities.Add(int.Parse(abilityOpponent.Attributes["id"].Value));
						}
						m_state = FightingStates.Chicken_2_Attack;
						while (m_state != FightingStates.WAITING) {
							yield return new WaitForSeconds(0.1f);
						}
						m_adds = FightingWeaponStats.NONE;
						ChickenManager.Instance.m_ChickenPlayer.m_fightingAbilities.Clear();
					}
				}
			}
			// After each action a side at 0 displayed HP that can still resurrect is shown at 1
			// HP. The code waits for the resurrection animation, then sets full HP and clears the
			// flag.
			m_state = FightingStates.RETURN;

			for (int i = 0; i < 2; i++) {
				Chicken currentChicken = i == 0 ? ChickenManager.Instance.m_ChickenPlayer : ChickenManager.Instance.m_ChickenOpponent;
				int currentHP = i == 0 ? m_HP : m_opp_HP;
				if (currentHP <= 0 && m_canResurrectTab[i]) {
					if (i == 0)
						m_HP = 1;
					else
						m_opp_HP = 1;
					SetDisplayCurrentHP(true);
					m_state = i == 0 ? FightingStates.START_RESURRECT1 : FightingStates.START_RESURRECT2;
					while (m_state != FightingStates.WAITING) {
						yield return new WaitForSeconds(0.1f);
					}
					if (i == 0)
						m_HP = currentChicken.GetStat(ChickenStat.HP, true);
					else
						m_opp_HP = currentChicken.GetStat(ChickenStat.HP, true);
					SetDisplayCurrentHP(true);
					m_state = i == 0 ? FightingStates.RESURRECT1 : FightingStates.RESURRECT2;
					m_canResurrectTab[i] = false;
				}
			}
		}

		ChickenManager.Instance.m_ChickenPlayer.m_fightTriggeredAbilities.Clear();
		ChickenManager.Instance.m_ChickenOpponent.m_fightTriggeredAbilities.Clear();
		// The player's accessories are removed and the end is scheduled before the mode-specific
		// rewards are applied.
		ChickenManager.Instance.m_ChickenPlayer.DesequipAccessories(true, true);
		EndFight();
		if (SelectOpponent.Instance.IsFightOfType(FightType.TOURNAMENT)) {
			ChickenManager.Instance.EndTournamentMatch();
		} 
		if (SelectOpponent.Instance.IsFightOfType(FightType.BLUETOOTH)) {
			ChickenAds.trackPlayMatchEventWithFlurry(SelectOpponent.Instance.m_currentFightType, m_HP > 0);
			// Bluetooth rewards are applied with the second argument true and the profile is
			// updated; death-friends, multi-friendly and multi fights apply them with false.
			m_lastBonus.AffectBenefits(ChickenManager.Instance.CurrentChicken, true);
			ChickenManager.Instance.UpdateChickenProfile();
		}
		else if (SelectOpponent.Instance.IsFightOfType(
		FightType.DEATH_FRIENDS) || SelectOpponent.Instance.IsFightOfType(FightType.MULTI_FRIENDLY) || SelectOpponent.Instance.IsFightOfType(FightType.MULTI)) {
			m_lastBonus.AffectBenefits(ChickenManager.Instance.CurrentChicken, false);
		
		}
		int debug = ChickenManager.Instance.m_ChickenPlayer.GetStat(ChickenStat.HP, true);
		// Moral lost is 20 times the fraction of HP missing, truncated: ending with 30 of 100 HP
		// costs 14, full HP costs 0 and 0 HP costs 20.
		int foodSpent = (int)(20f * (1.0f - (float)m_HP / (float)ChickenManager.Instance.m_ChickenPlayer.GetStat(ChickenStat.HP, true)));
		ChickenManager.Instance.CurrentChicken.AffectStat(ChickenStat.moral, -foodSpent, false);
		isRunning = false;
	}

	/// <summary>
	/// With a document, each chicken element rebuilds a fighter: an id other than CurrentChicken's
	/// becomes the opponent, and the matching one becomes m_ChickenPlayer. With null, the chickens
	/// already in ChickenManager are used.
	/// </summary>
	public void StartFight(XmlDocument a_xml) { /// for invite only
		if (a_xml != null) { /// only for invite
			foreach (XmlNode child in a_xml.GetElementsByTagName("chicken")) {
				int chickenId = int.Parse(child.Attributes["id"].Value);
				if (int.Parse(child.Attributes["id"].Value) != ChickenManager.Instance.CurrentChicken.ID) {
					ChickenManager.Instance.Opponent = new Chicken(false);
					ChickenManager.Instance.Opponent.SetFromXmlNode(child);
				}
				else {
					ChickenManager.Instance.m_ChickenPlayer = new Chicken(false);
					ChickenManager.Instance.m_ChickenPlayer.SetFromXmlNode(child);
				}
			}
		}

		// Displayed HP starts at each fighter's full HP, the same value the HUD bars are scaled
		// against.
		m_HP = ChickenManager.Instance.m_ChickenPlayer.GetStat(ChickenStat.HP, true);
		m_opp_HP = ChickenManager.Instance.Opponent.GetStat(ChickenStat.HP, true);

		m_lossHP = m_HP;
		m_opp_lossHP = m_opp_HP;

		m_losingHP = false;
		m_opp_losingHP = false;
		ChickenManager.Instance.m_ChickenPlayer.EquipAccessories(); 
		ChickenManager.Instance.Opponent.EquipAccessories();

		m_action = "start";
		m_opp_action = "start";
		m_isFightOver = false;
		m_fightOverWaiting = false;
		currentDamage = 0;
		currentopponentHP = 0;
		ChickenManager.Instance.PrepareForBattle();

        // Every loading popup is removed before the replay begins.
        while (MEMenu.IsPopUpActive()) {
            MEMenu.RemovePopup(UTextManager.GetText("txt__Loading"), true);
        }

		StartCoroutine(ReadFight(a_xml));
	}

    public void SetDisplayCurrentHP(bool a_player=true)
	{
		// The cast requires HudManager's current interface to be a HudFight.
		HudFight huds = (HudFight)HudManager.instance.currentInterface;
		// The bars are scaled against each fighter's full HP, the same value the replay starts
		// from.
		huds.SetLife( ((float)m_HP / ChickenManager.Instance.m_ChickenPlayer.GetStat(ChickenStat.HP, true)), HudFight.SIDE.SIDE_LEFT);
		huds.SetLife( ((float)m_opp_HP / ChickenManager.Instance.Opponent.GetStat(ChickenStat.HP, true)), HudFight.SIDE.SIDE_RIGHT);
		
	}

	public bool FightOver()
	{
		return m_isFightOver;
	}

	public void QuitFight() {

        if (VSPanel != null) {
            VSPanel.enabled = false;
        }

		if (ChickenGraphicsSWF.PlayerGraphsInst != null) {
			ChickenGraphicsSWF.PlayerGraphsInst.ResetDisplay(true, false);
		}
	}

	public void ExitFight() {
		ChickenManager.Instance.CheckLvlUp();
		QuitFight();
		GUIManager.GotoMenu(m_mainPage);
	}

	internal static bool waitforServer = false;

	public void FightAgain(bool a_yes = true) {
		StartCoroutine(FightAgainThread(a_yes));
	}

	/// <summary>
	/// Remembers the active page, and when authenticated waits for waitforServer to clear after the
	/// remote save is erased. Navigation happens only if the page is still the same, and
	/// UnloadBgFight runs in every case.
	/// </summary>
	IEnumerator FightAgainThread(bool a_yes) {
		string currentPage = MEMenu.pageActive.name;
		if (CFMain.Instance.isAuthentified()) {
			ChickenManager.Instance.EraseFromDistantSave(false);
			while (waitforServer)
				yield return new WaitForSeconds(0.5f);
		}
		else {
			ChickenManager.Instance.CheckLvlUp();
		}
		if (currentPage == MEMenu.pageActive.name) {
			QuitFight();
			GUIManager.GotoMenu(m_loadingPage);
			// A requested rematch turns into a return to the main page when the chicken can no
			// longer take part in this fight type.
			if (a_yes && !CanFightAgain())
				a_yes = false;

			if (a_yes) {
				ReturnToFight();
			} else { 
				GUIManager.GotoMenu(m_mainPage);
			}
		}
		ChickenManager.Instance.UnloadBgFight();
	}

	public bool CanFightAgain() {
		return ChickenManager.Instance.CanParticipate(SelectOpponent.Instance.m_currentFightType, GUIConstants.MenuType.None, GUIConstants.MenuType.None, true);
	}

	private void ReturnToFight() {
		// Single fights regenerate bots, multi and death fights go through matchmaking, bluetooth
		// reconnects and tournaments re-enter; other types do nothing.
		switch (SelectOpponent.Instance.m_currentFightType) {
		case FightType.SINGLE:
			SelectOpponent.Instance.generateChickenBots(SelectOpponent.Instance.m_lastBattlePage);
			break ;
		case FightType.MULTI:
			InitMatchMaking(SelectOpponent.Instance.m_lastBattlePage, SelectOpponent.Instance.m_currentFightType);
			break ;
		case FightType.DEATH:
		case FightType.DEATH_FRIENDS:
			InitMatchMaking(SelectOpponent.Instance.m_lastBattlePage, SelectOpponent.Instance.m_currentFightType);
			break ;
		case FightType.BLUETOOTH:
			BluetoothFight.Instance.connectToSelectedDevice();
			break ;
		case FightType.TOURNAMENT:
			ChickenManager.Instance.ParticipateTournament();
			break ;
		default :
			break ;
		}
	}

	public string DisplayWinMessage() {
		// Picks the win or lose message from m_HP alone.
		if (m_HP > 0) {
			return "\nVous avez gagné !";
		} else {
			return "\nVous avez perdu!";
		}
	}

    /// <summary>
    /// Displaies the ability.
    /// </summary>
    /// <returns>The ability.</returns>
    /// <param name="a_id">current ability's id.</param>
    public Texture2D DisplayAbility(int a_id) {
        // Owned abilities show their image and others the lock image; outside play mode the result
        // is null.
        if (Application.isPlaying) {
            Texture2D ret = null;
            if (ChickenManager.Instance.HasCapacity(a_id))
                ret = ChickenAbilityManager.getImageById(a_id);
            else
				ret = ChickenAbilityManager.m_lock;
            return ret;
        }
        return null;
    }

	/// <summary>
	/// Sets the current capacity.
	/// </summary>
	/// <param name="a_id">current ability's id.</param>
	public void SetCurrentCapacity(int a_id) {
        // The ability is loaded only when none is held or the held one has a different id.
        if (m_currentCapacity == null)
            m_currentCapacity = ChickenAbilityManager.LoadAbility(a_id);
        if (m_currentCapacity.m_id != a_id) {
            m_currentCapacity = ChickenAbilityManager.LoadAbility(a_id);
        }
    }

	/// <summary>
	/// Gets the current capacity description.
	/// </summary>
	/// <returns>The current capacity description.</returns>
	public string GetCurrentCapacityDescription() {
		
		// Returns the ability name with the "_Description" prefix, or "_ClickCapacity" when no
		// ability is selected.
		if (m_currentCapacity != null)
			return "_Description" + m_currentCapacity.m_name;
		return "_ClickCapacity";
	}


	/// <summary>
	/// Gets the current ability name.
	/// </summary>
	/// <returns>The current ability name.</returns>
	public string GetCurrentAbilityName() {
        if (m_currentCapacity != null)
            return m_currentCapacity.m_name;
        return string.Empty;
    }
    /// <summary>
    /// Clears the current capacity.
    /// </summary>
    public void ClearCurrentCapacity() {
        m_currentCapacity = null;
    }

	/// ///////////////// ///
	///   SELECT OPPONENT ///
	/// ///////////////// ///

	/// <summary>
	/// Inits the match making.
	/// </summary>
	/// <param name="a_page">temporary page.</param>
	public void InitMatchMaking(MEPage a_page, FightType a_type) {
		InitMatchMaking(GUIConstants.GetMenuType(a_page), a_type);
	}

	public void InitMatchMaking(GUIConstants.MenuType a_page, FightType a_type) {

		// Sends the current chicken's id. On success the XML result fills the opponent list for
		// a_type and opens a_page. On error the user goes back to the main page; both paths remove
		// the loading popup.
		HttpRequests.matchmaking(ChickenManager.Instance.CurrentChicken.m_stats[ChickenStat.id].ToString(), new Action<string> ((string a_result) => {
				SelectOpponent.Instance.setOpponentListFromXml(MEData.LoadXML(a_result, false), a_type);
				GUIManager.GotoMenu(a_page);
				MEMenu.RemovePopup(UTextManager.GetText("txt__Loading"), true);
			}), new Action<string>((string a_error) => {
				MEMenu.RemovePopup(UTextManager.GetText("txt__Loading"), true);
				GUIManager.GotoMenu(m_mainPage);
		}));
	}

	/// ///////////////// ///
	/// CHARGEMENT COMBAT ///
	/// ///////////////// ///

	public void DefineHint() {
		// The text key ends with 0 or 1, because the int overload of Random.Range excludes its
		// upper bound.
		m_Hint = UTextManager.GetText("txt__TRUC_ASTUCE" + UnityEngine.Random.Range(0, NB_TRUCS_ASTUCES));
	}

	public string getHint() {
		// Returns the last hint picked by DefineHint, or null if none has been picked yet.
		return m_Hint;
	}
}
