/*
 * Fetches a page of leaderboard entries from the server, keeps them as rows, and draws the first
 * three as a board texture, one GUITexture per row and immediate-mode labels. GetTopOf and
 * GetMyPosition each chain two requests, the page itself and then the total count, and replace
 * m_infos and set m_refresh only after both succeed. DisplayLeaderBoard reads that flag on its
 * next call to rebuild the row textures. NextOrPreviousRank and CanClickOnPreviousOrNext page
 * through results by moving m_start in steps of three. Clean tears the row objects down and is
 * hooked to the menu's page-disabled event.
 */
using System;
using System.Collections.Generic;


using System.Xml;
using System.Xml.XPath;

using UnityEngine;
using BulkyPix.Unity;

/// <summary>
/// One displayed row: the chicken built from the response XML, plus the rank and win count taken
/// from the matching delimited record.
/// </summary>
class LeaderBoardInfos
{
	public Chicken m_chicken;
	public int pos;
	public int nb_Wins;
	public LeaderBoardInfos(Chicken a_chicken)
	{
		m_chicken = a_chicken;
	}
}

public class LeaderBoard : MonoBehaviour
{
	/// <summary>
	/// Rank offset sent to the server with the next page request; paging moves it before the
	/// request is made.
	/// </summary>
	private int m_start = 0;
	/// <summary>
	/// Offset of the last page that loaded successfully; the error handlers copy it back into
	/// m_start so a failed page turn does not leave the offset moved.
	/// </summary>
	private int m_lastPos;
	
	//Graphs Attribute
	public Texture2D m_board;
	public Texture2D m_lineBoard;
	
	Rect m_BoardContainer;
	bool m_refresh;
	List<LeaderBoardInfos> m_infos = new List<LeaderBoardInfos>();
	
	/// <summary>
	/// Stays NONE until a page of some type has loaded, which is what myPositionEnabled checks.
	/// </summary>
	typeLeaderBoard m_currentType = typeLeaderBoard.NONE;
	/// <summary>
	/// Total count returned by GetNbPagesLeaderboard, used as the upper bound when paging.
	/// </summary>
	int m_maxPlayers;
	
	/// <summary>
	/// Rows shown per page; the paging code uses the literal 3 for the same step.
	/// </summary>
	static int NB_LINES = 3;
	
	List<GameObject> m_linesGuiTextures = new List<GameObject>();
	GameObject m_boardTexture;

	public void Start()
	{
		// With zero scale the GUITexture's screen rectangle comes from pixelInset alone, so
		// DisplayLeaderBoard can place it in pixels; it stays hidden until the first draw.
		m_boardTexture = new GameObject("LeaderBoard");
		m_boardTexture.AddComponent<GUITexture>();
		m_boardTexture.guiTexture.texture = m_board;
		m_boardTexture.transform.localScale = Vector3.zero;
		m_boardTexture.guiTexture.enabled = false;
	}
	
	public bool IsNotCurrentLeaderBoard(typeLeaderBoard a_type)
	{
		return m_currentType != a_type;
	}
	
