/*
 * Drives a gauge movie clip found by tag under this object's UMovieClip. Awake resets it to time
 * zero, and the two methods pass a target time or an absolute time to that clip.
 */
using UnityEngine;

using BulkyPix.Unity;

public class ChickenGauge : MonoBehaviour
{
    private UMovieClip m_root = null;
    private UMovieClip m_clipGauge;

    private void Awake()
    {
        m_root = GetComponent<UMovieClip>();
        m_clipGauge = m_root.FindByTag("mc_contenu_jauge") as UMovieClip;
        m_clipGauge.SetAnimationTime(0);
    }

    public void SetTimeTarget(float target)
    {
        m_clipGauge.SetTimeTarget(target);
    }

    public void SetAnimationTime(float target)
    {
        m_clipGauge.SetAnimationTime(target);
    }
}
