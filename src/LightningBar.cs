using UnityEngine;

/// <summary>
/// Colour and remaining time of one timed flash on a bar.
/// </summary>
public class LightningBar
{
    public Color m_color;
    public float m_timeLeft;

    public LightningBar(Color a_color, float a_time)
    {
        m_color = a_color;
        m_timeLeft = a_time;
    }
}
