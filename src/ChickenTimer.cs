/*
 * Counts a float time down by the frame delta while it is started and not paused, stopping at
 * zero. It shows the time as text built from optional minute, second and hundredths fields. Every
 * change to Timer rebuilds that text, sends it to the UMovieClipText children gathered by SetClip
 * and caches it for stringTime. Update does nothing by itself; the owner must call it every frame.
 */
using UnityEngine;

using BulkyPix.Unity;

public class ChickenTimer
{
	private UMovieClipText[] m_clipTextList;

	public bool		displayMin   = false;
	public bool		displaySec   = true;
	public bool		displayMilli = false;

	private string m_strTime = string.Empty;

	public bool m_started = false;
	public bool m_paused = false;

	private float m_Timer = 0;
	public float Timer
	{
		get { return m_Timer; }
		// Clamping keeps the minutes, seconds and hundredths from going negative. Setting the
		// value also redraws the text, so Start(duration) and Stop refresh the display at once.
		set { m_Timer = value;
			if (m_Timer < 0) m_Timer = 0;
			UpdateText();
		}
	}
	
	public string stringTime
	{
		get { return m_strTime; }
	}
	
    public void Update()
    {
		if (m_started && !m_paused)
		{
			Timer -= Time.deltaTime;
        }
    }

    public void Start(float duration)
    {
        Timer = duration;

        Start();
    }

	public void Start()
	{
		m_started = true;
		m_paused = false;
	}

    public void Stop()
    {
        m_started = false;
        m_paused = false;
        Timer = 0;
    }

    public void Pause()
    {
        m_paused = true;
    }

    public void Resume()
    {
        m_paused = false;
    }
    
    public void UpdateText()
    {
		GUI.color = Color.black;

		int	minutes = Mathf.FloorToInt(Timer / 60);
		int seconds = Mathf.FloorToInt(Timer - minutes * 60);
		// Example: 75.5 gives 1 minute, 15 seconds and 50 hundredths; with the default flags,
		// which show seconds only, the text is "15".
		int milliseconds = Mathf.FloorToInt((Timer - minutes * 60 - seconds) * 100);

		string time = string.Empty;
		
		if (displayMin)
        {
			time += minutes.ToString("D2");
        }
		
        // A separator is only added between two neighbouring fields that are both shown, so
        // minutes and hundredths without seconds are joined with none.
        if (displayMin && displaySec)
            time += ":";

        if (displaySec)
			time += seconds.ToString("D2");
		
        if (displaySec && displayMilli)
            time += ":";

        if (displayMilli)
			time += milliseconds.ToString("D2");

		if (m_clipTextList != null)
		{
			foreach( UMovieClipText txt in m_clipTextList )
			{
				txt.SetText(time);
			}
		}

		m_strTime = time;
    }

	public void SetClip(UMovieClipBase clipChrono)
	 {
		if (clipChrono != null)
		{
			// Passing true also collects inactive children, so hidden text clips still receive the
			// time.
			m_clipTextList = clipChrono.GetComponentsInChildren<UMovieClipText>(true);
			UpdateText();
		}
	 }
}
