/*
 * Plays the sound for one attack outcome: the dodge clip on a dodge, otherwise the weapon's hit
 * clip, plus a quieter random groan unless the hit was blocked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LinkSoundAttack 
{
	public List<AudioClip> m_hitSoundsList;
	public AudioClip m_dodgeSound;
	public List<AudioClip> m_groanSounds;

	public void playHitSound(typeWeapon a_typeWeapon,Defense a_defense)
	{
		if(a_defense == Defense.Dodge)
		{
			MESound.PlayOneShot(m_dodgeSound,1f);
		}
		else
		{
			// Indexed by the weapon enum value, so the list needs an entry for each weapon passed.
			MESound.PlayOneShot(m_hitSoundsList[(int)a_typeWeapon],1f);
			if(a_defense != Defense.Block)
			{
				MESound.PlayOneShot(m_groanSounds[UnityEngine.Random.Range(0,m_groanSounds.Count)],0.2f);
			}
		}
	}
}
