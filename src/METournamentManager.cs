/*
 * Models a single-elimination bracket as a binary tree of TournamentMatch nodes rooted at
 * m_Finale, where each node links up to the match its winner advances to and down to the two
 * matches feeding it. The manager expects LockNbParticipants with a power of two, then
 * SetTournamentMatches to grow the tree and keep its first-round matches in m_matches. LockMatch
 * is then called per pair of entrants and fills first-round slots depth-first from the left.
 * EndMatch searches from the finale for the match holding the winner and pushes that winner into
 * the next match. Round timestamps drive SetLastRoundToWatch, which decides how far the player's
 * view has progressed and whether the tournament is pending or ended.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class TournamentMatch
{
	public int m_firstP_id = -1;
	public int m_secondP_id = -1;
	public int m_winner = -1;
	public int m_id = -1;
	
	/// <summary>
	/// Children, both null on a leaf and both set after AddRound.
	/// </summary>
	public TournamentMatch m_previous1 = null;
	public TournamentMatch m_previous2 = null;
	/// <summary>
	/// Match the winner advances to; null on the finale.
	/// </summary>
	public TournamentMatch m_next = null;
	
	public bool locked = false;
	/// <summary>
	/// On a leaf both players are set; on an inner node both subtrees are complete, as maintained
	/// by AutoLockMatch.
	/// </summary>
	public bool m_subscriptionComplete = false;
	
	public TournamentMatch(TournamentMatch a_next = null)
	{
		m_next = a_next;
	}
	
	public bool LockMatch(int a_firstId, int a_secondID)
	{
		if(!locked)
		{
			m_firstP_id = a_firstId;
			m_secondP_id = a_secondID;
			locked = true;
			m_subscriptionComplete = true;
			return true;
		}
		return false;
	}
	
	public void NextMatch(TournamentMatch a_previous1, TournamentMatch a_previous2)
	{
		m_firstP_id = a_previous1.m_winner;
		m_secondP_id = a_previous2.m_winner;
		m_previous1 = a_previous1;
		m_previous2 = a_previous2;
	}
	
	/// <summary>
	/// Gives every current leaf under this node two new child leaves and returns those new leaves
	/// left to right, so one call on the finale doubles the first round. The recursive calls start
	/// fresh lists whose contents are appended here.
	/// </summary>
	public List<TournamentMatch> AddRound(List<TournamentMatch> a_result = null)
	{
		if(a_result == null)
		{
			a_result = new List<TournamentMatch>();
		}
		
		if(m_previous1 != null)
		{
			a_result.AddRange(m_previous1.AddRound());
			a_result.AddRange(m_previous2.AddRound());
		}
		else
		{
			a_result.Add(new TournamentMatch(this));
			m_previous1 = a_result[a_result.Count - 1];
			a_result.Add(new TournamentMatch(this));
			m_previous2 = a_result[a_result.Count - 1];
		}
			
		return a_result;
	}
	
	/// <summary>
	/// Places a pair in the leftmost free leaf: a leaf takes it through LockMatch, an inner node
	/// tries its left subtree then its right and skips both once complete. Completeness is
	/// rechecked on the way back, so a node becomes complete when both children are. Returns
	/// whether the pair was placed; false means the bracket is full.
	/// </summary>
	public bool AutoLockMatch(int a_challenger_id1, int a_challenger_id2, bool a_result = false)
	{
		if(m_previous1 != null)
		{
			if(!m_subscriptionComplete)
			{
				a_result = m_previous1.AutoLockMatch(a_challenger_id1, a_challenger_id2);
				if(!a_result)
				{
					a_result = m_previous2.AutoLockMatch(a_challenger_id1, a_challenger_id2);
				}
			}
			else
			{
				a_result = false;
			}
			
			if(m_previous1.m_subscriptionComplete && m_previous2.m_subscriptionComplete)
			{
				m_subscriptionComplete = true;
			}
		}
		else
		{
			a_result = LockMatch(a_challenger_id1, a_challenger_id2);
		}
		return a_result;
	}
	
	/// <summary>
	/// Fills the first empty slot; a third challenger is ignored.
	/// </summary>
	public void AddChallenger(int a_challenger)
	{
		if(m_firstP_id == -1)
		{
			m_firstP_id = a_challenger;
		}
		else if(m_secondP_id == -1)
		{
			m_secondP_id = a_challenger;
			locked = true;
		}
	}
	
	/// <summary>
	/// Because winners are copied upward, the search from the finale reaches the highest match
	/// holding the player first, which is the one being decided; player 5 who already won a
	/// first-round match is found in the next match, not the first one. A decided match without the
	/// winner stops the search down that branch.
	/// </summary>
	public bool EndMatch(int a_winner, int a_id, bool a_exist = false)
	{
		if(m_firstP_id == a_winner || m_secondP_id == a_winner)
		{
			m_winner = a_winner;
			m_id = a_id;
			if(m_next != null)
				m_next.AddChallenger(m_winner);
 			a_exist = true;
		}
		else if(m_winner == -1 && m_previous1 != null)
		{
			a_exist = m_previous1.EndMatch(a_winner, a_id);
			if(!a_exist)
			{
				a_exist = m_previous2.EndMatch(a_winner, a_id);
			}
		}
		return a_exist;
	}
	
	public void Win(int a_winner)
	{
		// Sets the winner without passing it on to the next match.
		m_winner = a_winner;
	}
}

public class METournamentManager
{
	public int m_id = -1;
	public TournamentMatch m_Finale = new TournamentMatch();
	/// <summary>
	/// First-round matches only, left to right, as returned by the last AddRound.
	/// </summary>
	public List<TournamentMatch> m_matches = new List<TournamentMatch>();
	public List<int> m_idParticipants = new List<int>();
	/// <summary>
	/// Start of each round in local time, index r - 1 for round r.
	/// </summary>
	public List<DateTime> m_RoundsTimeStamp = new List<DateTime>();
	public int m_id_winner = 0;
	public DateTime m_dateCreation;
	public DateTime m_dateBeginning;
	public DateTime m_dateEnding;
	public int m_nbParticipants = -1;
	public int m_lastRound = -1;
	public bool PlayerIsOut = false;
	public TournamentState m_actualState = TournamentState.ALL;
	
	public void SetLastRoundToWatch(DateTime a_lastRoundDate, int a_id)
	{
		if(m_RoundsTimeStamp.Count > 0 && DateTime.Now < m_RoundsTimeStamp[0])
		{
			m_actualState = TournamentState.PENDING;
			m_lastRound = 0;
		}
		else
		{
			m_lastRound = 0;			
		}
		// Counts the rounds whose start is not later than a_lastRoundDate; with starts t1 < t2 <
		// t3 and a date between t2 and t3 this stops at 2.
		while(m_lastRound >= 0 && m_lastRound < m_RoundsTimeStamp.Count && a_lastRoundDate >= m_RoundsTimeStamp[m_lastRound])
		{
			m_lastRound++;
		}
		
		IsPlayerStillInCourse(a_id);
		
		// An eliminated player jumps to the last round and sees the tournament as ended.
		if(PlayerIsOut && m_lastRound > 0)
		{
			m_lastRound = m_RoundsTimeStamp.Count - 1;
			m_actualState = TournamentState.ENDED;
		}
		
		// Pending again if the round at m_lastRound has not started yet.
		if(m_lastRound > -1 && m_lastRound < m_RoundsTimeStamp.Count && DateTime.Now < m_RoundsTimeStamp[m_lastRound])
		{
			m_actualState = TournamentState.PENDING;
		}
	}
	
	/// <summary>
	/// Sets PlayerIsOut from the player's first-round match: lost it while at round 1, lost any of
	/// the next m_lastRound - 1 matches reached through m_next, or stopped on the finale. It only
	/// sets the flag, never clears it, and does nothing if the player has no first-round match.
	/// </summary>
	public void IsPlayerStillInCourse(int a_id)
	{
		TournamentMatch tmp = null;
		foreach(TournamentMatch a_match in m_matches)
		{
			if(a_match.m_firstP_id == a_id ||
			   a_match.m_secondP_id == a_id)
			{
				tmp = a_match;
				if(tmp.m_winner != a_id)
				{
					if(m_lastRound == 1)
					{
						PlayerIsOut = true;
					}
				}
				for(int i = 0; i < m_lastRound - 1; i++)
				{
					tmp = tmp.m_next;
					if(tmp.m_winner != a_id)
					{
						PlayerIsOut = true;
					}
				}
				break;
			}
		}
		if(tmp != null && tmp.m_next == null)
		{
			PlayerIsOut = true;
		}
	}
	
	public void SetRoundsDate(int a_round, DateTime a_RoundTimeStamp)
	{
		// Rounds are 1-based; a round past the end is appended rather than placed at a_round - 1,
		// so index r - 1 means round r only when rounds arrive in order.
		if(a_round > m_RoundsTimeStamp.Count)
		{
			m_RoundsTimeStamp.Add(a_RoundTimeStamp.ToLocalTime());
		}
		else
		{
			m_RoundsTimeStamp[a_round - 1] = a_RoundTimeStamp.ToLocalTime();
		}
	}
	
	public bool SetTournamentMatches(int a_id)
	{
		if(a_id > 0)
		{
			m_id = a_id;			
			if(m_nbParticipants >= 2)
			{
				// Runs log2(n / 2) times: for 8 participants i takes 1 and 2, growing finale, two
				// semi-finals, then four first-round matches kept in m_matches. With 2
				// participants the loop never runs and m_matches stays empty.
				for(int i = 1; i < m_nbParticipants / 2; i *= 2)
				{
					m_matches = m_Finale.AddRound();
				}
				return true;
			}
			return false;
		}
		return false;
	}
	
	public int GetWinner()
	{
		return m_Finale.m_winner;
	}
	
	public bool IsTournamentFinished()
	{
		return m_Finale.m_winner != -1;
	}
	
	public void EndMatch(int a_winner, int a_id)
	{
		if(m_Finale.EndMatch(a_winner, a_id) == false)
			Debug.Log("METournamentManager: END MATCH NOT GOOD WINNER CHECK IF IT EXIST");
	}
	
	public bool IsSubscriptionComplete()
	{
		return m_Finale.m_subscriptionComplete;
	}
	
	public bool LockMatch(int a_challenger_id1, int a_challenger_id2)
	{
		bool result = m_Finale.AutoLockMatch(a_challenger_id1, a_challenger_id2);
		if(result == false)
		{
			Debug.Log("METournamentManager: WELL SOMEONE CHANGED THE RESULT ON A FULL MATCH ?!");
			return false;
		}
		return true;
	}
	
	public bool LockNbParticipants(int a_nbPartic)
	{
		// Only powers of two fill a full binary bracket.
		if(Mathf.IsPowerOfTwo(a_nbPartic) == true)
		{
			m_nbParticipants = a_nbPartic;
			return true;
		}
		return false;
	}
	
	public TournamentMatch GetMatchIdWithFighterAndRound(int a_idFighter, int a_round)
	{
		TournamentMatch tmp = null;
		foreach(TournamentMatch a_match in m_matches)
		{
			if(a_match.m_firstP_id == a_idFighter ||
			   a_match.m_secondP_id == a_idFighter)
			{
				tmp = a_match;
				// Round 0 is the first-round match itself, and each step moves to the match its
				// winner advanced to; the result is null if the fighter is in no first-round
				// match.
				for(int i = 0; i < a_round; i++)
				{
					tmp = tmp.m_next;
				}
				break;
			}
		}
		
		return tmp;
	}
	
	public TournamentMatch GetMatchInfos(int a_round, int a_pos)
	{
		TournamentMatch tmp = new TournamentMatch();
		if(a_round <= m_nbParticipants / 2)
		{
			for(int i = 0; i < a_round; i++)
			{
				if(i > 0)
				{
					tmp = tmp.m_next;
				}
				else
				{
					// a_round and a_pos are 1-based: index 2^(a_round - 1) * a_pos - 1 is the last
					// first-round match under the wanted one, and the loop then climbs a_round - 1
					// times; round 2, position 1 starts at m_matches[1] and climbs once. With
					// a_round 0 the new blank match is returned.
					int posValue = (int)Mathf.Pow(2, a_round - 1) * a_pos;
					tmp = m_matches[posValue - 1];
				}
			}
			
			return tmp;
		}
		else
		{
			return null;
		}
	}
}
