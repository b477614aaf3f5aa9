/*
 * Shows the evolution result for the current chicken. It places a chicken viewer where the
 * layout's mc_fake_poulet clip sits, and it fills a stat preview with the evolution boosts for
 * that chicken's category. InitInterface builds both helpers from
 * ChickenManager.Instance.CurrentChicken, and Show adds the evolution sound after the base
 * display. CloseInterface releases both helpers after the base close.
 */
using UnityEngine;
using BulkyPix.Unity;

public class PopupEvolve : PopupBase
{
	//----------------------------------------
	#region DATA

    ChickenViewer m_chickenView = null;
    ChickenPreview m_chickenPreview = null;
    /// <summary>
    /// Captured from the current chicken at init time; the preview below is built from this
    /// reference.
    /// </summary>
    Chicken m_tempChicken = null ;
	
	#endregion
    //----------------------------------------
    #region INIT
    public PopupEvolve()
        : base(GUIConstants.PopupType.EvolutionResult, GUIConstants.POPUP_ASSET + "mc_popup_evolution_prefab")
	{
	}
	
	/// <summary>
	/// The base close runs first, then each helper is released. The null checks cover a close
	/// before InitInterface, and a viewer that was never created because the mc_fake_poulet clip
	/// was missing.
	/// </summary>
	public override void CloseInterface ()
	{
        base.CloseInterface();
        if (m_chickenPreview != null)
        {
            m_chickenPreview.Release();
        }
        if (m_chickenView != null)
        {
            m_chickenView.Release();

        }
	}

    public override void Show()
    {
        base.Show();
        SoundManager.Instance.PlaySFX("Evolution");
        
    }
	#endregion
    //----------------------------------------
	#region METHODS

    protected override void InitInterface()
    {
        base.InitInterface();
        // The category enum is cast to int to index every Const.boostEvolution* table below, so
        // each table needs an entry for each category value reached here.
        int choosenClassification = (int)(ChickenManager.Instance.CurrentChicken.CATEGORY);
        //---------------------------
        // INIT FROZEN CHICKEN
        UMovieClipBase fakeChicken = guiMovieClip.FindByTag("mc_fake_poulet");
        m_tempChicken = ChickenManager.Instance.CurrentChicken;

        // The viewer is created only when the layout has the mc_fake_poulet clip; without it the
        // popup still shows the stat preview.
        if (fakeChicken != null)
        {
            Transform fakeTransform = fakeChicken.transform;
            // The viewer is parented to that clip's parent and placed at the clip's world
            // position, so it appears where the clip sits in the layout.
            Transform containerOfFakeChicken = fakeTransform.parent;

            GameObject newGameObject = new GameObject();
            m_chickenView = newGameObject.AddComponent<ChickenViewer>();

            m_chickenView.SetParameters(ChickenManager.Instance.CurrentChicken,
                containerOfFakeChicken,
                new Vector3(fakeTransform.position.x,
                    fakeTransform.position.y,
                    fakeTransform.position.z),
                15,
                false,
                true,
                -10f
            );
        }
        //-------------------------
        // INIT CHICKEN PREVIEW
        m_chickenPreview = new ChickenPreview(m_tempChicken);
        // The cast with as yields null if the tagged clip is not a UMovieClip, and that null is
        // passed straight to the preview.
        m_chickenPreview.SetClipSkills(m_movieClip.FindByTag("mc_encart_comp_evolue") as UMovieClip);
        m_chickenPreview.SetClipLevel(m_movieClip, "mc_txt_level");
        // SHOW GAINS
        m_chickenPreview.ShowGain(ChickenStat.HP, Const.boostEvolutionHP[choosenClassification]);
        m_chickenPreview.ShowGain(ChickenStat.strength, Const.boostEvolutionStrength[choosenClassification]);
        m_chickenPreview.ShowGain(ChickenStat.speed, Const.boostEvolutionSpeed[choosenClassification]);
        m_chickenPreview.ShowGain(ChickenStat.stamina, Const.boostEvolutionStamina[choosenClassification]);
        m_chickenPreview.ShowGain(ChickenStat.intelligence, Const.boostEvolutionIntelligence[choosenClassification]);
        m_chickenPreview.ShowGain(ChickenStat.agility, Const.boostEvolutionAgility[choosenClassification]);
    }

    protected override void InitButton(GUIButton _button)
    {
        base.InitButton(_button);
    }

	#endregion
	
}
