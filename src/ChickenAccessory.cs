/*
 * Holds one helmet, armor or weapon definition: its id, name, type, display frame, half-star
 * rating, two prices and a map of stat boosts. loadAccessory reads these from an XML element and
 * passes them to Set, which also loads the texture from the type and name. Copy builds a new
 * instance with its own boost map through the same Set path. ToString and getBonusesString print
 * each boost with its sign, so a boost of 3 shows as +3 and one of -2 as -2.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
	
public class ChickenAccessory
{
	public int m_id ;
	public string m_name ;
	public typeAccessory m_type ;
	
	public bool isHat;
	
	public Texture2D m_image;
	public int m_frame;
	public int m_halfStars;
	public int m_category;
	
	public int m_price;
	public int m_highPrice;
	
	public bool m_legendary = false;
	
	public Dictionary<ChickenStat , int> m_boosts = new Dictionary<ChickenStat, int>();
	public Dictionary<AccessoryStat , float> m_stats = new Dictionary<AccessoryStat, float>();
	
	
	public ChickenAccessory()
	{
	}
	

	public ChickenAccessory(int a_id, XmlNode a_node)
	{
		loadAccessory(a_id, a_node);
	}
	
	public typeAccessory GetAccessoryType()
	{
		return	m_type;		
	}

	public void Set( int a_id ,string a_name , int a_type, int frame , Dictionary<ChickenStat , int> a_Bonus,  int a_halfStars = 0 ,
		 int a_price = 0 , int a_highPrice = 0)
	{
		
		m_id = a_id;
		m_name = a_name;
		m_type = (typeAccessory)a_type;
		// The map is stored as given, not copied, so later changes by the caller show up here;
		// Copy passes a new map so that copies don't share one.
		m_boosts = a_Bonus;
		// The enum name and the accessory name are joined with no separator, so type WEAPON and
		// name "Sword" load "Texture/ACCESSORY/WEAPONSword"; a missing resource leaves m_image
		// null.
		m_image = (Texture2D)Resources.Load("Texture/ACCESSORY/" + m_type.ToString() + a_name);
		m_price = a_price;
		m_highPrice = a_highPrice;
		m_frame = frame;
		m_halfStars = a_halfStars;
	
	}
	
	
	public string ToString()
	{
		string ret = m_name + " \n ";
		ret += "Frame " + m_frame.ToString() + "\n";
		
		foreach(KeyValuePair<ChickenStat , int> boost in m_boosts)
		{
			ret += boost.Key.ToString();
			if( boost.Value >= 0 )
				ret += " +" + boost.Value + "\n ";
			else ret += " " + boost.Value + "\n ";
		}
		
		return ret +  "\r\n";
	}
	
	public Dictionary<ChickenStat ,int > getBonuses()
	{
		return m_boosts;
	}
	
	public string getBonusesString()
	{
		string ret = string.Empty;
		foreach(KeyValuePair<ChickenStat , int> boost in m_boosts)
		{
			ret += boost.Key + ": " + (boost.Value >= 0 ? "+" : string.Empty) + boost.Value;
		}
	
		return ret ;
	}
	
	
	
	public	void loadAccessory(int a_id, XmlNode a_node)
	{
		
		// A new map means repeated loads don't pile up boosts. A stat listed twice keeps its first
		// value, and an unknown stat name makes Enum.Parse throw.
		m_boosts = new Dictionary<ChickenStat, int>();
		
		foreach(XmlNode node in a_node.ChildNodes)
		{
			if(node.Name == "boost")
			{
				ChickenStat stat = (ChickenStat) Enum.Parse(typeof(ChickenStat), node.Attributes["stat"].Value);
				if(!m_boosts.ContainsKey(stat))
				{
					m_boosts.Add(stat, int.Parse(node.Attributes["value"].Value));
				}
			}
		}
		
		// Optional attributes: legendary counts only when it equals 1, category defaults to 3, hat
		// is set by its presence whatever its value, halfstar defaults to 0, and absent prices
		// keep the current field values. Name, type and frame are required, and a missing one
		// throws.
		m_legendary = (a_node.Attributes["legendary"]==null) ? m_legendary : int.Parse(a_node.Attributes["legendary"].Value)==1;
		m_category = (a_node.Attributes["category"]==null) ? 3 : int.Parse(a_node.Attributes["category"].Value);
		
		isHat = a_node.Attributes["hat"]!=null;
		
		int halfStar = (a_node.Attributes["halfstar"]==null) ? 0 : int.Parse(a_node.Attributes["halfstar"].Value);
		Set(a_id, a_node.Attributes["name"].Value, int.Parse(a_node.Attributes["type"].Value),  
		      int.Parse(a_node.Attributes["frame"].Value), 	m_boosts, halfStar, 
		    (a_node.Attributes["price"]==null) ? m_price : int.Parse(a_node.Attributes["price"].Value),
		    (a_node.Attributes["highPrice"]==null) ? m_highPrice : int.Parse(a_node.Attributes["highPrice"].Value)
		    );		
	
	}
	
	public ChickenAccessory Copy()
	{
		// Only what Set takes is carried over, so category, legendary and the hat flag keep the
		// new object's defaults. The result is a ChickenWeapon instance whatever the source type.
		ChickenAccessory weapon = new ChickenWeapon();
		Dictionary<ChickenStat, int> _boosts= new Dictionary<ChickenStat, int>();
		foreach(KeyValuePair<ChickenStat, int> pair in m_boosts)
		{
			_boosts.Add(pair.Key, pair.Value);
		}
		weapon.Set(this.m_id, this.m_name,  (int)this.m_type, this.m_frame, _boosts,
			this.m_halfStars, this.m_price, this.m_highPrice);
		return weapon;
	}
	
}