	//When called with the server updates the leaderboard
	public void GetTopOf(typeLeaderBoard a_type)
	{
		// Switching to another leaderboard type restarts from the top, while the same type keeps
		// the offset set by paging.
		if (IsNotCurrentLeaderBoard(a_type))
		{
			m_start = 0;
		}
			
		MEMenu.AddPopup(UTextManager.GetText("txt__Loading"), UTextManager.GetText("txt__PleaseWait"), MEPopupType.Load);
		HttpRequests.GetTopLeaderBoard(m_start, a_type,
			delegate(string a_result)
			{
				//Errors
			    if(a_result.StartsWith("no"))
			    {
					MEMenu.RemovePopup(UTextManager.GetText("txt__Loading"), true);
				
					MEMenu.AddPopup(UTextManager.GetText("txt__ERROR"), UTextManager.GetText("txt__LEADERBOARDERROR"), MEPopupType.Alert);
			        // Rolls back the offset that NextOrPreviousRank may have moved before this
			        // request.
			        m_start = m_lastPos;
			    }
			    else
			    {
					//Response
					HttpRequests.GetNbPagesLeaderboard(a_type, delegate(string a_subResult)
						{
							m_maxPlayers = int.Parse(a_subResult);
							// The offset and type are committed only once both requests have
							// succeeded.
							m_lastPos = m_start;
							m_currentType = a_type;
							
							// Response layout: segments separated by the \x1 character, the last
							// being XML of chicken elements and each earlier one a player's fields
							// separated by \x2.
							string[] res = a_result.Split('\x1');
							
							//Clear leaderboard infos
							m_infos.Clear();
							
							XmlDocument xmlDocument = MEData.LoadXML(res[res.Length - 1]);
							XmlNodeList players = xmlDocument.GetElementsByTagName("chicken");
							foreach(XmlNode subNode in players)
							{
								// Chickens are appended in XML order, so index a in the record
								// loop below refers to the same player.
								m_infos.Add(new LeaderBoardInfos(new Chicken(true)));
								m_infos[m_infos.Count - 1].m_chicken.SetFromXmlNode(subNode);
							}
							
							//Players Infos
							for (int a = 0; a < res.Length - 1; a++)
							{
								string[] playerInfos = res[a].Split('\x2');
								// Field 0 is the rank and field 2 the win count; field 1 is not
								// read.
								m_infos[a].pos = int.Parse(playerInfos[0]);
								m_infos[a].nb_Wins = int.Parse(playerInfos[ 2]);
							}
							
							//The ldb must be redisplayed
							m_refresh = true;
						},
						delegate(string a_subError)
						{
							MEMenu.RemovePopup(UTextManager.GetText("txt__Loading"), true);
				
							MEMenu.AddPopup("_ERROR", "_LEADERBOARDERROR", MEPopupType.Alert);
						});
			    }
				PopupManager.instance.CloseInterface((int)GUIConstants.PopupType.Load);
			},
			delegate(string a_error)
			{
				PopupManager.instance.CloseInterface((int)GUIConstants.PopupType.Load);

				MEMenu.AddPopup("_ERROR", "_LEADERBOARDERROR", MEPopupType.Alert);
			    m_start = m_lastPos;		
			});
	}
	
			//When called with the server updates the leaderboard
	public void GetMyPosition()
	{
		MEMenu.AddPopup(UTextManager.GetText("txt__Loading"), UTextManager.GetText("txt__PleaseWait"), MEPopupType.Load);
		// Passes the current chicken's ID where GetTopOf passes the offset, and reuses the type
		// already loaded rather than choosing one.
		HttpRequests.GetTopLeaderBoard(ChickenManager.Instance.CurrentChicken.ID, m_currentType,
			delegate(string a_result)
			{
				//Errors
			    if(a_result.StartsWith("no"))
			    {
					MEMenu.RemovePopup(UTextManager.GetText("txt__Loading"), true);
					MEMenu.AddPopup(UTextManager.GetText("txt__ERROR"), UTextManager.GetText("txt__LEADERBOARDERROR"), MEPopupType.Alert);
			        m_start = m_lastPos;
			    }
			    else
			    {
					HttpRequests.GetNbPagesLeaderboard(m_currentType, delegate(string a_subResult)
						{
							m_maxPlayers = int.Parse(a_subResult);
							// Set before m_start is replaced below, so a later failed page turn
							// rolls back to the offset held before this call.
							m_lastPos = m_start;
							
							string[] res = a_result.Split('\x1');
							
							//Clear leaderboard infos
							m_infos.Clear();
							
							XmlDocument xmlDocument = MEData.LoadXML(res[res.Length - 1]);
							XmlNodeList players = xmlDocument.GetElementsByTagName("chicken");
							foreach(XmlNode subNode in players)
							{
								m_infos.Add(new LeaderBoardInfos(new Chicken(true)));
								m_infos[m_infos.Count - 1].m_chicken.SetFromXmlNode(subNode);
							}
							
							//Players Infos
							for (int a = 0; a < res.Length - 1; a++)
							{
								string[] playerInfos = res[a].Split('\x2');
								m_infos[a].pos = int.Parse(playerInfos[0]);
								
								// The first returned row's rank becomes the new offset, so paging
								// continues from the player's own position.
								if(a == 0)
									m_start = m_infos[a].pos;
								
								m_infos[a].nb_Wins = int.Parse(playerInfos[ 2]);								
							}
							
							//The ldb must be redisplayed
							m_refresh = true;
							MEMenu.RemovePopup(UTextManager.GetText("txt__Loading"), true);
						},
						delegate(string a_subError)
						{
							MEMenu.RemovePopup(UTextManager.GetText("txt__Loading"), true);
							MEMenu.AddPopup(UTextManager.GetText("txt__ERROR"), UTextManager.GetText("txt__LEADERBOARDERROR"), MEPopupType.Alert);
						});
			    }
			},
			delegate(string a_error)
			{
				MEMenu.RemovePopup(UTextManager.GetText("txt__Loading"), true);
				MEMenu.AddPopup(UTextManager.GetText("txt__ERROR"), UTextManager.GetText("txt__LEADERBOARDERROR"), MEPopupType.Alert);
			});
	}
	
