/*
 * Plays music, sound effects and button sounds through three AudioSources on one lazily created
 * object, caching each loaded AudioClip by name. Clips come either synchronously from Resources
 * under Audio/ or from ObjectLoader components for web loads. The synchronous paths and the load
 * callbacks store them in the same name-keyed dictionary. PreloadSound counts outstanding loads
 * down in the success and error callbacks and sets PreloadOver when none remain. Muting is global
 * through AudioListener volume, and one-shot effects are skipped while it is zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	
	/*
		CALL SoundManager.Instance from anywhere in your Code !
	 */
	private const bool DEBUG_SOUND = false;

	private static SoundManager _soundMgr = null;
	
	/// <summary>
	/// Creates a GameObject holding the manager on first access if none has been assigned.
	/// </summary>
	public static SoundManager Instance
	{
		get
		{
			if (_soundMgr==null)
			{
				GameObject go = new GameObject("SoundManager");
				_soundMgr = go.AddComponent<SoundManager>();
			}
			return _soundMgr;
		}
	}
	#region MUSIC
	
	public string _nextMusic =string.Empty;
	private float _timeStartMusic;
	private float _timeMusic;
	private AudioClip _nextMusicClip;
	private int _soundsToLoad;
	public bool PreloadOver =true;
	/// <summary>
	/// Clips keyed by the name they were requested with. Each cached clip is renamed to that key,
	/// which the name comparisons in OnClipMusic and StopMusic rely on.
	/// </summary>
	private Dictionary<string, AudioClip> m_clipInMemory = new Dictionary<string, AudioClip>();
	#endregion
	private AudioListener m_audioListener;
	
	/// <summary>
	/// Cached AudioListener of the main camera, looked up again while it is still missing.
	/// </summary>
	private AudioListener Listener
	{
		
		get
		{
			if( m_audioListener == null	&& Camera.main != null)
			{
				m_audioListener = Camera.main.GetComponent<AudioListener>();
			}
			return m_audioListener;
		}
	}
	
	#region CHARGEMENT
	
	/// <summary>
	/// Three sources let music, effects and buttons play independently; panLevel 0 plays music and
	/// effects without 3D positioning.
	/// </summary>
	private void Awake()
	{
		m_music = gameObject.AddComponent<AudioSource>();
		m_Sfx = gameObject.AddComponent<AudioSource>();
		m_Btn = gameObject.AddComponent<AudioSource>();

		
		m_music.panLevel =0;
		m_Sfx.panLevel =0;
	}
	AudioSource m_music;
	AudioSource m_Sfx;
	AudioSource m_Btn;
	
	
	
	public void PreloadSound(List<string> toPreload)
	{
		PreloadOver =false;
		_soundsToLoad =toPreload.Count;
		for (int ii=0; ii<toPreload.Count; ii++)
		{
			LoadSFX(toPreload[ii], OnSoundLoaded, OnSoundLoadError);
		}
	}
	
	
	/// <summary>
	/// Counts down even when the name is already cached or the asset is not a clip, so PreloadOver
	/// can still become true.
	/// </summary>
	public void OnSoundLoaded(ObjectLoader obj)
	{
		_soundsToLoad--;
		if (!m_clipInMemory.ContainsKey(obj.nameToLoad))
		{
			AudioClip newSound  = obj.asset as AudioClip;
			if (newSound!=null)
			{
				newSound.name =obj.nameToLoad;
				m_clipInMemory.Add(newSound.name, newSound);
			}
		}
		PreloadOver = (_soundsToLoad==0);
	}
	
	public  void OnSoundLoadError(ObjectLoader obj)
	{
		_soundsToLoad--;
		PreloadOver = (_soundsToLoad==0);
	}
	#endregion
	
	/// <summary>
	/// A cache miss loads synchronously from Resources and is cached; requesting the track already
	/// playing does not restart it.
	/// </summary>
	public void PlayMusic(string name)
	{
		if (m_clipInMemory.ContainsKey(name))
		{
			OnClipMusic(m_clipInMemory[name]);
		}
		else
		{
			Object asset = Resources.Load("Audio/"+name);
			AudioClip clip = GetClipInMemory(name, asset);
			_nextMusic = name;
			OnClipMusic(clip);
		}
	}
	
	/// <summary>
	/// First stops any ObjectLoader on this object still loading the track, then stops the music
	/// source only if its clip has this name.
	/// </summary>
	public void StopMusic(string name)
	{
		if (_nextMusic ==name)
		{
			ObjectLoader[] objs = gameObject.GetComponents<ObjectLoader>();
			foreach (ObjectLoader lo in objs)
			{
				if (lo.nameToLoad ==name)
				{
					lo.Stop();
				}
			}
		}
		if (m_music !=null && m_music.clip!=null && name == m_music.clip.name)
		{
			m_music.Stop();
			m_music.clip =null;
			_timeStartMusic =0;
		}
	}
	
	
	
	private void Update()
	{
	}
	
	
	#region MUSIC LOAD
	
	private void OnLoadingMusicComplete(ObjectLoader loader)
	{
		AudioClip clip = GetClipInMemory(loader.nameToLoad, loader.asset);
		OnClipMusic(clip);
	}
	
	/// <summary>
	/// Replaces and loops the clip only when its name differs from the current one; null clips are
	/// ignored.
	/// </summary>
	private void OnClipMusic(AudioClip clip)
	{
		if (m_music !=null && clip !=null)
		{
			if (m_music.clip ==null || m_music.clip.name !=clip.name)
			{
				m_music.clip = clip;
				m_music.loop =true;
				m_music.Play();
			}
		}
	}
	#endregion
	
	
	#region
	/// <summary>
	/// The button source is not paused; resuming calls Play on the music and effect sources.
	/// </summary>
	public void Pause(bool toPause)
	{
		if (toPause)
		{
			m_Sfx.Pause();
			m_music.Pause();
		}
		else
		{
			m_music.Play();
			m_Sfx.Play();
		}
	}
	#region BTN
	public void PlayBtn(string name)
	{
		if (name !=null && name !=string.Empty)
		{
			if (m_clipInMemory.ContainsKey(name))
			{
				OnClipBtn(m_clipInMemory[name]);
			}
			else
			{
				Object asset = Resources.Load("Audio/"+name);
				AudioClip clip = GetClipInMemory(name, asset);
				OnClipBtn(clip);
			}
		}
	}
	#endregion
	#region SFX
	public void PlaySFX(string name, bool loop =false)
	{
		if (name!=null && name!=string.Empty)
		{
			if (m_clipInMemory.ContainsKey(name))
			{
				if (loop)
				{
					OnClipSfxLoop(m_clipInMemory[name]);
				}
				else
				{
					OnClipSfx(m_clipInMemory[name]);
				}
			}
			else
			{
				Object asset = Resources.Load("Audio/"+name);
				AudioClip clip = GetClipInMemory(name, asset);
				if (loop)
				{
					OnClipSfxLoop(clip);
				}
				else
				{
					OnClipSfx(clip);
				}
			}
		}
	}
	
	/// <summary>
	/// Loading is asynchronous: one ObjectLoader component is added per request and reports through
	/// the given callbacks; null or empty names start nothing.
	/// </summary>
	public void LoadSFX(string name, CallBackLoad onFinishCallBack, CallBackLoad onErrorCallBack)
	{
		if (name!=null && name!=string.Empty)
		{
			WWW www = ObjectFactory.instance.GetSoundLoader( "audio/web_960x640/sounds/",name);
			ObjectLoader loader2 = gameObject.AddComponent<ObjectLoader>();
			loader2.SetParams(www, name, typeof(GameObject), onFinishCallBack, onErrorCallBack );
		}
	}
	#endregion
	
	
	#region SFX LOOP
	private void OnLoadingSFXLoopComplete(ObjectLoader loader)
	{
		AudioClip clip;
		if (!m_clipInMemory.ContainsKey(loader.nameToLoad))
		{
			clip  = loader.asset as AudioClip;
			if (clip!=null)
			{
				clip.name =loader.nameToLoad;
				m_clipInMemory.Add(clip.name, clip);
			}
		}
		else
		{
			clip =m_clipInMemory[loader.nameToLoad];
		}
		// A clip arriving 0.2 seconds or more after loading began is cached but not played.
		if ((Time.time - loader.TimeStartLoading) <0.2f)
		{
			OnClipSfxLoop(clip);
		}
	}
	
	private void OnClipSfxLoop(AudioClip clip)
	{
		if (audio!=null)
		{
			m_Sfx.clip =clip;
			m_Sfx.loop =true;
			m_Sfx.Play();
		}
	}
	#endregion
	
	#region SFX CLIP
	/// <summary>
	/// Returns the cached clip when the name is known, otherwise caches the asset if it is an
	/// AudioClip; null means neither.
	/// </summary>
	private AudioClip GetClipInMemory(string name, Object asset)
	{
		AudioClip clip = null;
		if (!m_clipInMemory.ContainsKey(name))
		{
			clip  = asset as AudioClip;
			if (clip!=null)
			{
				clip.name =name;
				m_clipInMemory.Add(clip.name, clip);
			}
		}
		else
		{
			clip =m_clipInMemory[name];
		}
		return clip;
	}
	
	
	private void OnLoadingSFXComplete(ObjectLoader loader)
	{
		AudioClip clip = GetClipInMemory(loader.nameToLoad,loader.asset);
		if (!m_clipInMemory.ContainsKey(loader.nameToLoad))
		{
			clip  = loader.asset as AudioClip;
			if (clip!=null)
			{
				clip.name =loader.nameToLoad;
				m_clipInMemory.Add(clip.name, clip);
			}
		}
		else
		{
			clip =m_clipInMemory[loader.nameToLoad];
		}
		if ((Time.time - loader.TimeStartLoading) <0.2f)
		{
			OnClipSfx(clip);
		}
	}
	
	/// <summary>
	/// Skipped while the global listener volume is zero; PlayOneShot leaves any looping clip set on
	/// m_Sfx in place.
	/// </summary>
	private void OnClipSfx(AudioClip clip)
	{
		if (!isMute)
		{
			m_Sfx.PlayOneShot(clip);
		}
	}
	
	public void StopSFX(string name)
	{
	}
	
	#endregion
	
	#region BTN CLIP
	private void OnClipBtn(AudioClip clip)
	{
		if (m_Btn!=null)
		{
			m_Btn.PlayOneShot(clip);
		}
	}
	#endregion
	#endregion
	/// <summary>
	/// Sets the global listener volume, so it affects every source in the scene, not just this
	/// manager's.
	/// </summary>
	public static void Mute(bool bMute)
	{
		AudioListener.volume = bMute ? 0:1;
	}
	
	public static bool isMute
	{
		get
		{
			if (AudioListener.volume == 0) return true;
			
			return false;
		}
	}

}
