/*
 * Groups three textures in first, middle and last slots; Copy makes a new BarStat that shares the
 * same Texture2D references.
 */
using UnityEngine;

[System.Serializable]
public class BarStat
{
    public Texture2D m_first;   

    public Texture2D m_middle;

    public Texture2D m_last;

    public BarStat(Texture2D a_first, Texture2D a_middle, Texture2D a_last)
    {
        m_first = a_first;
        m_middle = a_middle;
        m_last = a_last;
    }

    internal BarStat Copy()
    {
        return new BarStat(m_first, m_middle, m_last);  
    }   
}
