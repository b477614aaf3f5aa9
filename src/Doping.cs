/*
 * Holds one doping item read from an XML node: its id, name, frame, category, two prices, stat
 * boosts and typed bonuses. Instances are built either empty or straight from a node, which fills
 * every field through SetFromXmlNode.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public class Doping 
{
    public int		m_id;
	public string	m_name;
	public int      m_price;
	public int      m_highPrice;
	public Texture2D m_image = null;
	public int		m_frame;
	public int		m_category;
	public ChickenStat m_link;
	public Dictionary<ChickenStat,int> m_boosts = new Dictionary<ChickenStat, int>();
	public Dictionary<int,int> m_bonus = new Dictionary<int, int>();

    public Doping()
    {
    }

	public Doping(XmlNode a_node)
	{
		SetFromXmlNode(a_node);
	}

	public void SetFromXmlNode(XmlNode a_node)
	{
        // id, name and frame are required, so a missing attribute fails here, while category and
        // both prices default to 0.
        m_id	 = int.Parse( a_node.Attributes["id"].Value      );
		m_name  = (string)a_node.Attributes["name"].Value         ;
		m_frame = int.Parse( a_node.Attributes["frame"].Value    );

        if (a_node.Attributes["category"] != null)
            m_category = int.Parse(a_node.Attributes["category"].Value);
        else
            m_category = 0;
        
        XmlAttribute tPrice = a_node.Attributes["price"];
        m_price     = (tPrice != null) ? int.Parse( tPrice.Value ) : 0;

        XmlAttribute tPriceHigh = a_node.Attributes["highPrice"];
        m_highPrice = (tPriceHigh != null) ? int.Parse( tPriceHigh.Value ) : 0;
        
        bool first = true;
		m_link = ChickenStat.strength;

		// Boost children are keyed by stat and bonus children by type, and a repeated key throws
		// from Dictionary.Add. m_link takes the stat of the first child node and stays strength if
		// that child is neither boost nor bonus.
		foreach(XmlNode node in a_node.ChildNodes)
        {    
			ChickenStat stat = ChickenStat.strength;	

			if(node.Name == "boost")
            {
				stat = (ChickenStat)System.Enum.Parse(typeof(ChickenStat),node.Attributes["stat"].Value);
				int value = int.Parse(node.Attributes["value"].Value);
				m_boosts.Add(stat,value);
			}
		
			if(node.Name == "bonus")
            {
                stat = (ChickenStat)System.Enum.Parse(typeof(ChickenStat),node.Attributes["stat"].Value);
                int type = int.Parse(node.Attributes["type"].Value);
				int value = int.Parse(node.Attributes["value"].Value);
				m_bonus.Add(type,value);
			}

			if(first)
            {
				m_link = stat;	
				first = false;
			}
		}
	}
}
