/*
 * Plays music and one-shot effects through two AudioSources on a single object. Instance finds an
 * existing MESound, or creates one on a new object kept across scene loads. Every static entry
 * point calls Init first, so both sources exist before use. The volumes live in static fields, so
 * a volume set before the sources exist is applied when Init creates them.
 */
using UnityEngine;

//! Music source, sound effects and their volumes
public class MESound : MonoBehaviour
{
	public AudioClip m_popUpSound;

	AudioSource m_music;
	AudioSource m_effects;

	static float m_volumeEffect = 1f;
	static float m_volumeMusic = 1f;

	protected static MESound m_instance = null;
	public static MESound Instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(MESound)) as MESound;
			}
			if(m_instance == null)
			{
				GameObject go = new GameObject("MESound");
				DontDestroyOnLoad(go);
				m_instance = go.AddComponent<MESound>();
			}
			return m_instance;
		}
	}

	//! Creates the music and effect sources once
	public void Init()
	{
		// Both sources are added together, so m_music alone marks them as created and a second
		// call adds none.
		if(m_music != null)
			return;

		m_music = gameObject.AddComponent<AudioSource>();
		m_music.loop = true;
		m_music.volume = m_volumeMusic;
		m_effects = gameObject.AddComponent<AudioSource>();
		m_effects.volume = m_volumeEffect;
	}

	public static AudioSource MusicSource
	{
		get
		{
			Instance.Init();
			return Instance.m_music;
		}
	}

	public static float VolumeEffect
	{
		get { return m_volumeEffect; }
		set
		{
			m_volumeEffect = value;
			Instance.Init();
			Instance.m_effects.volume = value;
		}
	}

	public static float VolumeMusic
	{
		get { return m_volumeMusic; }
		set
		{
			m_volumeMusic = value;
			MusicSource.volume = value;
		}
	}

	public static void PlayOneShot(AudioClip a_clip)
	{
		PlayOneShot(a_clip, 1f);
	}

	public static void PlayOneShot(AudioClip a_clip, float a_volume)
	{
		if(a_clip == null)
			return;

		Instance.Init();
		Instance.m_effects.PlayOneShot(a_clip, a_volume);
	}

	public static void Mute(bool a_mute)
	{
		Instance.Init();
		Instance.m_music.mute = a_mute;
		Instance.m_effects.mute = a_mute;
	}

	//! Plays the sound found under Resources at a_file
	public static void PlayFromString(string a_file)
	{
		// A missing or non-audio resource gives null, which PlayOneShot ignores.
		PlayOneShot(Resources.Load(a_file, typeof(AudioClip)) as AudioClip);
	}
}
