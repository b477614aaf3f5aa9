using UnityEngine;

/// <summary>
/// Tween class for code
/// You can use any AnimationCuve or simple start_val, end_val + duration
/// based tween, for smooth animation.
/// 
/// Everything must be updated manually in update section via "Value" property and "IsFinished" flow
/// </summary>
public class METween
{
    /// <summary>
    /// Simple linear interpolation constructor.
    /// </summary>
    /// <param name="a_duration">time we should reach end value</param>
    /// <param name="a_startValue">start value</param>
    /// <param name="a_endValue">end value</param>
    public METween( float a_duration = 1.0f, float a_startValue = 0.0f, float a_endValue = 1.0f )
    {
        // Defaults tween from 0 to 1 over one second, starting at the current frame time.
        m_startValue = a_startValue;
        m_endValue = a_endValue;
        m_duration = a_duration;

        // Time.time is scaled game time, so a paused or slowed time scale pauses or slows the
        // tween too.
        m_start = Time.time;
    }

    /// <summary>
    /// AnimationCurve interpolation constructor
    /// </summary>
    /// <param name="a_curve">AnimationCurve we should use</param>
    /// <param name="a_reverse">Inverse the curve or not</param>
    /// <param name="a_delay">time before we start the tween</param>
    public METween( AnimationCurve a_curve, bool a_reverse = false, float a_delay = 0.0f )
    {
        // A curve needs at least two keys to span a duration. On failure the tween keeps zero
        // duration and no curve, so Value falls back to a plain lerp between two zeros.
        if ( a_curve == null || a_curve.keys.Length < 2 )
        {
            Debug.LogError( "[METween] Bad curve given" );
            return;
        }

        m_curve = a_curve;
        // The duration is the time of the last key, so a curve whose keys end at 2.5 runs for 2.5
        // seconds after the delay.
        m_duration = a_curve.keys[a_curve.keys.Length - 1].time;
        m_reverse = a_reverse;
        // A delay moves the start into the future. Until then InverseLerp clamps the progress to
        // 0, so Value stays at its start.
        m_start = Time.time + a_delay;
    }

    public float StartTime
    {
        get { return m_start; }
    }

    public float EndTime
    {
        // Includes any start delay, because m_start already has it added.
        get { return m_start + m_duration; }
    }

    /// <summary>
    /// Start again the tween from the beginning
    /// </summary>
    public void Restart()
    {
        // Clears the latched end flag; without this IsFinished would stay true after a restart.
        m_endReached = false;

        // A restart drops any delay given to the curve constructor.
        m_start = Time.time;
    }

    /// <summary>
    /// Value responsive to the time
    /// </summary>
    public float Value
    {
        get
        {
            // Progress is clamped to 0..1. For example, with a start at 10 and a duration of 2,
            // time 11 gives 0.5 and any time past 12 gives 1.
            float val = Mathf.InverseLerp( m_start, m_start + m_duration, Time.time );
            if ( m_curve != null )
            {
                val *= m_duration;
                if ( m_reverse ) val = m_duration - val;
                return m_curve.Evaluate( val );
            }

            // Linear mode: at progress 0.5 from 0 to 10 this returns 5.
            return Mathf.Lerp( m_startValue, m_endValue, val );
        }
    }

    /// <summary>
    /// The anim is ended if current time > end_time
    /// Once reached, the end state is kept until Restart
    /// </summary>
    public bool IsFinished
    {
        get
        {
            // Once set, the flag is never recomputed until Restart, so a later change of m_start
            // alone would not clear it.
            if ( !m_endReached ) m_endReached = Time.time > ( m_start + m_duration );
            return m_endReached;
        }
    }

    private float m_start;
    private float m_duration;
    private float m_startValue;
    private float m_endValue;
    private AnimationCurve m_curve = null;
    private bool m_reverse = false;

    /// <summary>
    /// Latched by IsFinished and cleared only by Restart.
    /// </summary>
    private bool m_endReached = false;
}
