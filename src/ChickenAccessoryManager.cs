/*
 * Keeps master tables of every weapon, helmet and armor read from the accessory XML at Start, plus
 * the shop's browsing state. That state is a list of ids per type that the chicken last passed to
 * Reload may use, a current index into each list, and the type on display. Reload filters the
 * master tables by the chicken's category stat. After that, the browse, price, image and purchase
 * methods read the entry at the current index of the displayed type. Purchases charge through
 * ChickenManager and record ownership counts there. All of this state is static and shared, so
 * EquipBotAccordingLevel also rebuilds the shop lists.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using UnityEngine;
using BulkyPix.Unity;

public class ChickenAccessoryManager : MonoBehaviour
{
	/// <summary>
	/// Percent chances and per-turn multipliers used by CheckWeaponEquipment; they are added into a
	/// threshold for a roll from 0 to 100.
	/// </summary>
	public static float CHANCE_WEAPON_EQUIPMENT = 10;
	public static float MULTIPLIER_WEAPON_EQUIPMENT = 2;
	
	public static float CHANCE_WEAPON_SWITCH = 5f;
	public static float MULTIPLIER_WEAPON_SWITCH = 5;
	
	public static float CHANCE_WEAPON_DROP = 10;
	public static float MULTIPLIER_WEAPON_DROP = 2;
	
	/// <summary>
	/// Positions in the matching m_loaded list, not accessory ids. Reload resets them to 0 and
	/// SetCurrentAccessory wraps them.
	/// </summary>
	public static int m_actualWeapon;
	public static int m_actualHelmet;
	public static int m_actualArmor;
	

	/// <summary>
	/// setDisplayAccessoryType changes this only when the requested type has loaded entries.
	/// </summary>
	public static typeAccessory m_accessoryTypeDisplay = typeAccessory.WEAPON;
	
	/// <summary>
	/// Ids from the master tables that the chicken given to Reload may use. Every lookup by current
	/// index reads these lists, so they stay empty until Reload runs.
	/// </summary>
	public static List<int>  m_loadedHelmets = new List<int>();
	public static List<int>  m_loadedArmors = new List<int>();
	public static List<int>  m_loadedWeapons = new List<int>();
	
	
	/// <summary>
	/// Master tables keyed by accessory id, filled at Start and read by the whole game.
	/// </summary>
	public static Dictionary<int , ChickenAccessory> m_allHelmets = new Dictionary<int, ChickenAccessory>();
	public static Dictionary<int , ChickenAccessory> m_allArmors = new Dictionary<int, ChickenAccessory>();
	public static Dictionary<int , ChickenWeapon > m_allWeapons = new Dictionary<int , ChickenWeapon >();
	
	public static int m_actualPotion = 0;
	/// <summary>
	/// Three potion flags, cleared by Reload.
	/// </summary>
	public static bool[] m_equipedPotion = new bool[3];
	
	static Dictionary<string , int> m_textureIds;
	
	private void Start()
	{


		
		// Clearing first lets another Start rebuild the tables instead of failing on duplicate
		// keys; an id repeated within one type still makes Add throw.
		m_allWeapons.Clear();
		m_allHelmets.Clear();
		m_allArmors.Clear();
		
		XmlDocument a_XMLFile = MEData.LoadXMLFromPath("xml/Accessory", true);
		
		XmlNodeList _nodesListAccessory = a_XMLFile.GetElementsByTagName("accessory");
			
		foreach(XmlNode _node in _nodesListAccessory)
		{		 
			int _id = int.Parse(_node.Attributes["id"].Value);
			// The type attribute selects the table: "0" for weapons, "1" for helmets, "2" for
			// armor, and any other value is skipped. Weapons load through ChickenWeapon.loadWeapon
			// and the others through loadAccessory.
			switch(_node.Attributes["type"].Value)
			{
			case "0":
				m_allWeapons.Add(_id, new ChickenWeapon());
				m_allWeapons[_id].loadWeapon(_id, _node);
				break;
			case "1":
				m_allHelmets.Add(_id, new ChickenAccessory());
				m_allHelmets[_id].loadAccessory(_id, _node);
				break;
			case "2":
				m_allArmors.Add(_id, new ChickenAccessory());
				m_allArmors[_id].loadAccessory(_id, _node);
				break;
			}	
			
		}	
		
	}

	static public bool IsDisplaying( typeAccessory a_type){
		return m_accessoryTypeDisplay == a_type;
	}
	
	/// <summary>
	/// Runs once per turn for a chicken and returns the id of its weapon afterwards, or -1 when it
	/// has none and no unused weapon to draw. The turn counter rises first, so no switch or drop
	/// can happen until the sixth call after the last equip. Example: at turn 6 with 2 unused
	/// weapons, the switch roll succeeds under 5*2 + 5*6 = 40; failing that, the drop roll succeeds
	/// at or under 10 + 6*2 = 22. Either outcome unequips, draws NextWeapon, stores it in
	/// m_previousWeapon and equips it.
	/// </summary>
	static public int CheckWeaponEquipment(Chicken a_chicken)
	{
		int newWeaponId = -1;
		if (a_chicken.HasEquippedWeapon())
		{
			a_chicken.m_nbTurnEquipped ++;
			if (a_chicken.m_nbTurnEquipped > 5 && a_chicken.m_unusedWeapons.Count > 0 && UnityEngine.Random.Range(0f, 100f) < (CHANCE_WEAPON_SWITCH * a_chicken.m_unusedWeapons.Count) + MULTIPLIER_WEAPON_SWITCH * a_chicken.m_nbTurnEquipped )
			{
				a_chicken.m_nbTurnEquipped = 0;
				a_chicken.DesequipWeapon();
				newWeaponId = a_chicken.m_previousWeapon = a_chicken.NextWeapon();
				a_chicken.EquipCurrentWeapon();
			}
			else if (a_chicken.m_nbTurnEquipped > 5 && UnityEngine.Random.Range(0f, 100f) <= CHANCE_WEAPON_DROP + a_chicken.m_nbTurnEquipped * MULTIPLIER_WEAPON_DROP)
			{
				a_chicken.DesequipWeapon();
				a_chicken.m_nbTurnEquipped = 0;
				newWeaponId = a_chicken.m_previousWeapon = a_chicken.NextWeapon();
				a_chicken.EquipCurrentWeapon();
			}
			else
			{
				newWeaponId = a_chicken.m_previousWeapon;
			}
		}
		else if (a_chicken.m_unusedWeapons.Count > 0)
		{
			a_chicken.m_nbTurnEquipped = 0;
			newWeaponId = a_chicken.m_previousWeapon = a_chicken.NextWeapon();
			a_chicken.EquipCurrentWeapon();
		}
		return newWeaponId;
	}
	
	/// <summary>
	/// A type with no loaded entries is refused: the locked popup is shown and the current display
	/// type is kept.
	/// </summary>
	public static void setDisplayAccessoryType(typeAccessory a_type = typeAccessory.ARMOR)
	{
		if(!HasThisAccessoryType(a_type)) {
			MEMenu.AddPopup( 
				UTextManager.GetText("txt__LOCKED"),
				UTextManager.GetText("txt__LockDescription"), 
				MEPopupType.Alert);
			return;
		}
		m_accessoryTypeDisplay = a_type;
	
	
	}
	
	/// <summary>
	/// The id overload goes through GetAccessory, which returns a copy, so the purchase works on a
	/// detached instance.
	/// </summary>
	static public void BuyBulkyAccessory(int _idAccessory)
	{
		BuyBulkyAccessory(GetAccessory(_idAccessory));
	}
	
	static public void BuyBulkyAccessory(ChickenAccessory _AccessoryToBuy)
	{		
		if(_AccessoryToBuy == null)
			return;
	
		// Both the regular and the high price are checked and charged together; if the player
		// can't pay, nothing is charged, tracked or added.
		if (ChickenManager.Instance.CanPay(_AccessoryToBuy.m_price, _AccessoryToBuy.m_highPrice))
		{
			ChickenManager.Instance.Pay(_AccessoryToBuy.m_price, _AccessoryToBuy.m_highPrice);

//tracking ads
			ChickenAds.TYPE_BUY_TRACKING tracking = ChickenAds.TYPE_BUY_TRACKING.ARMOR;
			// Types other than the three listed keep the ARMOR tracking value.
			switch(_AccessoryToBuy.m_type)
			{
			case typeAccessory.ARMOR:
				tracking = ChickenAds.TYPE_BUY_TRACKING.ARMOR;
				break;
			case typeAccessory.HELMET:
				tracking = ChickenAds.TYPE_BUY_TRACKING.CASQUE;
				break;
			case typeAccessory.WEAPON:
				tracking = ChickenAds.TYPE_BUY_TRACKING.WEAPON;
				break;
			}

			ChickenAds.trackBuyEventWithFlurry(tracking, _AccessoryToBuy.m_id, _AccessoryToBuy.m_highPrice, _AccessoryToBuy.m_price);

			AddBulkyAccessory(_AccessoryToBuy);
			
		}	
	}
	
	static public void AddBulkyAccessory(int id)
	{
		AddBulkyAccessory(GetAccessory(id));
	}

	/// <summary>
	/// Ownership is counted per id in ChickenManager: the first unit creates an entry, and later
	/// units raise both the free and the total counts. The legendary flag is read from the master
	/// table because Copy doesn't pass m_legendary on. An id missing from the table for its type
	/// throws KeyNotFoundException; any other type is ignored.
	/// </summary>
	static public void AddBulkyAccessory( ChickenAccessory _accessoryToAdd )
	{
		if(_accessoryToAdd == null)
		{
			return;
		}
		int id = _accessoryToAdd.m_id;
		switch(_accessoryToAdd.m_type)
		{
		case typeAccessory.ARMOR:
			if(ChickenManager.Instance.MyArmors.ContainsKey(id))
			{
				ChickenManager.Instance.MyArmors[id].m_nbFree++;
				ChickenManager.Instance.MyArmors[id].m_nbTotal++;
			}
			else
			ChickenManager.Instance.MyArmors.Add(id, new AllocatedAccessory(false, m_allArmors[id].m_legendary));
			break;
		case typeAccessory.HELMET:
			if(ChickenManager.Instance.MyHelmets.ContainsKey(id))
			{
				ChickenManager.Instance.MyHelmets[id].m_nbFree++;
				ChickenManager.Instance.MyHelmets[id].m_nbTotal++;
			}
			else
			ChickenManager.Instance.MyHelmets.Add(id, new AllocatedAccessory(false, m_allHelmets[id].m_legendary));
			break;
		case typeAccessory.WEAPON:
			if(ChickenManager.Instance.MyWeapons.ContainsKey(id))
			{
				ChickenManager.Instance.MyWeapons[id].m_nbFree++;
				ChickenManager.Instance.MyWeapons[id].m_nbTotal++;
			}
			else
			ChickenManager.Instance.MyWeapons.Add(id, new AllocatedAccessory(false, m_allWeapons[id].m_legendary));
			break;
		}
	}

	/// <summary>
	/// Moves the index of the displayed type by pos and wraps it. A list with one entry or none
	/// leaves the index unchanged.
	/// </summary>
	public void SetCurrentAccessory( int pos  )
	{
		switch(m_accessoryTypeDisplay)
		{
		case typeAccessory.ARMOR:
			if(m_loadedArmors.Count > 1)
			{
				m_actualArmor += pos;
				
				// In C# the remainder keeps the sign of the dividend, so stepping back from 0 in a
				// list of 4 gives -1 % 4 = -1, which becomes the last index, 3. This is exact for
				// the steps of ±1 that PreviousOrNextAccessory passes.
				m_actualArmor %= m_loadedArmors.Count;
				
				if( m_actualArmor < 0)
					m_actualArmor = m_loadedArmors.Count-1;
			}
			break;
		case typeAccessory.HELMET:
			if(m_loadedHelmets.Count > 1)
			{
				m_actualHelmet += pos;
				
				m_actualHelmet %= m_loadedHelmets.Count;
				
				if( m_actualHelmet < 0)
					m_actualHelmet = m_loadedHelmets.Count-1;
			}
			break;
		case typeAccessory.WEAPON:
			if(m_loadedWeapons.Count > 1)
			{
				m_actualWeapon += pos;
				
				m_actualWeapon %= m_loadedWeapons.Count;
				
				if( m_actualWeapon < 0)
					m_actualWeapon = m_loadedWeapons.Count-1;
			}
			break;
		}
	}
	/// <summary>
	/// Rebuilds the shop lists for one chicken. An accessory is listed when the chicken's category
	/// stat is at least the accessory's category, which is 3 when the XML gives none. Indexes go
	/// back to 0 so they stay valid for the new lists, and the potion flags are cleared. List order
	/// follows the dictionaries' enumeration order.
	/// </summary>
	public static void Reload(Chicken a_chicken)
	{

		m_loadedWeapons.Clear();
		m_loadedHelmets.Clear();
		m_loadedArmors.Clear();

		m_actualArmor = m_actualHelmet = m_actualWeapon = 0;
		for(int i = 0 ; i < 3 ; ++i)
			m_equipedPotion[i] = false;

		foreach(KeyValuePair<int, ChickenWeapon> pair in m_allWeapons)
		{
			if(a_chicken.m_stats[ChickenStat.category] >= pair.Value.m_category)
				m_loadedWeapons.Add(pair.Key);
		}

		foreach(KeyValuePair<int, ChickenAccessory> pair in m_allArmors)
			if(a_chicken.m_stats[ChickenStat.category] >= pair.Value.m_category)
				m_loadedArmors.Add(pair.Key);
		

		foreach(KeyValuePair<int, ChickenAccessory> pair in m_allHelmets)
			if(a_chicken.m_stats[ChickenStat.category] >= pair.Value.m_category)
				m_loadedHelmets.Add(pair.Key);

	}
		
	//	Next = true   -> Next Accessory
	//	Next = false  -> Prev Accessory
	public void PreviousOrNextAccessory(bool Next = false)
	{
		int pos = (Next? 1 : -1 );
		
		SetCurrentAccessory( pos );
		
		
	}
	
	
	
	/// <summary>
	/// Returns the texture of the browsed accessory. When the displayed type has nothing loaded, a
	/// new empty 0x0 texture is made on each call.
	/// </summary>
	public Texture2D getActualAccessoryImage()
	{
		switch(m_accessoryTypeDisplay)
		{
		case typeAccessory.ARMOR:
			if(m_loadedArmors.Count > 0)
				return m_allArmors[m_loadedArmors[m_actualArmor]].m_image;
			return new Texture2D(0, 0);
		case typeAccessory.HELMET:
			if(m_loadedHelmets.Count > 0)
				return m_allHelmets[m_loadedHelmets[m_actualHelmet]].m_image;
			return new Texture2D(0, 0);
		case typeAccessory.WEAPON:
			if(m_loadedWeapons.Count > 0)
			{
				return m_allWeapons[m_loadedWeapons[m_actualWeapon]].m_image;
			}
			return new Texture2D(0, 0);
		}
		
		return new Texture2D(0, 0);
	}
	
	/// <summary>
	/// Reads the weapon's m_thumb, not m_image; an id that isn't a weapon throws.
	/// </summary>
	public static Texture2D getWeaponImage(int a_id)
	{
		return  m_allWeapons[a_id].m_thumb; 
	}
	
	/// <summary>
	/// Searches the full master tables, not the shop lists, so it answers for any known id; unknown
	/// ids give false.
	/// </summary>
	public static bool IsAccessoryLegendary(int a_id)
	{
		switch(FindBackTypeAccessory(a_id))
		{
		case typeAccessory.ARMOR:
			return  m_allArmors[a_id].m_legendary; 
		case typeAccessory.HELMET:
			return  m_allHelmets[a_id].m_legendary; 
		case typeAccessory.WEAPON:
			return  m_allWeapons[a_id].m_legendary; 
		}
		return false;
	}
	
	public bool IsActualAccessoryLegendary()
	{
		switch(m_accessoryTypeDisplay)
		{
		case typeAccessory.ARMOR:
			if(m_loadedArmors.Count > 0)
				return  m_allArmors[m_loadedArmors[m_actualArmor]].m_legendary; 
			return false;
		case typeAccessory.HELMET:
			if(m_loadedHelmets.Count > 0)
				return  m_allHelmets[m_loadedHelmets[m_actualHelmet]].m_legendary; 
			break;
		case typeAccessory.WEAPON:		
				if(m_loadedWeapons.Count > 0)
				{
					return m_allWeapons[m_loadedWeapons[m_actualWeapon]].m_legendary; 
				}
			break;
		}
		return false;
	}
	
	/// <summary>
	/// Shows the high price when it is above zero, otherwise the regular price. It reads the shared
	/// entry (copy false), so no copy is made.
	/// </summary>
	public int getActualAccessoryPrice()
	{
		return ( IsHighPriced() ? GetAccessory(GetShopAccessoryID(), false).m_highPrice : GetAccessory(GetShopAccessoryID(), false).m_price) ;
	}

	/// <summary>
	/// False outside play mode or when nothing is browsed.
	/// </summary>
	static public bool IsHighPriced ()
	{
		if(Application.isPlaying && GetAccessory(GetShopAccessoryID(), false) != null)
			return GetAccessory(GetShopAccessoryID(), false).m_highPrice > 0;
		return false;
	}
	public string getActualAccessoryBonuses()
	{
		switch(m_accessoryTypeDisplay)
		{
		case typeAccessory.ARMOR:
			if(m_loadedArmors.Count > 0)
				return  m_allArmors[m_loadedArmors[m_actualArmor]].getBonusesString(); 
			return string.Empty;
		case typeAccessory.HELMET:
			if(m_loadedHelmets.Count > 0)
				return  m_allHelmets[m_loadedHelmets[m_actualHelmet]].getBonusesString();
			return string.Empty;
		case typeAccessory.WEAPON:		
				if(m_loadedWeapons.Count > 0)
				{
					return m_allWeapons[m_loadedWeapons[m_actualWeapon]].getBonusesString(); 
				}
				return string.Empty;
		}
		
		return string.Empty;
	}
	
	
	/// <summary>
	/// Tables are checked in this order: weapons, then helmets, then armor. An id in more than one
	/// table resolves to the first match, and every lookup below that dispatches on type relies on
	/// this.
	/// </summary>
	static public typeAccessory FindBackTypeAccessory(int a_id)
	{
		if(m_allWeapons.ContainsKey(a_id))
			return typeAccessory.WEAPON;
		if(m_allHelmets.ContainsKey(a_id))
			return typeAccessory.HELMET;
		if(m_allArmors.ContainsKey(a_id))
			return typeAccessory.ARMOR;
		return typeAccessory.UNKNOWN;
	}

	/// <summary>
	/// By default returns a copy, so callers can change it without touching the master table; with
	/// copy false it returns the shared entry. Unknown ids return null.
	/// </summary>
	static public ChickenAccessory GetAccessory(int a_id, bool copy =true)
	{
		switch(FindBackTypeAccessory(a_id))
		{
		case typeAccessory.WEAPON:
			return copy ? m_allWeapons[a_id].Copy() : m_allWeapons[a_id] ;
		case typeAccessory.ARMOR:
			return copy ? m_allArmors[a_id].Copy() : m_allArmors[a_id] ;
		case typeAccessory.HELMET:
			return copy ? m_allHelmets[a_id].Copy() : m_allHelmets[a_id] ;
		}
		return null;
	}
	
	/// <summary>
	/// -1 means the id is in no table.
	/// </summary>
	static public int GetFrameForAccessorieById(int a_id)
	{
		switch(FindBackTypeAccessory(a_id))
		{
		case typeAccessory.WEAPON:
			if(m_allWeapons.ContainsKey(a_id))
					return m_allWeapons[a_id].m_frame; 
			return -1;
		case typeAccessory.ARMOR:
			if(m_allArmors.ContainsKey(a_id))
					return  m_allArmors[a_id].m_frame; 
			return -1;
		case typeAccessory.HELMET:
			if(m_allHelmets.ContainsKey(a_id))
					return  m_allHelmets[a_id].m_frame; 
			return -1;
	}
		return -1;
	}
	
	static public int GetNbHalfStarsForAccessorieById(int a_id)
	{
		switch(FindBackTypeAccessory(a_id))
		{
		case typeAccessory.WEAPON:
			if(m_allWeapons.ContainsKey(a_id))
					return m_allWeapons[a_id].m_halfStars; 
			return 0;
		case typeAccessory.ARMOR:
			if(m_allArmors.ContainsKey(a_id))
					return m_allArmors[a_id].m_halfStars; 
			return 0;
		case typeAccessory.HELMET:
			if(m_allHelmets.ContainsKey(a_id))
					return m_allHelmets[a_id].m_halfStars; 
			return 0;
		}
		return 0;
	}
	
	/// <summary>
	/// This lookup and the next two search only the lists built by Reload. An id outside the last
	/// chicken's category therefore gives an empty name, -1 or false, even though it is in the
	/// master tables.
	/// </summary>
	static public string GetAccessoryName(int a_id)
	{
		switch(FindBackTypeAccessory(a_id))
		{
		case typeAccessory.WEAPON:
			foreach(int id in m_loadedWeapons)
				if(id==a_id)
					return m_allWeapons[id].m_name;
			return string.Empty;
		case typeAccessory.ARMOR:
			foreach(int id in m_loadedArmors)
				if(id==a_id)
					return m_allArmors[id].m_name;
			return string.Empty;
		case typeAccessory.HELMET:
			foreach(int id in m_loadedHelmets)
				if(id==a_id)
					return m_allHelmets[id].m_name;
			return string.Empty;
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Returns the first loaded id whose name matches exactly.
	/// </summary>
	static public int GetAccessoryIdByName(typeAccessory _type, string _name)
	{		
		switch(_type)
		{
		case typeAccessory.WEAPON:
			foreach(int id in m_loadedWeapons)
				if(m_allWeapons[id].m_name==_name)
					return id;
			return -1;
		case typeAccessory.ARMOR:
			foreach(int id in m_loadedArmors)
				if(m_allArmors[id].m_name==_name)
					return id;
			return -1;
		case typeAccessory.HELMET:
			foreach(int id in m_loadedHelmets)
				if(m_allHelmets[id].m_name==_name)
					return id;
			return -1;
		}
		return -1;
	}
	static public bool DoesAccessoryExists(int a_id)
	{
		switch(FindBackTypeAccessory(a_id))
		{
		case typeAccessory.WEAPON:
			foreach(int id in m_loadedWeapons)
				if(id==a_id)
					return true;
			return false;
		case typeAccessory.ARMOR:
			foreach(int id in m_loadedArmors)
				if(id==a_id)
					return true;
			return false;
		case typeAccessory.HELMET:
			foreach(int id in m_loadedHelmets)
				if(id==a_id)
					return true;
			return false;
		}
		return false;
	}

	/// <summary>
	/// True when the player can afford the browsed accessory, and false outside play mode. The
	/// displayed type must have at least one loaded entry, because the index is read without a
	/// check.
	/// </summary>
	public bool LockBuy()
	{
		if(Application.isPlaying)
		switch(m_accessoryTypeDisplay)
		{
		case typeAccessory.WEAPON:
			return ChickenManager.Instance.CanPay(m_allWeapons[m_loadedWeapons[m_actualWeapon]].m_price,
			                                                          m_allWeapons[m_loadedWeapons[m_actualWeapon]].m_highPrice);
		case typeAccessory.ARMOR:
			return ChickenManager.Instance.CanPay(m_allArmors[m_loadedArmors[m_actualArmor]].m_price,
			                                                      m_allArmors[m_loadedArmors[m_actualArmor]].m_highPrice);
		case typeAccessory.HELMET:
			return ChickenManager.Instance.CanPay(m_allHelmets[m_loadedHelmets[m_actualHelmet]].m_price,
			                                                      m_allHelmets[m_loadedHelmets[m_actualHelmet]].m_highPrice);
		}
		return false;
	}
	
	/// <summary>
	/// Both checks pass the browsed id (-1 when nothing is browsed) to ChickenManager, and return
	/// false while no ChickenManager instance exists.
	/// </summary>
	static public bool CanEquipShopAccessory()
	{
		if(ChickenManager.Instance!=null)
			return ChickenManager.Instance.CanEquipAccessory(GetShopAccessoryID());
		return false;
	}
	static public bool AlreadyEquippedShopAccessory()
	{
		if(ChickenManager.Instance!=null)
			return ChickenManager.Instance.HasAccessory(GetShopAccessoryID());
		return false;
	}
		
	/// <summary>
	/// -1 outside play mode or when the displayed type has nothing loaded.
	/// </summary>
	static public int GetShopAccessoryID()
	{
		if(Application.isPlaying)
		switch(m_accessoryTypeDisplay)
		{
		case typeAccessory.WEAPON:
			if(m_allWeapons.Count > 0 && m_loadedWeapons.Count >0)
				return  m_allWeapons[m_loadedWeapons[m_actualWeapon]].m_id;
			return -1;
		case typeAccessory.ARMOR:
			if(m_allArmors.Count > 0 && m_loadedArmors.Count > 0)
				return  m_allArmors[m_loadedArmors[m_actualArmor]].m_id;
			return -1;
		case typeAccessory.HELMET:
			if(m_allHelmets.Count > 0 && m_loadedHelmets.Count > 0)
				return m_allHelmets[m_loadedHelmets[m_actualHelmet]].m_id;
			return -1;
		}
		return -1;
	}
	
	/// <summary>
	/// Weapons go through GetTranslatedBoosts, while helmets and armor return their master boost
	/// map itself, so changing the result changes the table. Returns null outside play mode.
	/// </summary>
	static public Dictionary<ChickenStat , int > GetActualShopAccessoryBoosts()
	{
		if(Application.isPlaying)
		switch(m_accessoryTypeDisplay)
		{
		case typeAccessory.WEAPON:
			return m_allWeapons[m_loadedWeapons[m_actualWeapon]].GetTranslatedBoosts();
		case typeAccessory.ARMOR:
			return m_allArmors[m_loadedArmors[m_actualArmor]].m_boosts;
		case typeAccessory.HELMET:
			return m_allHelmets[m_loadedHelmets[m_actualHelmet]].m_boosts;
		}
		return null;
	}
	
	/// <summary>
	/// Both checks look only at the lists built by the last Reload.
	/// </summary>
	public bool HasAccessory()
	{
		return  m_loadedHelmets.Count > 0 || m_loadedArmors.Count > 0 || m_loadedWeapons.Count > 0;
	}
	static public bool HasThisAccessoryType(typeAccessory a_type)
	{
		switch(a_type)
		{
		case typeAccessory.HELMET:
			return  m_loadedHelmets.Count > 0;
		case typeAccessory.WEAPON:
			return  m_loadedWeapons.Count > 0;
		case typeAccessory.ARMOR:
			return  m_loadedArmors.Count > 0;
		}
		return false;
	}
	 
	/// <summary>
	/// Reload runs with the bot, which also replaces the lists and indexes the shop screen uses.
	/// Chances are percentages of level: at LEVEL 10, a helmet is added with 15%, armor with 10%
	/// and weapons with 50%. The weapon count is a random fraction of LEVEL/4, truncated and capped
	/// at the loaded count, so 0 to 2 at level 10. Each pick is rerolled until it isn't already in
	/// m_weapons, then SetAccessories applies the result.
	/// </summary>
	static public void EquipBotAccordingLevel(Chicken a_bot)
	{
		Reload(a_bot);
		if (m_loadedHelmets.Count > 0 && UnityEngine.Random.Range(0f,100f) < a_bot.LEVEL * 1.5f)
			a_bot.m_accessories.Add( m_loadedHelmets[UnityEngine.Random.Range(0, m_loadedHelmets.Count)] );
		if (m_loadedArmors.Count > 0 && UnityEngine.Random.Range(0f, 100f) < a_bot.LEVEL)
			a_bot.m_accessories.Add( m_loadedArmors[UnityEngine.Random.Range(0, m_loadedArmors.Count)] );
		if (m_loadedWeapons.Count > 0 && UnityEngine.Random.Range(0f, 100f) < a_bot.LEVEL * 5f)
		{
			int k = (int)Mathf.Min(m_loadedWeapons.Count, UnityEngine.Random.Range(0f, 1f) * a_bot.LEVEL / 4f);
			for (int i = 0; i < k; i++)
			{
				int j = UnityEngine.Random.Range(0, m_loadedWeapons.Count);
				while (a_bot.m_weapons.Contains( m_loadedWeapons[j] ))
				{
					j = UnityEngine.Random.Range(0, m_loadedWeapons.Count);
				}
				a_bot.m_weapons.Add( m_loadedWeapons[j] );
			}
		}
		a_bot.SetAccessories();		
	}
}