	// Know if you go to the next or previous rank
	public void NextOrPreviousRank(bool a_next)
	{
		// Moves the offset by one page of 3, clamped to [0, m_maxPlayers - 3]; with m_maxPlayers
		// 10 and m_start 6, next gives min(7, 9) = 7, and previous from 1 gives max(-2, 0) = 0. If
		// m_maxPlayers is below 3 the upper bound is negative and the outer Max yields 0.
		m_start = Mathf.Max(Mathf.Min(m_maxPlayers - 3, m_start + 3 * ((a_next) ? 1 : -1)), 0);
		GetTopOf(m_currentType);
	}
	
	// Permits to know if we can display the next or previous rank, depends on current position
	public bool CanClickOnPreviousOrNext(bool a_next)
	{
		// Next is allowed while a full page remains beyond the offset, previous whenever the
		// offset is above zero, matching the clamps in NextOrPreviousRank.
		return (a_next) ? m_start < m_maxPlayers - 3 : m_start > 0;
	}
	
	public bool myPositionEnabled()
	{
		return m_currentType != typeLeaderBoard.NONE;
	}
	
	/// <summary>
	/// The MEPage parameter lets this be subscribed to MEMenu.PageDisabled; it hides the board,
	/// destroys the row objects and drops the loaded rows.
	/// </summary>
	public void Clean(MEPage page = null)
	{
		m_boardTexture.guiTexture.enabled = false;
		
		foreach(GameObject line in m_linesGuiTextures)
		{
			GameObject.Destroy(line);
		}
		m_linesGuiTextures.Clear();
		m_infos.Clear();
	}
	
