/*
 * Drives a gauge made of one UMovieClip whose child clips, found by tag, show a base bar, a red
 * loss segment, a light win segment and a blink effect; each bar is positioned by passing a 0..1
 * ratio to SetAnimationTime. Child clips are looked up lazily: Visible and each Set* method call
 * SetClips while the root is still null. SetLossValues, SetWinValues and SetBarValues place the
 * bars at once and choose which overlay shows. SetBarAnimation instead arms a delayed fill that
 * Update advances each frame, firing Blink when the delay ends.
 */
using System;
using UnityEngine;
using BulkyPix.Unity;

public class GaugeManager : MonoBehaviour
{
	#region Private Serializable Variables
	private const string BAR_CLIP		= "mc_anim_contenu_jauge";
	private const string LOSS_CLIP		= "mc_anim_contenu_jauge_rouge";
	private const string WIN_CLIP 		= "mc_anim_contenu_jauge_clair";
	private const string BLINK_CLIP 	= "mc_anim_fx_blink";
	
	private const float ANIM_SPEED		= 0.5f;
	private const float DELAY			= 1.0f;
	#endregion
	
	
	#region Private Variables
	/// <summary>
	/// Seconds of blinking left; Update counts it down while m_blinking is set.
	/// </summary>
	private float 				m_timeBlink		= 0;
	private bool				m_blinking;
	
	private UMovieClip			m_root;
	private UMovieClip			m_barClip;
	private UMovieClip			m_winBarClip;
	private UMovieClip			m_lossBarClip;
	private UMovieClip			m_blink;
	
	// for animation 
	private bool				m_anim	= false;
	/// <summary>
	/// During an animation m_start holds the bar's current ratio and is advanced in place each
	/// frame, m_target is where it stops, and m_begin is the delay in seconds left before it moves.
	/// </summary>
	private float				m_start;
	private float				m_target;
	private float				m_begin;
	#endregion

	#region Bootstrap
	void Awake ()
	{
	}
	#endregion
	
	/// <summary>
	/// A child clip whose tag is not found stays null and the Set* methods skip it; stopping the
	/// blink clip here means it plays only after Blink is called.
	/// </summary>
	private void SetClips ()
	{
		m_root 			= GetComponent<UMovieClip> ();
		
		m_barClip		= m_root.FindByTag (BAR_CLIP) as UMovieClip;
		m_winBarClip	= m_root.FindByTag (WIN_CLIP) as UMovieClip;
		m_lossBarClip	= m_root.FindByTag (LOSS_CLIP) as UMovieClip;
		m_blink			= m_root.FindByTag (BLINK_CLIP) as UMovieClip;
		
		if (m_blink != null) 
		{
			m_blink.Stop ();
		}
		
		m_blinking 		= false;
		m_timeBlink		= 0.0f;
	}
	
	
	#region Public Accessors
	public bool Visible
	{
		get 
		{
			if (m_root == null) 
			{
				SetClips ();
			}
			return m_root.Visible;
		}
		set 
		{
			if (m_root == null) 
			{
				SetClips ();
			}
			m_root.Visible = value;
		}
	}
	#endregion
	
	#region Public Methods
	public void SetLossValues (float _barValue, float _lossValue)
	{
		if (m_root == null)
		 {
			SetClips ();			
		}
		float barRatio = Mathf.Clamp01 (_barValue);
		float lossRatio = Mathf.Clamp01 (_lossValue);
		
		if (m_barClip != null)
		{
			m_barClip.SetAnimationTime (barRatio);
			m_barClip.Visible = true;
		}
		
		if (m_lossBarClip != null)
		{
			m_lossBarClip.SetAnimationTime (lossRatio);
			m_lossBarClip.Visible = true;
		}
		
		if (m_winBarClip != null)
		{
			m_winBarClip.Visible = false;
		}
	}
	
