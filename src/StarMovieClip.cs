/*
 * Wraps one star clip holding three child clips, found by tag, for the full, half and empty looks.
 * setState shows only the child whose index matches the state and hides the others. The array is
 * indexed by the enum values 0 to 2, so the constructor's slots must stay in enum order.
 */
using BulkyPix.Unity;

class StarMovieClip
{
	public enum STATE { FULL=0, HALF, EMPTY, STATE_COUNT };
	private const string STAR_FULL_TAG = "mc_etoile_entiere";
	private const string STAR_HALF_TAG = "mc_etoile_demi";
	private const string STAR_EMPTY_TAG = "mc_etoile_vide";
	
	private UMovieClip m_root;
	private UMovieClip[] m_starStatesClipTab = new UMovieClip[ (int)STATE.STATE_COUNT];
	
	public StarMovieClip(UMovieClip _root)
	{
		m_root = _root;
		m_starStatesClipTab[0] = m_root.FindByTag(STAR_FULL_TAG) as UMovieClip;
		m_starStatesClipTab[1] = m_root.FindByTag(STAR_HALF_TAG) as UMovieClip;
		m_starStatesClipTab[2] = m_root.FindByTag(STAR_EMPTY_TAG) as UMovieClip;
	}
	
	public void setState( STATE _state)
	{
		for(int i=0; i!=(int)STATE.STATE_COUNT; ++i)
		{
			m_starStatesClipTab[i].Visible = ( i == (int)_state);
		}
	}
}