	public Rect DisplayLeaderBoard(Rect a_rect)
	{
		if (Application.isPlaying)
		{			
			// Height of one row: the top fifth holds the column headers and the rest is split into
			// NB_LINES rows, so a 300-pixel rect gives 4 * 300 / 5 / 3 = 80.
			float ldbLineAreaY = 4f * a_rect.height / 5f / LeaderBoard.NB_LINES;
			// GUITextures persist between calls, so they are rebuilt only when the rectangle moves
			// or new data has arrived.
			if(a_rect != m_BoardContainer || m_refresh)
			{
				MEMenu.Instance.PageDisabled += new MEMenu.EventHandler(Clean);
				
				m_BoardContainer = a_rect;
				
				m_refresh = false;
				
				m_boardTexture.guiTexture.enabled = true;
				// GUITexture pixel coordinates start at the bottom of the screen while GUI rects
				// start at the top, hence the flip through Screen.height.
				m_boardTexture.guiTexture.pixelInset = new Rect(a_rect.x, Screen.height - (a_rect.y + a_rect.height),
																					a_rect.width, a_rect.height);
				
				foreach(GameObject line in m_linesGuiTextures)
				{
					GameObject.Destroy(line);
				}
				m_linesGuiTextures.Clear();
				
				for(int i = 0; i < Mathf.Min(m_infos.Count, LeaderBoard.NB_LINES); ++i)
				{
					m_linesGuiTextures.Add(new GameObject("line" + i));
					m_linesGuiTextures[i].AddComponent<GUITexture>();
					m_linesGuiTextures[i].transform.localScale = Vector3.zero;
					// A z of i + 1 puts each row texture in front of the board texture, which sits
					// at the default z of 0.
					m_linesGuiTextures[i].transform.position = new Vector3(0f, 0f, (float)(i + 1));
					m_linesGuiTextures[i].guiTexture.texture = m_lineBoard;
					// Each row texture is 90% of the width with a 5% inset and 80% of a row tall;
					// with an 80-pixel row it is 64 pixels high, 8 pixels into its row, pushed a
					// further height / 9 down for the header.
					m_linesGuiTextures[i].guiTexture.pixelInset = 
						new Rect(a_rect.x + (5f*a_rect.width/100f), Screen.height - ((ldbLineAreaY - ((20f*ldbLineAreaY/100f)/1f) + (a_rect.height/9))) -
							(a_rect.y + (i*ldbLineAreaY + (10f*ldbLineAreaY/100f)) ),
										a_rect.width * 0.9f, (ldbLineAreaY - ((20f*ldbLineAreaY/100f)/1f)));
				}
			}

			GUIStyle precise = MEMenu.GUISkin.GetStyle("TextOverButton");
			
			//Black area
			GUI.Label(new Rect(a_rect.x + (20*a_rect.width/100f),
					   a_rect.y, a_rect.width / 4, a_rect.height / 5f), UTextManager.GetText("txt__Chicken"), MEMenu.GUISkin.label);
			GUI.Label(new Rect(a_rect.x + (45*a_rect.width/100f),
					   a_rect.y, a_rect.width / 4, a_rect.height / 5f), UTextManager.GetText("txt__Wins"), MEMenu.GUISkin.label);				   
			GUI.Label(new Rect(a_rect.x + (70*a_rect.width/100f),
					   a_rect.y, a_rect.width / 4, a_rect.height / 5f),  UTextManager.GetText("txt__Position"), MEMenu.GUISkin.label);			   
			
			//Display Infos
			for (int i = 0; i < Mathf.Min(m_infos.Count, LeaderBoard.NB_LINES); ++i)
			{
				GUI.Label(new Rect(a_rect.x + (70*a_rect.width/100f), a_rect.y + (i*ldbLineAreaY + (10f*ldbLineAreaY/100f) + (a_rect.height/9)),
					a_rect.width / 4, (ldbLineAreaY - ((30f*ldbLineAreaY/100f)/1f) ) ), m_infos[i].pos.ToString(), precise);
			
				// Names are cut to at most 12 characters to fit the quarter-width column.
				GUI.Label(new Rect(a_rect.x + (20*a_rect.width/100f), a_rect.y + (i*ldbLineAreaY + (10f*ldbLineAreaY/100f) + (a_rect.height/9)), 
					a_rect.width / 4, (ldbLineAreaY - ((30f*ldbLineAreaY/100f)/1f) ) ), m_infos[i].m_chicken.m_name.Substring(0, Mathf.Min(m_infos[i].m_chicken.m_name.Length, 12)), precise);
			
				GUI.Label(new Rect(a_rect.x + (45*a_rect.width/100f), a_rect.y + (i*ldbLineAreaY + (10f*ldbLineAreaY/100f) + (a_rect.height/9)), 
					a_rect.width / 4, (ldbLineAreaY - ((30f*ldbLineAreaY/100f)/1f) ) ), m_infos[i].nb_Wins.ToString(), precise);
			}
		}
			
		return a_rect;
	}
}
