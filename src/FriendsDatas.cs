/*
 * Holds one friend's identifiers, nickname and list of chickens.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendsDatas 
{
	public string 				m_uid = string.Empty;
	public string 				m_nickname = string.Empty;		
	public string 				m_fid = string.Empty;
	public List<Chicken>		m_chickens;
}
