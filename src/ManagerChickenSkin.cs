/*
 * Dresses and animates a chicken movie clip from a ChickenModel. The constructor shows the stand
 * animation, then ResetFromModel sets each tagged body part to the model's variant index and tints
 * colour-tagged parts from a fixed palette. RunChickenState values index two parallel tables.
 * ANIMATIONS names the root clip state to show, and CLIP tags the sub-clip that SetState measures
 * and Pause acts on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ManagerChickenSkin
{
	/// <summary>
	/// Each value indexes CLIP and ANIMATIONS by position, so a new state needs an entry at the
	/// same place in both arrays.
	/// </summary>
	public enum RunChickenState
	{
		STAND,
		RUN,
		JUMP,
		VICTORY,
		HIT_OBSTACLE,
		
		STAND_FIGHT,
		ATTACK_HAND,
		ATTACK_WEAPON,
		DEFEAT,
		BLOCK,
		DEATH,
		DRAW_WEAPON,
	}

	private const string BEARD = "mc_poulet_young_barbe";
	private const string FOOT_L = "mc_poulet_young_foot_l";
	private const string FOOT_R = "mc_poulet_young_foot_r";
	private const string SHOULDER_L = "mc_epaule_l_young";
	private const string SHOULDER_R = "mc_epaule_r_young";
	private const string ARM_L = "mc_avantbras_l_young";
	private const string ARM_R = "mc_avantbras_r_young";
	private const string BODY = "mc_poulet_young_body";
	private const string WEAPON = "mc_weapon";

	private BulkyPix.Unity.UMovieClip m_root;
	

	private ChickenModel m_Chicken;

	private RunChickenState m_currentState;
	
	/// <summary>
	/// Tag of the sub-clip that holds each state's animation; SetState measures it and Pause
	/// toggles it.
	/// </summary>
	private readonly string[] CLIP = new string[12] {"mc_anim_stand",
												"mc_anim_course",
												"mc_anim_saut",
												"mc_anim_victoire",
												"mc_anim_rate_obstacle",
												"mc_anim_stand_fight",
												"mc_anim_attaque_main",
												"mc_anim_attaque_arme",
												"mc_anim_defaite",
												"mc_anim_pare",
												"mc_anim_mort",
												"mc_anim_degaine_arme"};
	
	/// <summary>
	/// State names handed to the root clip's SetState.
	/// </summary>
	private readonly string[] ANIMATIONS = new string[12] {"animation_stand",
													"animation_course",
													"animation_saut",
													"animation_victoire",
													"animation_rate_obstacle",
													"animation_stand_fight",
													"animation_attaque_main",
													"animation_attaque_arme",
													"animation_defaite",
													"animation_pare",
													"animation_mort",
													"animation_degaine_arme"};

	
	public ManagerChickenSkin(BulkyPix.Unity.UMovieClip chickenRoot, ChickenModel model)
	{
		m_root = chickenRoot;
		m_Chicken = model;
		m_currentState = RunChickenState.STAND;
		// Applied directly because SetState skips unchanged states, and m_currentState is already
		// STAND at this point.
		m_root.SetState(ANIMATIONS[(int)m_currentState]);
		ResetFromModel();
	}

	/// <summary>
	/// Tag i is tinted with CHICKEN_COLORS[model.colors[i]], so the default {0,3,3,3,4} gives col01
	/// Color1, col02 to col04 Color4 and col05 Color5. Each entry must stay within 0..4.
	/// </summary>
	private static readonly string[] NAMES_COLORS = {"col01", "col02", "col03", "col04", "col05"};
	
	/// <summary>
	/// Color32 takes 0..255 byte channels, so these values are used as given, with full alpha.
	/// </summary>
	private static readonly Color32 Color1 = new Color32(153,0,0,255);
	private static readonly Color32 Color2 = new Color32(102,204,204,255);
	private static readonly Color32 Color3 = new Color32(250,208,41,255);
	private static readonly Color32 Color4 = new Color32(255,153,0,255);
	private static readonly Color32 Color5 = new Color32(255,0,0,255);
	
	private static readonly Color32[] CHICKEN_COLORS = {Color1, Color2, Color3, Color4, Color5};
	
	public void ResetFromModel()
	{
		BulkyPix.Unity.UMovieClip clip = m_root;
		
		BulkyPix.Unity.UMovieClipBase[] tabBeard = clip.FindAllByTag(BEARD);
		
		BulkyPix.Unity.UMovieClipBase[] tabLFoot = clip.FindAllByTag(FOOT_L);
		BulkyPix.Unity.UMovieClipBase[] tabRFoot = clip.FindAllByTag(FOOT_R);
		
		// Beard and both feet pick their variant by setting every tagged clip to the model's
		// index.
		SetVisibleIndex(tabBeard,m_Chicken.Beard);
		
		SetVisibleIndex(tabLFoot,m_Chicken.Feet);
		SetVisibleIndex(tabRFoot,m_Chicken.Feet);

		BulkyPix.Unity.UMovieClipBase[] tabLShoulder = clip.FindAllByTag(SHOULDER_L);
		BulkyPix.Unity.UMovieClipBase[] tabRShoulder = clip.FindAllByTag(SHOULDER_R);
		
		BulkyPix.Unity.UMovieClipBase[] tabLHand = clip.FindAllByTag(ARM_L);
		BulkyPix.Unity.UMovieClipBase[] tabRHand = clip.FindAllByTag(ARM_R);

		BulkyPix.Unity.UMovieClipBase[] tabBody = clip.FindAllByTag(BODY);

		// Shoulders, forearms and body all share the coat index.
		List<BulkyPix.Unity.UMovieClipBase> listCoat = new List<BulkyPix.Unity.UMovieClipBase>();
		listCoat.AddRange(tabLShoulder);
		listCoat.AddRange(tabRShoulder);
		listCoat.AddRange(tabLHand);
		listCoat.AddRange(tabRHand);
		listCoat.AddRange(tabBody);
		
		SetVisibleIndex(listCoat, m_Chicken.Coat);
		
		for(int i = 0; i < NAMES_COLORS.Length; ++i)
		{
			BulkyPix.Unity.UMovieClipBase[] tabCol = clip.FindAllByTag(NAMES_COLORS[i]);
			foreach(BulkyPix.Unity.UMovieClipBase entryCol in tabCol)
			{
				// The tint goes on the parent's UMovieClipElement, so each colour-tagged clip
				// needs a parent carrying that component.
				entryCol.transform.parent.GetComponent<BulkyPix.Unity.UMovieClipElement>().Color = CHICKEN_COLORS[m_Chicken.colors[i]];
			}
		}
	}
	
	/// <summary>
	/// The root animation changes only when the state actually changes. The return value is always
	/// what Utils.GetBiggestAnimationTime reports for the current state's tagged clip, so repeating
	/// a state still gives its duration.
	/// </summary>
	public float SetState(RunChickenState state)
	{
		if(m_currentState != state)
		{
			m_currentState = state;
			m_root.SetState(ANIMATIONS[(int)m_currentState]);
		}
		return Utils.GetBiggestAnimationTime(m_root.FindByTag(CLIP[(int)m_currentState]).gameObject);
	}
	
	/// <summary>
	/// Sets every non-null clip in the sequence to state indexToCheck; the foreach casts each
	/// element to UMovieClip.
	/// </summary>
	private void SetVisibleIndex(System.Collections.Generic.IEnumerable<BulkyPix.Unity.UMovieClipBase> tab, int indexToCheck)
	{
		foreach(BulkyPix.Unity.UMovieClip clip in tab)
		{
			if(clip == null)
				continue;
			
			clip.SetState(indexToCheck);
		}
	}
	
	public RunChickenState CurrentState
	{
		get{ return m_currentState; }
	}
	
	public void Pause(bool toPause)
	{
		// Acts only on the current state's tagged clip; after a state change it must be called
		// again to reach the new clip.
		BulkyPix.Unity.UMovieClip clip = m_root.FindByTag(CLIP[(int)m_currentState]) as BulkyPix.Unity.UMovieClip;
		Utils.EnableAnimationRecursively(clip.gameObject, !toPause);
	}
}
