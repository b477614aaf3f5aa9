/*
 * Shows a life bar plus a trailing ghost bar: SetLife moves the main clip at once to 1 - life, so
 * full life is time 0, and when animated a coroutine slides the ghost there after a delay.
 * SetBarClips must run first, since SetLife dereferences both clips.
 */
using System;
using System.Collections;
using UnityEngine;
using BulkyPix.Unity;

public class LifeBarBehavior : MonoBehaviour
{
	// Variable
	private const float ANIM_DELAY = 0.5f;
	private const float ANIM_SPEED = 1.5f;
	
	private UMovieClip m_barClip;
	private UMovieClip m_ghostBarClip;
	private float m_currentGhostLife = 1.0f;
	private bool m_losingLife = false;
	
	// Bootstrap
	private void Awake () 
	{
	}
	
	// Method
	public void SetBarClips (UMovieClip _barClip, UMovieClip _ghostBarClip)
	{

		m_barClip = _barClip;
		m_ghostBarClip = _ghostBarClip;
		SetLife (1.0f, false);
	}
	
	public void SetLife (float _life, bool _animated = true)
	{
		// Get param
		float life = Math.Max (0.0f, Math.Min (_life, 1.0f));
		
		m_barClip.SetAnimationTime (1.0f - life);
		
		if (m_losingLife)
		{
			StopCoroutine ("losingHP");
		}
		if (_animated)
		{
			StartCoroutine ("losingHP", life);
		}
		else
		{
			m_ghostBarClip.SetAnimationTime (1.0f - life);
			m_currentGhostLife = life;
		}
	}
	
	/// <summary>
	/// Started and stopped by name so SetLife can cancel a run in progress. After 0.5 s the ghost
	/// moves 1.5 per second, e.g. from 1.0 to 0.4 in 0.4 s, and clamping to the target lets the
	/// exact-equality loop end.
	/// </summary>
	public IEnumerator losingHP (float _targetLife)
	{
		m_losingLife = true;
		yield return new WaitForSeconds (ANIM_DELAY);

		float direction = (m_currentGhostLife <= _targetLife ? 1.0f : -1.0f);
		
		while (m_currentGhostLife != _targetLife)
		{
			m_currentGhostLife += ANIM_SPEED * direction * Time.deltaTime;
			if (direction > 0.0f)
			{
				m_currentGhostLife = Math.Min (m_currentGhostLife, _targetLife);
			}
			else
			{
				m_currentGhostLife = Math.Max (m_currentGhostLife, _targetLife);
			}
			m_ghostBarClip.SetAnimationTime (1.0f - m_currentGhostLife);

			yield return new WaitForEndOfFrame ();
		}
		
		m_losingLife = false;
	}
}
