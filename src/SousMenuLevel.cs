/*
 * Shows a chicken's level as localized text plus the level number, and shows its progress to the
 * next level on a gauge added to the tagged clip.
 */
using UnityEngine;

using BulkyPix.Unity;

public class SousMenuLevel : MonoBehaviour
{	
	private const string MC_TXT_LVL = "mc_txt_level";
	private const string MC_JAUGE_LEVEL = "mc_jauge_level";
	
	void Awake()
	{
	}
	
	public void SetChickenInformation(Chicken _currentChicken, int _oldXp = -1, int _oldLevel = -1)
	{
		UMovieClip mc = this.GetComponent<UMovieClip>();
		string txtToShow = UTextManager.GetText("txt__Stats_Level");
		
		txtToShow = txtToShow + " " + _currentChicken.LEVEL.ToString();
		
		
		UMovieClip clip = mc.FindByTag(MC_TXT_LVL) as UMovieClip;
		Utils.SetClipText(clip, txtToShow );

		GaugeManager zob = mc.FindByTag(MC_JAUGE_LEVEL).gameObject.AddComponent<GaugeManager>();
		float percentToNextLevel = 0.0f;
		percentToNextLevel =  _currentChicken.GetPercentToNextLevel();
		
		int newExperience = _currentChicken.m_stats[ChickenStat.xp];
		int newLevel = _currentChicken.LEVEL;
		
		// An old value of -1 means unknown. A new level animates from an empty bar, a changed xp
		// at the same level animates from the old percentage, and otherwise the bar is set
		// directly. If only the old xp is given and it differs, the old level stays -1, which
		// differs from the level, so the bar also animates from empty.
		if( (_oldXp != -1 && newExperience != _oldXp) ||  (_oldLevel != -1 && newLevel != _oldLevel))
		{
			if(_oldLevel != newLevel)
			{
				zob.SetBarAnimation(0.0f, percentToNextLevel);			
			}
			else if(_oldXp != newExperience)
			{
				float oldPercentToNextLevel = _currentChicken.GetPercentToNextLevel(_oldXp);

				zob.SetBarAnimation(oldPercentToNextLevel, percentToNextLevel);
			}
		}
		else
		{
			zob.SetBarValues(percentToNextLevel);
		}
	}
}
