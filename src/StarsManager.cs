/*
 * Drives a row of five star clips, found under the root by the tags in STAR_TAG_LIST and each
 * wrapped in a StarMovieClip, and sets the row from a score counted in half stars. The tag list
 * must hold STAR_COUNT entries, since the constructor reads one tag per star.
 */
using UnityEngine;
using BulkyPix.Unity;


public class StarsManager 
{
   	private const int STAR_COUNT = 5;

    // to define manually!
    private readonly string[] STAR_TAG_LIST = {
                                                "mc_etoile01",
                                                "mc_etoile02",
                                                "mc_etoile03",
                                                "mc_etoile04",
                                                "mc_etoile05"
                                              };

	private UMovieClip	m_root;
	private StarMovieClip[] m_starTab = new StarMovieClip[STAR_COUNT];

	public StarsManager( UMovieClip _root)
	{
		m_root = _root;
		
		for(int i=0;i!=STAR_COUNT;++i)
		{
			UMovieClip starClip = m_root.FindByTag( STAR_TAG_LIST[i]) as UMovieClip;
			m_starTab[i] = new StarMovieClip( starClip);
		}
	}

	void Awake()
	{

	}

    /// <summary>
    /// Star i is full when 2i ≤ _halfStarCount − 2 and half when 2i = _halfStarCount − 1. With 7,
    /// stars 0 to 2 are full, star 3 is half and star 4 is empty. A count of 10 or more fills all
    /// stars, and 0 or less empties them.
    /// </summary>
    public void Show(int _halfStarCount)
    {
   		for(int i=0;i!=STAR_COUNT;++i)
		{
			if( i*2 <= _halfStarCount - 2)
			    m_starTab[i].setState(StarMovieClip.STATE.FULL);
			else if( i*2 == _halfStarCount-1)
				m_starTab[i].setState(StarMovieClip.STATE.HALF);
			else
				m_starTab[i].setState(StarMovieClip.STATE.EMPTY);
		}
    }
}
