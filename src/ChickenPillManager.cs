/*
 * Keeps the catalogue of pills and seeds read from the XML data, filters it by the chicken's
 * growth, and tracks a browsing cursor over it for the shop. Start parses every pill and seed node
 * into flat lists; Reload then groups the items the current chicken may buy by their linked stat
 * into two dictionaries and resets the cursor indices. The price, image, description and boost
 * getters, the navigation methods and BuyDoping all read the item at the current stat and index,
 * so Reload must run after Start and before any of them. All of this state is static and shared by
 * every instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class ChickenPillManager : MonoBehaviour 
{
	/// <summary>
	/// Every parsed item, unfiltered; Reload builds the per-stat dictionaries from these.
	/// </summary>
	public static List<Doping> m_allPills		= new List<Doping>();
	public static List<Doping> m_allSeeds		= new List<Doping>();
	/// <summary>
	/// Buyable items grouped by their m_link stat; a stat is a key only if at least one item passed
	/// the growth filter.
	/// </summary>
	public static Dictionary<ChickenStat,List<Doping>> m_pills		= new Dictionary<ChickenStat, List<Doping>>();
	public static Dictionary<ChickenStat,List<Doping>> m_seeds		= new Dictionary<ChickenStat, List<Doping>>();
	/// <summary>
	/// Index into the list of currentStatPill; together the pair picks the displayed pill.
	/// </summary>
	public static int actualPill			= 0;		
	public static ChickenStat currentStatPill;
	public static int actualSeed			= 0;	
	public static ChickenStat currentStatSeed;
	/// <summary>
	/// Parsed once and kept across instances, so later Start calls reuse it instead of loading the
	/// file again.
	/// </summary>
	public static XmlDocument m_xml			= null;
	/// <summary>
	/// Set by the description, ID and image getters; GetActualDopingBoosts uses it to decide
	/// whether to read the seed cursor or the pill cursor.
	/// </summary>
	public static bool m_seedDisplayed		= false;
	private static ChickenPillManager m_instance		= null;

	/// <summary>
	/// Only the first assignment sticks; later instances leave the existing reference in place.
	/// </summary>
	public static ChickenPillManager Instance
    {
        get { return m_instance; }
        set
        {
            if (m_instance == null)
                m_instance = value;
        }
    }
	
	private void Start()
	{
		Instance = this;
		// Clearing first keeps a second Start from appending duplicates to the static lists.
		m_allPills.Clear();
		m_allSeeds.Clear();
		if(m_xml == null)
			m_xml = MEData.LoadXMLFromPath("xml/Dopings", true);
		foreach(XmlNode item in m_xml.GetElementsByTagName("pill"))
		{
			Doping doping = new Doping(item);
			m_allPills.Add(doping);
		}
		foreach(XmlNode item in m_xml.GetElementsByTagName("seed"))
		{
			Doping doping = new Doping(item);
			m_allSeeds.Add(doping);
		}
	}
	/// <summary>
	/// Rebuilds the buyable groups; an item passes when its category is 0 or the chicken has grown
	/// to that category. Example: an item with category 0 is always listed, one with a higher
	/// category only once HasGrownTo returns true. Both indices return to 0 but the current stats
	/// are kept, so a stat whose group vanished stays selected until DisplayDopingOfType or
	/// navigation moves it.
	/// </summary>
	public static void Reload()
	{
		m_pills.Clear();
		m_seeds.Clear();
		actualPill = 0;
		actualSeed = 0;
		foreach(Doping doping in m_allPills)
		{
			if(doping.m_category == 0 || ChickenManager.Instance.HasGrownTo((Category)doping.m_category))
			{
				if(!m_pills.ContainsKey(doping.m_link))
					m_pills.Add(doping.m_link,new List<Doping>());
				
				m_pills[doping.m_link].Add(doping);
			}
		}
		foreach(Doping doping in m_allSeeds)
		{
			if(doping.m_category == 0 || ChickenManager.Instance.HasGrownTo((Category)doping.m_category))
			{
				if(!m_seeds.ContainsKey(doping.m_link))
					m_seeds.Add(doping.m_link,new List<Doping>());
				
				m_seeds[doping.m_link].Add(doping);
			}
		}
	}
	/// <summary>
	/// Returns false outside play mode or when the current stat has no group; otherwise asks
	/// ChickenManager whether both prices of the selected item can be paid.
	/// </summary>
	public bool canPayDoping(DopeType a_type)
	{
		if(Application.isPlaying)
		{
			switch(a_type)
			{
			case DopeType.PILLS:
				if(m_pills.ContainsKey(currentStatPill))
					return ChickenManager.Instance.CanPay(m_pills[currentStatPill][actualPill].m_price, m_pills[currentStatPill][actualPill].m_highPrice);
				break;
			case DopeType.SEEDS:
				if(m_seeds.ContainsKey(currentStatSeed))
					return ChickenManager.Instance.CanPay(m_seeds[currentStatSeed][actualSeed].m_price, m_seeds[currentStatSeed][actualSeed].m_highPrice);
				break;
			}
		}
		return false;
	}
	/// <summary>
	/// True when at least one stat has an item left after the growth filter.
	/// </summary>
	public bool HasDopeToBuy(DopeType a_type)
	{
		switch(a_type)
		{
		case DopeType.PILLS:
			return m_pills.Count > 0;
		case DopeType.SEEDS:
			return m_seeds.Count > 0;
		}
		return false;
	}
	/// <summary>
	/// Charges both prices of the selected item, applies each stat boost and each bonus pair,
	/// refreshes the chicken profile, and returns the stat boosts that were applied. It indexes the
	/// dictionaries without checks, so callers should confirm canPayDoping or HasDopeToBuy first.
	/// </summary>
	public Dictionary<ChickenStat,int> BuyDoping(DopeType a_type)
	{
		Dictionary<ChickenStat,int> m_boostHistory = new Dictionary<ChickenStat, int>();
		switch(a_type)
		{
		case DopeType.PILLS:
			ChickenManager.Instance.Pay(m_pills[currentStatPill][actualPill].m_price, m_pills[currentStatPill][actualPill].m_highPrice);
			ChickenAds.trackBuyEventWithFlurry(ChickenAds.TYPE_BUY_TRACKING.PILLS,m_pills[currentStatPill][actualPill].m_id,m_pills[currentStatPill][actualPill].m_highPrice,m_pills[currentStatPill][actualPill].m_price);
			foreach(KeyValuePair<ChickenStat,int> boost in m_pills[currentStatPill][actualPill].m_boosts)
			{
				// m_boosts is a dictionary, so its keys are unique and this Add cannot meet a
				// duplicate key.
				m_boostHistory.Add(boost.Key,boost.Value);
				ChickenManager.Instance.AffectChickenStat(boost.Key,boost.Value);
			}
			foreach(KeyValuePair<int,int> boost in m_pills[currentStatPill][actualPill].m_bonus)
			{
				ChickenManager.Instance.ApplyDopingBonus(boost.Key,boost.Value);
			}
			break;
		case DopeType.SEEDS:
			ChickenManager.Instance.Pay(m_seeds[currentStatSeed][actualSeed].m_price, m_seeds[currentStatSeed][actualSeed].m_highPrice);
			ChickenAds.trackBuyEventWithFlurry(ChickenAds.TYPE_BUY_TRACKING.PILLS,m_seeds[currentStatSeed][actualSeed].m_id,m_seeds[currentStatSeed][actualSeed].m_highPrice,m_seeds[currentStatSeed][actualSeed].m_price);
			foreach(KeyValuePair<ChickenStat,int> boost in m_seeds[currentStatSeed][actualSeed].m_boosts)
			{
				m_boostHistory.Add(boost.Key,boost.Value);
				string tmp_before = ChickenManager.Instance.GetChickenStatValue(boost.Key, false);

				ChickenManager.Instance.AffectChickenStat(boost.Key,boost.Value);
				// After each stat change the player chicken reference is set again to the current
				// chicken.
				ChickenManager.Instance.m_ChickenPlayer = ChickenManager.Instance.CurrentChicken;
			}
			foreach(KeyValuePair<int,int> boost in m_seeds[currentStatSeed][actualSeed].m_bonus)
			{
				ChickenManager.Instance.ApplyDopingBonus(boost.Key,boost.Value);
			}
			break;
		}
		ChickenManager.Instance.UpdateChickenProfile(true, false, false);
		return m_boostHistory;
	}
	
	/// <summary>
	/// Returns the high price when the item has one, else the normal price. Example: price 500 with
	/// high price 3 returns 3; with high price 0 it returns 500. Outside play mode IsHighPriced is
	/// false, so the normal price is returned.
	/// </summary>
	public int GetActualDopingPrice(DopeType a_type)
	{
		switch(a_type)
		{
		case DopeType.PILLS:
			// For pills both the dictionary count and whether currentStatPill is a key are
			// checked. A stale key returns 0.
			if(m_pills.Count > 0 && m_pills.ContainsKey(currentStatPill))
				return IsHighPriced(a_type) ? m_pills[currentStatPill][actualPill].m_highPrice : m_pills[currentStatPill][actualPill].m_price;
			return 0;
		case DopeType.SEEDS:
			if(m_seeds.Count > 0 && m_seeds.ContainsKey(currentStatSeed))
				return IsHighPriced(a_type) ? m_seeds[currentStatSeed][actualSeed].m_highPrice : m_seeds[currentStatSeed][actualSeed].m_price;
			return 0;
		}
		return 0;
	}
	public int GetActualDopingFrame(DopeType a_type)
	{
		switch(a_type)
		{
		case DopeType.PILLS:
			if(m_pills.Count > 0 && m_pills.ContainsKey(currentStatPill))
				return m_pills[currentStatPill][actualPill].m_frame;
			return 0;
		case DopeType.SEEDS:
			if(m_seeds.Count > 0 && m_seeds.ContainsKey(currentStatSeed))
				return m_seeds[currentStatSeed][actualSeed].m_frame;
			return 0;
		}
		return 0;
	}
	/// <summary>
	/// An item counts as high priced when its high price is above zero.
	/// </summary>
	public bool IsHighPriced(DopeType a_type)
	{
		if(Application.isPlaying)
		{
			switch(a_type)
			{
			case DopeType.PILLS:
				if(m_pills.Count > 0 && m_pills.ContainsKey(currentStatPill))
					return m_pills[currentStatPill][actualPill].m_highPrice > 0;
				return false;
			case DopeType.SEEDS:
				if(m_seeds.Count > 0 && m_seeds.ContainsKey(currentStatSeed))
					return m_seeds[currentStatSeed][actualSeed].m_highPrice > 0;
				return false;
			}
		}
		return false;
	}
	/// <summary>
	/// Returns a text key made by prefixing "_description" to the item's name, or an empty string
	/// when nothing is selectable.
	/// </summary>
	public string GetActualDopingDescription(DopeType a_type)
	{
		m_seedDisplayed = a_type == DopeType.SEEDS;
		if(Application.isPlaying)
		{
			switch(a_type)
			{
			case DopeType.PILLS:
				if(m_pills.Count > 0 && m_pills.ContainsKey(currentStatPill))
					return "_description"+m_pills[currentStatPill][actualPill].m_name;
				return string.Empty;
			case DopeType.SEEDS:
				if(m_seeds.Count > 0 && m_seeds.ContainsKey(currentStatSeed))
					return "_description"+m_seeds[currentStatSeed][actualSeed].m_name;
				return string.Empty;
			}
		}
		return string.Empty;
	}
	/// <summary>
	/// Returns the cursor index within the current stat's group, not the item's m_id.
	/// </summary>
	public int GetActualDopingID(DopeType a_type)
	{
		m_seedDisplayed = a_type == DopeType.SEEDS;
		if(Application.isPlaying)
		{
			switch(a_type)
			{
			case DopeType.PILLS:
				return actualPill;
			case DopeType.SEEDS:
				return actualSeed;
			}
		}
		return 0;
	}
	/// <summary>
	/// Falls back to an empty texture rather than null when nothing is selectable.
	/// </summary>
	public Texture2D GetActualDopingImage(DopeType a_type)
	{
		m_seedDisplayed = a_type == DopeType.SEEDS;
		if(Application.isPlaying)
		{
			switch(a_type)
			{
			case DopeType.PILLS:
				if(m_pills.Count > 0)
					return m_pills[currentStatPill][actualPill].m_image;
				return new Texture2D(0,0);
			case DopeType.SEEDS:
				if(m_seeds.Count > 0 && m_seeds.ContainsKey(currentStatSeed))
					return m_seeds[currentStatSeed][actualSeed].m_image;
				return new Texture2D(0,0);
			}
		}
		return new Texture2D(0,0);
	}
	public Dictionary<ChickenStat,int> GetActualDopingBoosts()
	{
		if(Application.isPlaying)
		{
			if(m_seedDisplayed)
			{
				// The seed branch does not check that the current stat is a key. With a stale stat
				// it throws instead of returning null.
				if(m_seeds.Count > 0)
					return m_seeds[currentStatSeed][actualSeed].m_boosts;
			}
			else
			{
				if(m_pills.Count > 0 && m_pills.ContainsKey(currentStatPill))
					return m_pills[currentStatPill][actualPill].m_boosts;
			}
		}
		return null;
	}
	/// <summary>
	/// Selects the first item of a_stat when it has a group; otherwise steps forward to the stat
	/// after the current one, so the result need not be a_stat.
	/// </summary>
	public void DisplayDopingOfType(ChickenStat a_stat, DopeType a_type)
	{
		switch(a_type)
		{
		case DopeType.PILLS:
			if(m_pills.ContainsKey(a_stat))
			{
				currentStatPill = a_stat;
				actualPill = 0;
			}
			else ChangeDopingCategory(a_type);
			break;
		case DopeType.SEEDS:
			if(m_seeds.ContainsKey(a_stat))
			{
				currentStatSeed = a_stat;
				actualSeed = 0;
			}
			else ChangeDopingCategory(a_type);
			break;
		}
	}
	/// <summary>
	/// Moves the cursor to the neighbouring stat in the dictionary's key enumeration order,
	/// wrapping at both ends. Forward with keys A, B, C: from B the result is C, from C it wraps to
	/// A, and a current stat not among the keys gives A. Backward: from B the result is A, from A
	/// it wraps to C, and the index becomes the last item of the new group. Moving forward with no
	/// keys leaves the stat at ChickenStat.rip.
	/// </summary>
	private void ChangeDopingCategory(DopeType a_type, bool forward = true)
	{
		bool last=false;
		bool first=true;
		ChickenStat nextStat = ChickenStat.rip;
		switch(a_type)
		{
		case DopeType.PILLS:
			actualPill = 0;
		if(forward)
		{
			foreach(ChickenStat stat in m_pills.Keys)
			{
				// The first key is taken as a default, and the key right after the current one
				// replaces it.
				if(first || last)
				{
					nextStat = stat;
					first = false;
					last = false;
				}
				if(currentStatPill == stat)
					last=true;
			}
		}
		else
		{
			foreach(ChickenStat stat in m_pills.Keys)
			{
				// The !first test keeps a match on the very first key from stopping the scan,
				// which leaves nextStat on the last key and gives the wrap-around.
				if(currentStatPill == stat && !first)
					last= true;
				if(!last)
					nextStat = stat;
				if(first)
					first = false;
			}
			actualPill = m_pills[nextStat].Count-1;
		}
		currentStatPill = nextStat;
			break;
		case DopeType.SEEDS:
			actualSeed = 0;
		if(forward)
		{
			foreach(ChickenStat stat in m_seeds.Keys)
			{
				if(first || last)
				{
					nextStat = stat;
					first = false;
					last = false;
				}
				if(currentStatSeed == stat)
					last=true;
			}
		}
		else
		{
			foreach(ChickenStat stat in m_seeds.Keys)
			{
				if(currentStatSeed == stat && !first)
					last= true;
				if(!last)
					nextStat = stat;
				if(first)
					first = false;
			}
			actualSeed = m_seeds[nextStat].Count-1;
		}
		currentStatSeed = nextStat;
			break;
		}
	}
	/// <summary>
	/// Steps the cursor one item; running past either end of the group moves to the adjacent stat
	/// through ChangeDopingCategory. Example: in a group of 3, index 2 goes to 3, which is out of
	/// range, so the next stat is selected at index 0; index 0 going back becomes -1, so the
	/// previous stat is selected at its last index.
	/// </summary>
	public void PreviousOrNextPill(DopeType a_type, bool a_Next = true)
	{
		switch(a_type)
		{
		case DopeType.PILLS:
			if(a_Next)
			{
				actualPill++;
				if(m_pills.ContainsKey(currentStatPill) && actualPill >= m_pills[currentStatPill].Count)
					ChangeDopingCategory(a_type, true);
			}
			else
			{
				actualPill--;
				if(actualPill < 0)
					ChangeDopingCategory(a_type, false);
			}
			break;
		case DopeType.SEEDS:
			if(a_Next)
			{
				actualSeed++;
				if(m_seeds.ContainsKey(currentStatSeed) && actualSeed >= m_seeds[currentStatSeed].Count)
					ChangeDopingCategory(a_type, true);
			}
			else
			{
				actualSeed--;
				if(actualSeed < 0)
					ChangeDopingCategory(a_type, false);
			}
			break;
		}
	}
}
