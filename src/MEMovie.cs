/*
 * Plays movie files through a single component on the MEngine GameObject, keeping playback options
 * and a status that callers poll. Play stores the options and file name. On iOS it checks the file
 * under the streaming assets folder before handing the name to Handheld.PlayFullScreenMovie, and
 * the outcome goes into Status rather than the return value.
 */
using BulkyPix.Unity;
using System;
using UnityEngine;
using System.IO;


public class MEMovie : MonoBehaviour
{
	private MEMovieStatus 		m_movieStatus;
	private MEMovieError 		m_movieError = MEMovieError.NOERROR;
	private bool				m_fullScreen = true;
	private bool				m_canPause = true;
	private bool				m_canSkip = true;
	public  bool				m_DisplayDebug = false;
	private const string		VIDEO_PATH = "Movies/";
	private string				m_curFileName = string.Empty;
	
	static MEMovie				m_instance = null;
	
	
	public static MEMovie Instance
	{
		get
		{
			if (m_instance==null)
			{
				 GameObject MEngine = GameObject.Find("MEngine");
				 // Reuses an existing MEMovie on MEngine and adds one only if none is attached.
				 m_instance=MEngine.GetComponent<MEMovie>();
				 if (m_instance==null)
	  				m_instance=MEngine.AddComponent<MEMovie>();
			}
			return m_instance;
		}
	}
	
	public bool canPause
	{
		get {
			return m_canPause;
		}
	}
	
	public bool canSkip
	{
		get {
			return m_canSkip;
		}
	}
	
	public MEMovieStatus Status
	{
		get {
			return m_movieStatus;
		}
	}
	
	public bool isFullScreen
	{
		get {
			if (m_fullScreen) {
				// Full screen is only reported while a movie is playing or paused.
				if (m_movieStatus == MEMovieStatus.PLAYING || m_movieStatus == MEMovieStatus.PAUSED) {
					return true;
				}
			}
			return false;
		}
	}
	
	public string FileName
	{
		get{
			return m_curFileName;
		}
	}
	
	public bool Play(string a_fileName, bool a_fullscreen = true, bool a_canPause = true, bool a_canSkip = true)
	{
		m_fullScreen = a_fullscreen;
		m_canPause = a_canPause;
		m_canSkip = a_canSkip;
		m_curFileName = a_fileName;
		// Every path returns false; device types not listed here leave Status unchanged.
		switch(MEngine.DeviceType)
		{
			case MEDeviceType.iOs:
				// Existence is checked at the combined streaming assets path, but the bare file
				// name is what gets played.
				var _path = Path.Combine(Application.streamingAssetsPath,m_curFileName);
				if (!File.Exists(_path))
					m_movieStatus = MEMovieStatus.ERROR;
				else if (Handheld.PlayFullScreenMovie(m_curFileName))
					m_movieStatus = MEMovieStatus.PLAYING;
				else 
					m_movieStatus = MEMovieStatus.ERROR;
				break;
			case MEDeviceType.Unknow:
			case MEDeviceType.WebBrowser:
				return false;
		}
		return false;
	}
	
	public bool Play(UnityEngine.Object a_file, bool a_fullscreen = true, bool a_canPause = true, bool a_canSkip = true)
	{
		return Play(a_file.name, a_fullscreen, a_canPause, a_canSkip);		
	}
	
	public void Update()	
	{
		// A PLAYING status becomes FINISHED on the next frame.
		if (m_movieStatus == MEMovieStatus.PLAYING ) //HACK Fail : if(Movie has finished )  
			m_movieStatus = MEMovieStatus.FINISHED;
	}
	
	public  void OnGUI()
	{
	}
	
	public void Pause()
	{
	}
	
	public void Resume()
	{
	}
	
	public void Stop()
	{
	}
	
	public MEMovieError movieError
	{
		get {
			return m_movieError;
		}
	}
}
