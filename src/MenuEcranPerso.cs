/*
 * Runs the chicken character screen, where one prefab clip shows a different panel for each
 * menuType: the main hub, arenas, the equipment shop or friend challenges. InitInterface reloads
 * accessory and pill data and builds the skills panel. EndInitInterface may send the player to the
 * Evolution menu; otherwise it builds the 3D chicken view, picks the panel and starts the level
 * panel from the xp and level saved in m_oldValueStats, which CloseInterface writes back. In the
 * equipment panel, each button handler changes the selected category or the index in
 * m_currentAccessorySelected, then calls UpdateSelectedAccessory to redraw the preview, stars,
 * counts, buttons and prices.
 */
using BulkyPix.Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MenuEcranPerso : MenuBase
{
	/// <summary>
	/// Tag and layer names from the prefab clip. Most methods pass the same names as literal
	/// strings rather than these constants, so renaming a constant alone does not change which clip
	/// or button is found.
	/// </summary>
	private const string MC_COMP = "mc_encart_comp";

	private const string MC_ENCART_LVL = "mc_encart_level";

	private const string MC_NAME_POULET = "mc_txt_name_poulet";

	private const string MC_ARMURE = "mc_encart_achat_armure";

	private const string MC_SELECT_BATTLE = "mc_encart_select_arenes";

	private const string MC_SELECT_MAIN = "mc_encart_select_options";

	private const string MC_DEFI_AMIS = "mc_encart_defi_ami";

	private const string MC_EGG = "mc_oeuf_poulet";

	private const string MC_STARS = "mc_encart_etoiles";

	private const string LAYER_FAKE_CHICKEN = "layer_fake_poulet";

	private const string LAYER_EGG = "layer_oeuf_poulet";

	private const string BTN_ARENE = "btn_go_arenes";

	private const string BTN_ENTRAINEMENT = "btn_entrainement";

	private const string BTN_CAPACITES = "btn_capacites";

	private const string BTN_EQUIPEMENT = "btn_equipement";

	private const string BTN_FEED = "btn_nourrir";

	private const string BTN_LABORATORY = "btn_laboratoire";

	private const string BTN_CUSTO = "btn_custo";

	private const string LAYER_GO_ARENE = "layer_btn_go_arenes";

	private const string LAYER_GO_ARENE_FX = "layer_fx_btn_arenes";

	private const string LAYER_GO_ARENE_ENCART = "layer_encart_bois";

	private const string BTN_LEADER_BOARD = "btn_classement";

	private const string BTN_SINGLE_PLAYER = "btn_single_player";

	private const string BTN_MULTI_FRIENDLY = "btn_multi_friendly";

	private const string BTN_MULTI_DEATH = "btn_multi_death";

	private const string BTN_TOURNOIS = "btn_tounois";

	private const string BTN_HELMET = "btn_casque";

	private const string BTN_ARMOR = "btn_armure";

	private const string BTN_WEAPON = "btn_arme";

	private const string BTN_WEAR_OUTFIT = "btn_equiper";

	private const string BTN_BUY_OUTFIT = "btn_achat";

	private const string BTN_GIFT_OUTFIT = "btn_offrir";

	private const string BTN_RED_ARROW_LEFT = "btn_fleche_rouge01";

	private const string BTN_RED_ARROW_RIGHT = "btn_fleche_rouge02";

	private const string BTN_REMOVE = "btn_desequiper";

	private const string MC_TXT_NB_EQUIP = "mc_txt_objets";

	private const string MC_HELMETS = "mc_casques";

	private const string MC_ARMOR = "mc_armures";

	private const string MC_WEAPONS = "mc_weapons_apercu";

	private const string MC_WIN = "mc_win";

	private const string MC_PRICE_EGGS = "mc_prix_oeuf";

	private const string MC_PRICE_FEATHER = "mc_prix_plume";

	private const string LAYER_SILHOUETTE = "layer_silhouette";

	private const string LAYER_POTIONS = "layer_btn_potions";

	private const string BTN_DEFI_AMI = "btn_defi_ami";

	private const string BTN_DEFI_BLUETOOTH = "btn_defi_ami_bluethooh";

	private const string MC_NEW = "mc_new";

	/// <summary>
	/// Created in InitInterface, so it is null before that point, which is why Refresh checks it.
	/// </summary>
	private SousMenuCompetence m_menuComp;

	/// <summary>
	/// Added as a component to the level clip's object on each EndInitInterface that gets past the
	/// evolution check.
	/// </summary>
	private SousMenuLevel m_menuLevel;

	/// <summary>
	/// Created on first use in InitChickenView, and released and set back to null in
	/// PrepareCloseInterface. UpdateSelectedAccessory and the equip and unequip paths call it
	/// without a null check, so they depend on InitChickenView having run first.
	/// </summary>
	private ChickenViewer m_viewChicken;

	private UMovieClipBase m_clipWin;

	private UMovieClipBase m_clipEggsPrice;

	private UMovieClipBase m_clipFeatherPrice;

	private GUIButton m_btnWear;

	private GUIButton m_btnBuy;

	private GUIButton m_btnGift;

	private GUIButton m_btnRemove;

	/// <summary>
	/// The category shown in the equipment panel. InitEquipements sets it to WEAPON, and the
	/// category buttons change it.
	/// </summary>
	private typeAccessory m_accessoryType;

	private UMovieClip m_helmets;

	private UMovieClip m_armor;

	private UMovieClip m_weapon;

	private UMovieClipLayer m_silhouette;

	private UMovieClipBase m_txtEquip;

	/// <summary>
	/// Holds, per category, an index into the matching ChickenAccessoryManager loaded list, not an
	/// accessory id. It is only created in InitEquipements, so the equipment handlers work only
	/// after that panel has been opened.
	/// </summary>
	private Dictionary<typeAccessory, int> m_currentAccessorySelected;

	private StarsManager m_starsManager;

	/// <summary>
	/// Passes Main as the menu type to the base class along with the prefab path; EndInitInterface
	/// later switches on menuType to choose the panel.
	/// </summary>
	public MenuEcranPerso()
		: base(GUIConstants.MenuType.Main, "chicken_interface/CLIP_mc_ecran_perso_prefab")
	{
	}

	/// <summary>
	/// Any parameters passed in are ignored.
	/// </summary>
	public override void SetParams(params object[] parameters)
	{
	}

	public override void Show()
	{
		base.Show();
		// Refreshes the skills panel before starting the base coroutine with a one-second
		// argument.
		Refresh();
		StartCoroutine(WaitBeforeRefreshFeatherAndEgg(1f));
	}

	/// <summary>
	/// While the A key is held, GetKey is true on every frame, so a TrainingResult popup for the
	/// current chicken, with two empty stat dictionaries, is requested each frame.
	/// </summary>
	private void Update()
	{
		if (Input.GetKey(KeyCode.A))
		{
			GUIManager.OpenPopup(GUIConstants.PopupType.TrainingResult, false, ChickenManager.Instance.CurrentChicken, new Dictionary<ChickenStat, int>(), new Dictionary<ChickenStat, int>());
		}
	}

	/// <summary>
	/// Accessory and pill data are reloaded only when a current chicken exists. The competence
	/// panel is built even when the chicken is null.
	/// </summary>
	protected override void InitInterface()
	{
		Chicken currentChicken = ChickenManager.Instance.CurrentChicken;
		if (currentChicken != null)
		{
			ChickenAccessoryManager.Reload(currentChicken);
			ChickenPillManager.Reload();
		}
		UMovieClip menuClip = guiMovieClip.FindByTag("mc_encart_comp") as UMovieClip;
		m_menuComp = new SousMenuCompetence(menuClip, currentChicken, true);
		// Both info texts start empty; EndInitInterface fills only the one that belongs to the
		// chosen panel, and the ChallengeFriends case fills neither.
		Utils.SetClipText(guiMovieClip, "mc_txt_info_arene", string.Empty);
		Utils.SetClipText(guiMovieClip, "mc_txt_info_equip", string.Empty);
	}

	protected override void EndInitInterface()
	{
		base.EndInitInterface();
		Chicken currentChicken = ChickenManager.Instance.CurrentChicken;
		// Three outcomes. If the chicken has passed the EGG stage and is still an EGG, the
		// hatching popup opens and setup goes on. If its current category has not been evolved
		// yet, the screen closes, a level-up check runs and the Evolution menu opens, and the
		// early return skips all remaining setup. Otherwise setup goes on with no popup.
		if (currentChicken.HasAlreadyEvolved(Category.EGG) && currentChicken.CATEGORY == Category.EGG)
		{
			GUIManager.OpenPopup(GUIConstants.PopupType.EclosionEgg, false);
		}
		else if (!currentChicken.HasAlreadyEvolved(currentChicken.CATEGORY))
		{
			// CloseInterface runs here too, so the old xp and level values are saved even though
			// this screen never finishes building.
			CloseInterface();
			ChickenManager.Instance.CheckLvlUp();
			GUIManager.GotoMenu(GUIConstants.MenuType.Evolution, false);
			return;
		}
		// The level-up check runs before the view and panels are built, so they show the stats
		// that result from it.
		currentChicken.CheckLvlUp(true);
		InitChickenView();
		// Only the Main and Equipements panels show the egg and feather counters; Arenes and
		// ChallengeFriends keep this false.
		bool showEggAndFeather = false;
		switch (menuType)
		{
		case GUIConstants.MenuType.Main:
			InitMenuMain();
			showEggAndFeather = true;
			// the hub goes on with the tutorial the stage's slides left off (EGG, YOUNG, ROOSTER, TEEN)
			ChickenTutorials.Instance.LaunchTutoRest();
			Utils.SetClipText(guiMovieClip, "mc_txt_info_arene", UTextManager.GetText("txt__ARENA15Description"));
			break;
		case GUIConstants.MenuType.Arenes:
			InitArenes();
			Utils.SetClipText(guiMovieClip, "mc_txt_info_arene", UTextManager.GetText("txt__ARENA15Description"));
			break;
		case GUIConstants.MenuType.Equipements:
			InitEquipements();
			showEggAndFeather = true;
			Utils.SetClipText(guiMovieClip, "mc_txt_info_equip", UTextManager.GetText("txt__Info_equipement"));
			break;
		case GUIConstants.MenuType.ChallengeFriends:
			InitDefiFriend();
			break;
		}
		Chicken chicken = ChickenManager.Instance.CurrentChicken;
		int oldXp = -1;
		int oldLvl = -1;
		// On first opening, the old xp and level are seeded with the current values, so the level
		// panel starts with no change. For example, a chicken at 120 xp gets oldXp = 120. Values
		// already present, written by CloseInterface, are kept, so the panel starts from what was
		// shown last time.
		if (chicken.m_oldValueStats == null)
		{
			chicken.m_oldValueStats = new Dictionary<ChickenStat, int>();
		}
		if (!chicken.m_oldValueStats.ContainsKey(ChickenStat.xp))
		{
			chicken.m_oldValueStats.Add(ChickenStat.xp, chicken.m_stats[ChickenStat.xp]);
		}
		if (!chicken.m_oldValueStats.ContainsKey(ChickenStat.level))
		{
			chicken.m_oldValueStats.Add(ChickenStat.level, chicken.m_stats[ChickenStat.level]);
		}
		oldXp = chicken.m_oldValueStats[ChickenStat.xp];
		oldLvl = chicken.m_oldValueStats[ChickenStat.level];
		m_menuLevel = guiMovieClip.FindByTag("mc_encart_level").gameObject.AddComponent<SousMenuLevel>();
		m_menuLevel.SetChickenInformation(currentChicken, oldXp, oldLvl);
		// The skills panel is refreshed again after the menu-specific setup, which can change the
		// chicken through the death check or RestFromTime.
		m_menuComp.Refresh();
		ShowEggAndFeather(showEggAndFeather);
	}

	public override void PrepareCloseInterface()
	{
		// The viewer is released before the base close runs, and nulled so the next
		// InitChickenView creates a new one.
		if (m_viewChicken != null)
		{
			m_viewChicken.Release();
			m_viewChicken = null;
		}
		base.PrepareCloseInterface();
	}

	/// <summary>
	/// Shows the shop panel and hides the other panels and the arena button layers. Every opening
	/// resets all three indices to 0 and the category to WEAPON, so the shop always starts on the
	/// first loaded weapon.
	/// </summary>
	private void InitEquipements()
	{
		UMovieClip uMovieClip = guiMovieClip.FindByTag("mc_encart_achat_armure") as UMovieClip;
		UMovieClipBase uMovieClipBase = guiMovieClip.FindByTag("mc_encart_select_options");
		UMovieClipBase uMovieClipBase2 = guiMovieClip.FindByTag("mc_encart_defi_ami");
		UMovieClipLayer layer = guiMovieClip.GetLayer("layer_btn_go_arenes");
		UMovieClipLayer layer2 = guiMovieClip.GetLayer("layer_fx_btn_arenes");
		UMovieClipLayer layer3 = guiMovieClip.GetLayer("layer_encart_bois");
		uMovieClip.Visible = true;
		uMovieClipBase2.Visible = false;
		uMovieClipBase.Visible = false;
		layer.Visible = false;
		layer2.Visible = false;
		layer3.Visible = false;
		m_clipEggsPrice = uMovieClip.FindByTag("mc_prix_oeuf");
		m_clipFeatherPrice = uMovieClip.FindByTag("mc_prix_plume");
		m_clipWin = uMovieClip.FindByTag("mc_win");
		UMovieClip menuClip = guiMovieClip.FindByTag("mc_encart_etoiles") as UMovieClip;
		m_starsManager = new StarsManager(menuClip);
		// A first star display; UpdateSelectedAccessory replaces it right away with the selected
		// item's half-star count.
		m_starsManager.Show(7);
		m_accessoryType = typeAccessory.WEAPON;
		m_currentAccessorySelected = new Dictionary<typeAccessory, int>();
		m_helmets = uMovieClip.FindByTag("mc_casques") as UMovieClip;
		m_armor = uMovieClip.FindByTag("mc_armures") as UMovieClip;
		m_weapon = uMovieClip.FindByTag("mc_weapons_apercu") as UMovieClip;
		m_txtEquip = uMovieClip.FindByTag("mc_txt_objets");
		m_currentAccessorySelected.Add(typeAccessory.ARMOR, 0);
		m_currentAccessorySelected.Add(typeAccessory.HELMET, 0);
		m_currentAccessorySelected.Add(typeAccessory.WEAPON, 0);
		m_btnBuy = uMovieClip.FindByTag("btn_achat").GetComponent<GUIButton>();
		m_btnGift = uMovieClip.FindByTag("btn_offrir").GetComponent<GUIButton>();
		m_btnRemove = uMovieClip.FindByTag("btn_desequiper").GetComponent<GUIButton>();
		// Wear and Remove start hidden; UpdateSelectedAccessory then sets each button's visibility
		// from the selected item.
		m_btnRemove.Visible = false;
		m_btnWear = uMovieClip.FindByTag("btn_equiper").GetComponent<GUIButton>();
		m_btnWear.Visible = false;
		m_silhouette = uMovieClip.GetLayer("layer_silhouette");
		UpdateSelectedAccessory();
	}

	/// <summary>
	/// Turns each category's index into an id and then a frame number, and sets all three preview
	/// clips to their frames. Only the current category's id then drives the rest: whether it is in
	/// use, the new-menu flag, the stars, the free/total count, the buttons and the prices. An
	/// index at or past the end of its list leaves that category's id and frame at 0, and its clip
	/// keeps its previous frame.
	/// </summary>
	private void UpdateSelectedAccessory()
	{
		int armorFrame = 0;
		int helmetFrame = 0;
		int weaponFrame = 0;
		int armorId = 0;
		int helmetId = 0;
		int weaponId = 0;
		int armorIndex = m_currentAccessorySelected[typeAccessory.ARMOR];
		int helmetIndex = m_currentAccessorySelected[typeAccessory.HELMET];
		int weaponIndex = m_currentAccessorySelected[typeAccessory.WEAPON];
		if (armorIndex < ChickenAccessoryManager.m_loadedArmors.Count)
		{
			armorId = ChickenAccessoryManager.m_loadedArmors[armorIndex];
			armorFrame = ChickenAccessoryManager.GetFrameForAccessorieById(armorId);
			m_armor.SetState(armorFrame);
		}
		if (helmetIndex < ChickenAccessoryManager.m_loadedHelmets.Count)
		{
			helmetId = ChickenAccessoryManager.m_loadedHelmets[helmetIndex];
			helmetFrame = ChickenAccessoryManager.GetFrameForAccessorieById(helmetId);
			m_helmets.SetState(helmetFrame);
		}
		if (weaponIndex < ChickenAccessoryManager.m_loadedWeapons.Count)
		{
			weaponId = ChickenAccessoryManager.m_loadedWeapons[weaponIndex];
			weaponFrame = ChickenAccessoryManager.GetFrameForAccessorieById(weaponId);
			m_weapon.SetState(weaponFrame);
		}
		bool canEquip = false;
		bool canGive = false;
		bool isHeld = false;
		bool isInUse = false;
		int selectedId = -1;
		int selectedFrame = 0;
		bool isNew = false;
		Dictionary<int, AllocatedAccessory> allocated = null;
		int nbHalfStars = 0;
		switch (m_accessoryType)
		{
		case typeAccessory.ARMOR:
			selectedId = armorId;
			selectedFrame = armorFrame;
			isInUse = (ChickenManager.Instance.CurrentChicken.GetActualAccessory(typeAccessory.ARMOR) == armorId);
			allocated = ChickenManager.Instance.MyArmors;
			// isNew is the value SetNewMenu returns. When it is true, the chicken profile is sent
			// through UpdateChickenProfile below.
			isNew = ChickenManager.Instance.CurrentChicken.SetNewMenu(Chicken.NewMenu.ARMORS, false);
			nbHalfStars = ChickenAccessoryManager.GetNbHalfStarsForAccessorieById(armorId);
			ChickenManager.Instance.CurrentChicken.SetNewMenu(Chicken.NewMenu.ARMORS, false);
			break;
		case typeAccessory.HELMET:
			selectedId = helmetId;
			selectedFrame = helmetFrame;
			isInUse = (ChickenManager.Instance.CurrentChicken.GetActualAccessory(typeAccessory.HELMET) == helmetId);
			allocated = ChickenManager.Instance.MyHelmets;
			isNew = ChickenManager.Instance.CurrentChicken.SetNewMenu(Chicken.NewMenu.HELMETS, false);
			nbHalfStars = ChickenAccessoryManager.GetNbHalfStarsForAccessorieById(helmetId);
			ChickenManager.Instance.CurrentChicken.SetNewMenu(Chicken.NewMenu.HELMETS, false);
			break;
		case typeAccessory.WEAPON:
			selectedId = weaponId;
			selectedFrame = weaponFrame;
			// A chicken can hold several weapons, so a weapon counts as in use when it is in
			// m_weapons. Armor and helmet are compared with the single accessory the chicken
			// wears.
			isInUse = ChickenManager.Instance.CurrentChicken.m_weapons.Contains(weaponId);
			allocated = ChickenManager.Instance.MyWeapons;
			isNew = ChickenManager.Instance.CurrentChicken.SetNewMenu(Chicken.NewMenu.WEAPONS, false);
			nbHalfStars = ChickenAccessoryManager.GetNbHalfStarsForAccessorieById(weaponId);
			ChickenManager.Instance.CurrentChicken.SetNewMenu(Chicken.NewMenu.WEAPONS, false);
			break;
		}
		m_starsManager.Show(nbHalfStars);
		if (isNew)
		{
			ChickenManager.Instance.UpdateChickenProfile(true, false, false);
		}
		if (allocated != null)
		{
			UpdateTextAccessory(selectedId, allocated);
		}
		m_clipWin.Visible = isInUse;
		canEquip = ChickenManager.Instance.CanEquipAccessory(selectedId);
		canGive = ChickenManager.Instance.CanGiveAccessory(selectedId);
		isHeld = ChickenManager.Instance.HasAccessory(selectedId);
		// Weapons never show Wear or Remove in this panel; they are equipped through the Buy
		// button. For armor and helmet, Wear needs CanEquipAccessory to be true and the item not
		// already held, and Remove shows whenever the item is held.
		if (m_accessoryType == typeAccessory.WEAPON)
		{
			m_btnWear.Visible = false;
			m_btnRemove.Visible = false;
		}
		else
		{
			m_btnWear.Visible = (canEquip && !isHeld);
			m_btnRemove.Visible = isHeld;
		}
		m_btnGift.Visible = canGive;
		// Only the preview clip for the current category is visible. The silhouette layer appears
		// only with armor.
		m_helmets.Visible = (m_accessoryType == typeAccessory.HELMET);
		m_weapon.Visible = (m_accessoryType == typeAccessory.WEAPON);
		m_armor.Visible = (m_accessoryType == typeAccessory.ARMOR);
		m_silhouette.Visible = (m_accessoryType == typeAccessory.ARMOR);
		// An in-use weapon is shown on the 3D chicken as a temporary accessory. In every other
		// case, a temporary accessory left from earlier is cleared by rebuilding the chicken from
		// its model.
		if (isInUse && m_accessoryType == typeAccessory.WEAPON)
		{
			m_viewChicken.SetTempAccessorie(m_accessoryType, selectedFrame);
		}
		else if (m_viewChicken.HasTempAccessory)
		{
			m_viewChicken.InitChickenFromModel();
		}
		// If the index was past the list end, the selected id is still -1 or 0 here, GetAccessory
		// returns null for it and both price labels are hidden.
		ChickenAccessory accessory = ChickenAccessoryManager.GetAccessory(selectedId, false);
		m_clipEggsPrice.Visible = (accessory != null && accessory.m_highPrice > 0);
		m_clipFeatherPrice.Visible = (accessory != null && accessory.m_price > 0);
		// When no accessory is found, the price labels are hidden and their text is not updated.
		if (accessory == null)
			return;
		Utils.SetClipText(m_clipEggsPrice, accessory.m_highPrice.ToString());
		Utils.SetClipText(m_clipFeatherPrice, accessory.m_price.ToString());
	}

	/// <summary>
	/// Writes "free/total" for the accessory. For example, 1 free out of 3 owned shows "1/3", and
	/// an id missing from the dictionary shows "0/0".
	/// </summary>
	private void UpdateTextAccessory(int idAccessory, Dictionary<int, AllocatedAccessory> allocated)
	{
		int nbFree = 0;
		int nbTotal = 0;
		if (allocated.ContainsKey(idAccessory))
		{
			AllocatedAccessory allocatedAccessory = allocated[idAccessory];
			nbFree = allocatedAccessory.m_nbFree;
			nbTotal = allocatedAccessory.m_nbTotal;
		}
		Utils.SetClipText(m_txtEquip, nbFree + "/" + nbTotal);
	}

	/// <summary>
	/// For weapons, the weapon selected in the list is removed, since several can be held. For
	/// armor and helmet, the piece the chicken wears is removed, whatever is selected. An
	/// out-of-range weapon index does nothing.
	/// </summary>
	private void DesequipCurrentEquipement()
	{
		int accessoryId = -1;
		if (m_accessoryType == typeAccessory.WEAPON)
		{
			int index = m_currentAccessorySelected[typeAccessory.WEAPON];
			if (index < ChickenAccessoryManager.m_loadedWeapons.Count)
			{
				int weaponId = ChickenAccessoryManager.m_loadedWeapons[index];
				DesequipEquipment(weaponId);
			}
		}
		else
		{
			accessoryId = ChickenManager.Instance.CurrentChicken.GetActualAccessory(m_accessoryType);
			DesequipEquipment(accessoryId);
		}
	}

	/// <summary>
	/// After unequipping, the 3D view is rebuilt from the model and the panel redrawn, so the
	/// Remove button and the win marker follow the new state.
	/// </summary>
	private void DesequipEquipment(int _currentAccessory)
	{
		ChickenManager.Instance.DesequipGivenAccessoryFromGivenChicken(_currentAccessory, ChickenManager.Instance.CurrentChicken);
		m_viewChicken.InitChickenFromModel();
		UpdateSelectedAccessory();
	}

	/// <summary>
	/// Shows the option panel and the arena button layers, and makes the back button lead to
	/// Poulailler. A chicken whose rip stat is 1 gets the death popup; otherwise RestFromTime runs.
	/// Chat messages are requested in both cases.
	/// </summary>
	private void InitMenuMain()
	{
		UMovieClipBase uMovieClipBase = guiMovieClip.FindByTag("mc_encart_achat_armure");
		UMovieClipBase uMovieClipBase2 = guiMovieClip.FindByTag("mc_encart_select_options");
		UMovieClipBase uMovieClipBase3 = guiMovieClip.FindByTag("mc_encart_defi_ami");
		UMovieClipLayer layer = guiMovieClip.GetLayer("layer_btn_go_arenes");
		UMovieClipLayer layer2 = guiMovieClip.GetLayer("layer_fx_btn_arenes");
		UMovieClipLayer layer3 = guiMovieClip.GetLayer("layer_encart_bois");
		uMovieClipBase.Visible = false;
		uMovieClipBase3.Visible = false;
		uMovieClipBase2.Visible = true;
		layer.Visible = true;
		layer2.Visible = true;
		layer3.Visible = true;
		m_backMenu = GUIConstants.MenuType.Poulailler;
		if (ChickenManager.Instance.CurrentChicken.GetStat(ChickenStat.rip, true) == 1)
		{
			GUIManager.OpenPopup(GUIConstants.PopupType.Death, false);
		}
		else
		{
			ChickenManager.Instance.CurrentChicken.RestFromTime();
		}
		HttpRequests.GetChatMessages();
	}

	private void InitArenes()
	{
		UMovieClipBase uMovieClipBase = guiMovieClip.FindByTag("mc_encart_achat_armure");
		UMovieClipBase uMovieClipBase2 = guiMovieClip.FindByTag("mc_encart_select_options");
		UMovieClipBase uMovieClipBase3 = guiMovieClip.FindByTag("mc_encart_defi_ami");
		UMovieClipLayer layer = guiMovieClip.GetLayer("layer_btn_go_arenes");
		UMovieClipLayer layer2 = guiMovieClip.GetLayer("layer_fx_btn_arenes");
		UMovieClipLayer layer3 = guiMovieClip.GetLayer("layer_encart_bois");
		uMovieClipBase.Visible = false;
		uMovieClipBase2.Visible = false;
		uMovieClipBase3.Visible = false;
		layer.Visible = false;
		layer2.Visible = false;
		layer3.Visible = false;
	}

	private void InitDefiFriend()
	{
		UMovieClipBase uMovieClipBase = guiMovieClip.FindByTag("mc_encart_achat_armure");
		UMovieClipBase uMovieClipBase2 = guiMovieClip.FindByTag("mc_encart_select_options");
		UMovieClipBase uMovieClipBase3 = guiMovieClip.FindByTag("mc_encart_defi_ami");
		UMovieClipLayer layer = guiMovieClip.GetLayer("layer_btn_go_arenes");
		UMovieClipLayer layer2 = guiMovieClip.GetLayer("layer_fx_btn_arenes");
		UMovieClipLayer layer3 = guiMovieClip.GetLayer("layer_encart_bois");
		uMovieClipBase.Visible = false;
		uMovieClipBase2.Visible = false;
		uMovieClipBase3.Visible = true;
		layer.Visible = false;
		layer2.Visible = false;
		layer3.Visible = false;
	}

	/// <summary>
	/// Hides the placeholder layers and the egg clip and uses the egg clip's position for the 3D
	/// viewer. The viewer's game object is created only once and reused on later calls.
	/// </summary>
	private void InitChickenView()
	{
		guiMovieClip.GetLayer("layer_fake_poulet").Visible = false;
		guiMovieClip.GetLayer("layer_oeuf_poulet").Visible = false;
		UMovieClipBase uMovieClipBase = guiMovieClip.FindByTag("mc_oeuf_poulet");
		uMovieClipBase.Visible = false;
		Chicken currentChicken = ChickenManager.Instance.CurrentChicken;
		Transform parent = guiMovieClip.transform;
		Vector3 pos = new Vector3(uMovieClipBase.transform.position.x, uMovieClipBase.transform.position.y, uMovieClipBase.transform.position.z);
		if (m_viewChicken == null)
		{
			GameObject gameObject = new GameObject();
			m_viewChicken = gameObject.AddComponent<ChickenViewer>();
		}
		m_viewChicken.SetParameters(currentChicken, parent, pos, GetLayerID(), false, true, -10f);
	}

	/// <summary>
	/// Only an accessory that is not already held goes through the equip steps: shop equip,
	/// EquipAccessories, ChoseWeapon(-1, false), then DesequipAccessories(true, false). The view
	/// and panel are rebuilt in every case, so a held item just refreshes the screen.
	/// </summary>
	private void EquipAccessory(ChickenAccessory accessorie)
	{
		bool isHeld = ChickenManager.Instance.HasAccessory(accessorie.m_id);
		if (!isHeld)
		{
			ChickenManager.Instance.EquipShopAccessory(accessorie.m_id, ChickenManager.Instance.CurrentChicken);
			ChickenManager.Instance.CurrentChicken.EquipAccessories();
			ChickenManager.Instance.CurrentChicken.ChoseWeapon(-1, false);
			ChickenManager.Instance.CurrentChicken.DesequipAccessories(true, false);
		}
		m_viewChicken.InitChickenFromModel();
		UpdateSelectedAccessory();
	}

	/// <summary>
	/// The base setup runs first; a null button is then skipped. Buttons are matched by buttonName.
	/// Values stored with SetParam are read back in the handlers by casting through int, so menu
	/// types and categories travel as their enum values.
	/// </summary>
	protected override void InitButton(GUIButton _button)
	{
		base.InitButton(_button);
		if (_button == null)
		{
			return;
		}
		switch (_button.buttonName)
		{
		case "btn_go_arenes":
			_button.SetCallBack(OnOpenFightModePopup);
			break;
		case "btn_entrainement":
			Utils.SetClipVisible(_button.GetMovieClip(), "mc_new", false);
			_button.SetCallBack(OnGotoPage);
			_button.SetParam(GUIConstants.MenuType.Training);
			break;
		case "btn_capacites":
			Utils.SetClipVisible(_button.GetMovieClip(), "mc_new", false);
			_button.SetCallBack(OnGotoPage);
			_button.SetParam(GUIConstants.MenuType.Capacites);
			break;
		case "btn_equipement":
			// The equipment badge shows when any of the weapon, armor or helmet flags is set.
			Utils.SetClipVisible(_button.GetMovieClip(), "mc_new", ChickenManager.Instance.CurrentChicken.IsNewMenu(Chicken.NewMenu.WEAPONS) || ChickenManager.Instance.CurrentChicken.IsNewMenu(Chicken.NewMenu.ARMORS) || ChickenManager.Instance.CurrentChicken.IsNewMenu(Chicken.NewMenu.HELMETS));
			_button.SetCallBack(OnGotoPage);
			_button.SetParam(GUIConstants.MenuType.Equipements);
			break;
		case "btn_nourrir":
			Utils.SetClipVisible(_button.GetMovieClip(), "mc_new", ChickenManager.Instance.CurrentChicken.IsNewMenu(Chicken.NewMenu.SEEDS));
			_button.SetCallBack(OnGotoPage);
			_button.SetParam(GUIConstants.MenuType.SeedsWindow);
			break;
		case "btn_laboratoire":
			Utils.SetClipVisible(_button.GetMovieClip(), "mc_new", ChickenManager.Instance.CurrentChicken.IsNewMenu(Chicken.NewMenu.PILLS));
			_button.SetCallBack(OnGotoPage);
			_button.SetParam(GUIConstants.MenuType.PillsWindow);
			break;
		case "btn_single_player":
			_button.SetCallBack(OnGotoPage);
			_button.SetParam(GUIConstants.MenuType.FighterSelection);
			break;
		case "btn_multi_friendly":
			_button.SetCallBack(OnGotoFightMultyFriendly);
			break;
		case "btn_multi_death":
			_button.SetCallBack(OnGotoFightDeath);
			break;
		case "btn_tounois":
			_button.SetCallBack(OnGotoFightTournament);
			break;
		case "btn_armure":
			// The second callback, OnCheckCategory, returns false for the category already shown.
			_button.SetCallBack(OnAccessoryCategory, OnCheckCategory);
			_button.SetParam(typeAccessory.ARMOR);
			Utils.SetClipVisible(_button.GetMovieClip(), "mc_new", ChickenManager.Instance.CurrentChicken.IsNewMenu(Chicken.NewMenu.ARMORS));
			// Armor and helmet buttons are hidden for YOUNG and EGG chickens; the weapon button is
			// hidden only for EGG.
			_button.Visible = !(ChickenManager.Instance.CurrentChicken.CATEGORY == Category.YOUNG || ChickenManager.Instance.CurrentChicken.CATEGORY == Category.EGG);
			break;
		case "btn_casque":
			Utils.SetClipVisible(_button.GetMovieClip(), "mc_new", ChickenManager.Instance.CurrentChicken.IsNewMenu(Chicken.NewMenu.HELMETS));
			_button.SetCallBack(OnAccessoryCategory, OnCheckCategory);
			_button.SetParam(typeAccessory.HELMET);
			_button.Visible = !(ChickenManager.Instance.CurrentChicken.CATEGORY == Category.YOUNG || ChickenManager.Instance.CurrentChicken.CATEGORY == Category.EGG);
			break;
		case "btn_arme":
			Utils.SetClipVisible(_button.GetMovieClip(), "mc_new", ChickenManager.Instance.CurrentChicken.IsNewMenu(Chicken.NewMenu.WEAPONS));
			_button.SetCallBack(OnAccessoryCategory, OnCheckCategory);
			_button.SetParam(typeAccessory.WEAPON);
			_button.Visible = (ChickenManager.Instance.CurrentChicken.CATEGORY != Category.EGG);
			break;
		case "btn_fleche_rouge01":
			_button.SetCallBack(OnRedArrow);
			// The -1 and 1 stored here are added to the index in OnRedArrow.
			_button.SetParam(-1);
			break;
		case "btn_fleche_rouge02":
			_button.SetCallBack(OnRedArrow);
			_button.SetParam(1);
			break;
		case "btn_equiper":
			_button.SetCallBack(OnWearEquip);
			break;
		case "btn_achat":
			_button.SetCallBack(OnBuyEquip);
			break;
		case "btn_desequiper":
			_button.SetCallBack(OnRemove);
			break;
		case "btn_offrir":
			_button.SetCallBack(OnGiveEquip);
			break;
		case "btn_custo":
			_button.SetCallBack(OnRelook);
			break;
		case "btn_defi_ami":
			_button.SetParam(GUIConstants.MenuType.FriendsPage);
			_button.SetCallBack(OnGotoPage);
			break;
		case "btn_defi_ami_bluethooh":
			_button.SetParam(GUIConstants.MenuType.ChickenBTConnection);
			_button.SetCallBack(OnGotoPage);
			break;
		case "btn_classement":
			_button.SetParam(GUIConstants.MenuType.LeaderBoard);
			_button.SetCallBack(OnGotoPage);
			break;
		}
	}

	/// <summary>
	/// Maps the current category's index to an id through the loaded list, then looks the id up in
	/// that category's full collection. Unlike UpdateSelectedAccessory, it does not check the index
	/// against the list length first.
	/// </summary>
	private ChickenAccessory GetCurrentSelectedAccessory()
	{
		ChickenAccessory result = null;
		switch (m_accessoryType)
		{
		case typeAccessory.ARMOR:
			result = ChickenAccessoryManager.m_allArmors[ChickenAccessoryManager.m_loadedArmors[m_currentAccessorySelected[m_accessoryType]]];
			break;
		case typeAccessory.HELMET:
			result = ChickenAccessoryManager.m_allHelmets[ChickenAccessoryManager.m_loadedHelmets[m_currentAccessorySelected[m_accessoryType]]];
			break;
		case typeAccessory.WEAPON:
			result = ChickenAccessoryManager.m_allWeapons[ChickenAccessoryManager.m_loadedWeapons[m_currentAccessorySelected[m_accessoryType]]];
			break;
		}
		return result;
	}

	private bool OnAccessoryCategory(GUIButton _btn)
	{
		// The parameter comes back boxed, so it is unboxed as int before the cast to the enum.
		typeAccessory param = (typeAccessory)(int)_btn.GetParam();
		m_accessoryType = param;
		UpdateSelectedAccessory();
		return true;
	}

	private bool OnCheckCategory(GUIButton _btn)
	{
		typeAccessory param = (typeAccessory)(int)_btn.GetParam();
		return param != m_accessoryType;
	}

	private bool OnRedArrow(GUIButton _btn)
	{
		// Example: with 3 loaded weapons and index 2, pressing right gives 3, which is clamped to
		// the last index, 2.
		int step = (int)_btn.GetParam();
		int index = m_currentAccessorySelected[m_accessoryType];
		index += step;
		int lastIndex = 0;
		switch (m_accessoryType)
		{
		case typeAccessory.ARMOR:
			lastIndex = ChickenAccessoryManager.m_loadedArmors.Count - 1;
			break;
		case typeAccessory.HELMET:
			lastIndex = ChickenAccessoryManager.m_loadedHelmets.Count - 1;
			break;
		case typeAccessory.WEAPON:
			lastIndex = ChickenAccessoryManager.m_loadedWeapons.Count - 1;
			break;
		}
		// Index is clamped, not wrapped: pressing left on the first item stays at 0. With an empty
		// list the index stays at 0, which UpdateSelectedAccessory treats as out of range.
		index = Mathf.Clamp(index, 0, Mathf.Max(lastIndex, 0));
		m_currentAccessorySelected[m_accessoryType] = index;
		UpdateSelectedAccessory();
		return true;
	}

	private bool OnWearEquip(GUIButton _btn)
	{
		ChickenAccessory currentSelectedAccessory = GetCurrentSelectedAccessory();
		EquipAccessory(currentSelectedAccessory);
		return true;
	}

	/// <summary>
	/// An item already held is only equipped. One the player can pay for is bought, then equipped.
	/// Otherwise a not-enough-money popup opens. The egg and feather counters are refreshed in
	/// every case, including when no accessory is selected.
	/// </summary>
	private bool OnBuyEquip(GUIButton _btn)
	{
		ChickenAccessory currentSelectedAccessory = GetCurrentSelectedAccessory();
		if (currentSelectedAccessory != null)
		{
			if (ChickenManager.Instance.HasAccessory(currentSelectedAccessory.m_id))
			{
				EquipAccessory(currentSelectedAccessory);
			}
			else if (ChickenManager.Instance.CanPay(currentSelectedAccessory.m_price, currentSelectedAccessory.m_highPrice))
			{
				ChickenAccessoryManager.BuyBulkyAccessory(currentSelectedAccessory);
				EquipAccessory(currentSelectedAccessory);
			}
			else
			{
				PopupBase.PopupConfig popupConfig = new PopupBase.PopupConfig();
				popupConfig.OnAnswer = GotoBuyMoney;
				popupConfig.SetText("Message", UTextManager.GetText("txt__NotEnoughMoney"));
				popupConfig.SetText("Title", UTextManager.GetText("txt__NotEnoughMoneyTitle"));
				popupConfig.SetBtnVisible("btn_valid", true);
				popupConfig.SetBtnVisible(BTN_BACK, true);
				// This handler is the one the popup keeps. Answering true goes to the AppStore
				// menu; answering false does nothing.
				popupConfig.OnAnswer = delegate(bool obj)
				{
					if (obj)
					{
						GUIManager.GotoMenu(GUIConstants.MenuType.AppStore);
					}
				};
				GUIManager.OpenPopup(GUIConstants.PopupType.Generic, false, popupConfig);
			}
		}
		RefreshEggCountTxt();
		RefreshFeatherCountTxt();
		return true;
	}

	private bool OnLockBuyEquip(GUIButton _button)
	{
		ChickenAccessory currentSelectedAccessory = GetCurrentSelectedAccessory();
		if (currentSelectedAccessory != null)
		{
			return ChickenManager.Instance.CanPay(currentSelectedAccessory.m_price, currentSelectedAccessory.m_highPrice);
		}
		return false;
	}

	private bool OnGiveEquip(GUIButton _btn)
	{
		// Passes the selected accessory to FriendsManager together with GiftPage as the menu to
		// use.
		FriendsManager.Instance.SetAccessoryGift(GUIConstants.MenuType.GiftPage, GetCurrentSelectedAccessory());
		return true;
	}

	private bool OnGotoPage(GUIButton _button)
	{
		// Reads back the menu type that InitButton stored on the button.
		GUIConstants.MenuType param = (GUIConstants.MenuType)(int)_button.GetParam();
		GUIManager.GotoMenu(param);
		return true;
	}

	private void GotoBuyMoney(bool _param)
	{
		GUIManager.GotoMenu(GUIConstants.MenuType.Shop);
	}

	private bool OnRelook(GUIButton _button)
	{
		ChickenManager.Instance.Relook();
		return true;
	}

	private bool OnGotoFightMultyFriendly(GUIButton _button)
	{
		// Each fight button passes a fight type and two menu types to SelectOpponent; SeedsWindow
		// is the second menu for all three.
		SelectOpponent.Instance.GoToFightSelection(FightType.MULTI, GUIConstants.MenuType.FighterSelection, GUIConstants.MenuType.SeedsWindow);
		return true;
	}

	private bool OnGotoFightDeath(GUIButton _button)
	{
		SelectOpponent.Instance.GoToFightSelection(FightType.DEATH_FRIENDS, GUIConstants.MenuType.ChallengeFriends, GUIConstants.MenuType.SeedsWindow);
		return true;
	}

	private bool OnGotoFightTournament(GUIButton _button)
	{
		SelectOpponent.Instance.GoToFightSelection(FightType.TOURNAMENT, GUIConstants.MenuType.Tournament, GUIConstants.MenuType.SeedsWindow);
		return true;
	}

	private bool OnRemove(GUIButton _button)
	{
		DesequipCurrentEquipement();
		return true;
	}

	private bool OnOpenFightModePopup(GUIButton _button)
	{
		GUIManager.OpenPopup(GUIConstants.PopupType.FightMode, false);
		return true;
	}

	/// <summary>
	/// The null check covers a Refresh that runs before InitInterface has created the skills panel.
	/// </summary>
	public override void Refresh()
	{
		base.Refresh();
		if (m_menuComp != null)
		{
			m_menuComp.Refresh();
		}
	}

	public override void CloseInterface()
	{
		// Saves the current xp and level as the old values, so the next EndInitInterface starts
		// the level panel from here. Level is read from LEVEL here, while the first seeding in
		// EndInitInterface reads m_stats. This assumes EndInitInterface has already created the
		// dictionary.
		Chicken currentChicken = ChickenManager.Instance.CurrentChicken;
		currentChicken.m_oldValueStats[ChickenStat.xp] = currentChicken.m_stats[ChickenStat.xp];
		currentChicken.m_oldValueStats[ChickenStat.level] = currentChicken.LEVEL;
		base.CloseInterface();
	}
}
