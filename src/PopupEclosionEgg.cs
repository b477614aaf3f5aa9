/*
 * Egg hatching popup. Egg clips become buttons, and each tap plays the current state's animation.
 * Update waits out that animation's longest length and then shows the next still state. After the
 * last state, a further tap shows the chicken and the valid button. ShowChicken resets the current
 * chicken to a young level-1 chicken, and CloseInterface releases the viewer and removes the added
 * buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using BulkyPix.Unity;

public class PopupEclosionEgg : PopupBase
{
    const string TITLE  = "mc_txt_titre";
    const string ECLOSION     = "mc_txt_eclosion";

    const string EGG = "oeuf";
    const string ANIM_EGG = "mc_oeuf_poulet";
    const string LAYER_VALID = "layer_btn_valid";

    UMovieClip m_egg;
    /// <summary>
    /// STATE_STILL and STATE_ANIM are parallel, with the same index meaning the same stage across
    /// the seven states from 0 to 6.
    /// </summary>
    static readonly string[] STATE_STILL =
    {
        "etat_0", "etat_1", "etat_2", "etat_3", "etat_4", "etat_5", "etat_6"
    };
    static readonly string[] STATE_ANIM =
    {
        "etat_0_anim", "etat_1_anim", "etat_2_anim", "etat_3_anim", "etat_4_anim", "etat_5_anim", "etat_6_anim"
    };
    int m_currentState = 0;
    /// <summary>
    /// True while an animation plays; ExiteEgg ignores taps during this time.
    /// </summary>
    bool m_exited = false;
    /// <summary>
    /// Compared against time accumulated from Time.deltaTime.
    /// </summary>
    double m_timeAnim = 0;
    double m_actualTime = 0;
    ChickenViewer m_viewer;
    List<GUIButton> m_eggsbuttonlist;

	public PopupEclosionEgg() : base(GUIConstants.PopupType.EclosionEgg, "chicken_popups_interface/mc_popup_eclosion_oeuf")
    {

	}   

    #region Main Functions
    protected override void InitInterface()
    {	
        base.InitInterface();

        m_egg           = guiMovieClip.FindByTag(EGG) as UMovieClip;
        m_currentState  = 0;
        m_exited        = false;
        m_actualTime    = 0;
        UMovieClipElement elem;
        m_eggsbuttonlist = new List<GUIButton>();

        // Every clip tagged mc_oeuf_poulet under the egg becomes a button, and each one's parent
        // element is tinted with the current chicken's skin colour.
        UMovieClipBase[] Eggs = m_egg.FindAllByTag(ANIM_EGG);

        foreach (UMovieClipBase var in Eggs)
        {
            GUIButton btn = var.gameObject.AddComponent<GUIButton>();
            btn.SetCallBack(OnEggClicked);
            btn.m_possibleClickSongs = new string[] { "egg_01" , "egg_02" };
            m_eggsbuttonlist.Add(btn);
            elem = var.transform.parent.GetComponent<UMovieClipElement>();
            elem.Color = ChickenManager.Instance.CurrentChicken.SkinColor;
        }

        string ECLOS = UTextManager.GetText("txt__TextEclosionPhone");
        string TITLES = UTextManager.GetText("txt__TitleEclosionPhone");
        Utils.SetClipText(guiMovieClip, ECLOSION, ECLOS);
        Utils.SetClipText(guiMovieClip, TITLE, TITLES);
    }
    protected override void EndInitInterface()
    {        
        base.EndInitInterface();

        // The valid button stays hidden until the chicken has hatched.
        guiMovieClip.GetLayer(LAYER_VALID).Visible = false;

        m_egg.SetWrapMode(WrapMode.Loop);
        m_egg.SetState(STATE_STILL[m_currentState]);
    }
    public override void CloseInterface()
    {
        base.CloseInterface();
        // The base close runs first. After that, the viewer is released and only the GUIButton
        // components added in InitInterface are destroyed, not their objects.
        if (m_viewer != null)
        {
            m_viewer.Release();
            m_viewer = null;
        }
        foreach (GUIButton vari in m_eggsbuttonlist)
        {
            GameObject.Destroy(vari);
        }
        m_egg = null;
    }

    public override void SetParams(params object[] _parameters)
    {
        base.SetParams(_parameters);
    }

    protected override void InitButton(GUIButton _button)
    {
        base.InitButton(_button);
    }
    void Update()
    {
        if(m_exited)
        {
            m_actualTime += Time.deltaTime;
            // Worked count: taps one to six each move the state from 0 up to 6, and the seventh
            // tap, on state 6 with no viewer, shows the chicken.
            if(m_actualTime > m_timeAnim)
            {
                m_exited = false;
                // The viewer check stops a second chicken: later taps fall to the else branch,
                // which clamps 7 back to 6 and shows etat_6 again.
                if (m_currentState == STATE_STILL.Length - 1 && m_viewer == null)
                {
                    ShowChicken();
                    UMovieClip clip = guiMovieClip.GetLayer(LAYER_VALID);
                    clip.Visible = true;
                }
                else
                {
                    m_currentState++;
                    m_currentState = Mathf.Clamp(m_currentState, 0, STATE_STILL.Length - 1);
                    m_egg.SetState(STATE_STILL[m_currentState]);
                }
            }
        }
    }    

    void ShowChicken()
    {
        // Resets the chicken to level 1 in the young category and saves it before showing it.
        // CheckLvlUp is called twice, as written.
        ChickenManager.Instance.CurrentChicken.m_stats[ChickenStat.level] = 1;
        ChickenManager.Instance.CurrentChicken.m_stats[ChickenStat.last_level] = 1;
        ChickenManager.Instance.CurrentChicken.EvolveCategory(Category.YOUNG);
        ChickenManager.Instance.CurrentChicken.ReinitXPFromCategory(Category.YOUNG);
        ChickenManager.Instance.CurrentChicken.CheckLvlUp(true);
        ChickenManager.Instance.CurrentChicken.CheckLvlUp(true);
        ChickenManager.Instance.UpdateChickenProfile(true, false);

        GameObject chicken_object = new GameObject();
        m_viewer = chicken_object.AddComponent<ChickenViewer>();
        // The viewer is parented to the popup and placed at the egg's world position.
        m_viewer.SetParameters(ChickenManager.Instance.CurrentChicken, base.transform, m_egg.transform.position, 13, false, true, -10f);
        m_viewer.SetPosition(base.transform, m_egg.transform.position, -10f);
        m_viewer.playAnim(ChickenClips.STATE.VICTORY);

		SoundManager.Instance.PlaySFX("Evolution", false);
    }

    void ExiteEgg()
    {
        if (!m_exited)
        {
            // The state switches to the animation before the lookup, so FindVisibleByTag finds the
            // clip that is now showing.
            m_egg.SetState(STATE_ANIM[m_currentState]);
            UMovieClip anim = m_egg.FindVisibleByTag(ANIM_EGG) as UMovieClip;
            m_timeAnim = Utils.GetBiggestAnimationTime(anim.gameObject);
            m_actualTime = 0;
            // A zero-length animation leaves m_exited false, so that tap never advances the state.
            m_exited = m_timeAnim > 0;
        }
    }
    bool OnEggClicked(GUIButton _button)
    {
        string[] HomeSongs = new string[]{  string.Empty,
                                            "chicken1",
                                            "chicken2"
                                        };
        if (HomeSongs != null && HomeSongs.Length > 0)
        {
            // The integer Random.Range excludes its upper bound, so it picks index 0, 1 or 2 with
            // equal chance.
            SoundManager.Instance.PlaySFX(HomeSongs[UnityEngine.Random.Range(0, HomeSongs.Length)]);
        }
        ExiteEgg();
        return true;
    }
    #endregion
}