	public void SetWinValues (float _barValue, float _winValue)
	{
		if (m_root == null)
		 {
			SetClips ();			
		}
		
		float barRatio = Mathf.Clamp (_barValue, 0f, 1f);
		float winRatio = Mathf.Clamp (_winValue, 0f, 1f);
		
		if (m_barClip != null)
		{
			m_barClip.SetAnimationTime (barRatio);
			m_barClip.Visible = true;
		}
		
		if (m_winBarClip != null)
		{
			m_winBarClip.SetAnimationTime (winRatio);
			m_winBarClip.Visible = true;
		}
		
		if (m_lossBarClip != null)
		{
			m_lossBarClip.Visible = false;
		}
	}
	
	public void SetBarAnimation (float _startVanue, float _targetValue)
	{
		if (m_root == null)
		 {
			SetClips ();			
		}
		float start 	= Mathf.Clamp (_startVanue, 0f, 1f);
		float target 	= Mathf.Clamp (_targetValue, 0f, 1f);
		
		if (m_barClip != null)
		{
			m_barClip.Visible = true;
			
			// A zero target arms nothing, so the bar just shows start; with start 0.2 and target
			// 0.7, the bar waits DELAY (1 s), then rises at 0.5 per second and reaches 0.7 one
			// second later.
			if (target != 0f)
			{
				m_anim = true;
				m_start = start;
				m_target = target;
				m_begin = DELAY;
			}
			
			m_barClip.SetAnimationTime (start);
		}
		
		if (m_winBarClip != null)
		{
			m_winBarClip.Visible = false;
		}
		
		if (m_lossBarClip != null)
		{
			m_lossBarClip.Visible = false;
		}		
	}
	
	public void SetBarValues (float _barValue)
	{
		if (m_root == null)
		 {
			SetClips ();			
		}
		float status = Mathf.Clamp (_barValue, 0f, 1f);
		
		if (m_barClip != null)
		{
			m_barClip.Visible = true;
			m_barClip.SetAnimationTime (status);
		}
		
		if (m_winBarClip != null)
		{
			m_winBarClip.Visible = false;
		}
		
		if (m_lossBarClip != null)
		{
			m_lossBarClip.Visible = false;
		}
		
		// Clears a pending SetBarAnimation so Update does not overwrite the value just set.
		m_anim = false;
		m_blinking = false;
	}
	#endregion
	
	#region Private Methods
	void Update ()
	{
		if (m_anim)
		{
			if (m_begin > 0f)
			{
				m_begin -= Time.deltaTime;
				m_begin = Mathf.Max (m_begin, 0f);
				// m_begin is clamped to exactly 0, so Blink fires once per armed animation and
				// this branch is not entered again.
				if (m_begin == 0f)
				{
					Blink (2f);
				}
			}
			
			if (m_begin == 0f)
			{
				float ratio = ANIM_SPEED * Time.deltaTime + m_start;
				// Min stops the bar at the target; a target below the start is reached in the
				// first moving frame.
				ratio = Mathf.Min (ratio, m_target);
				m_barClip.SetAnimationTime (ratio);
				m_start = ratio;
				
				if (ratio == m_target)
				{
					m_anim = false;
				}
			}
		}
		
		if (m_blinking)
		{
			m_timeBlink -= Time.deltaTime;
			
			if (m_timeBlink <= 0f)
			{
				m_blinking = false;
				m_timeBlink = 0f;
				if (m_blink != null)
				{
					m_blink.Stop ();
					m_blink.Visible = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Does nothing without a blink clip, which leaves m_blinking false; otherwise Update stops and
	/// hides the clip after _time seconds.
	/// </summary>
	public void Blink (float _time = 2.0f)
	{
		if (m_blink != null)
		{
			m_blink.SetWrapMode (WrapMode.Loop);
			m_blink.Visible = true;
			m_blink.Play ();
			
			m_timeBlink = _time;
			m_blinking = true;
		}
	}
	#endregion
	
	/// <summary>
	/// Null until Visible or a Set* method has triggered SetClips.
	/// </summary>
	public UMovieClip GetMovieClip ()
	{
		return m_root;
	}
}
