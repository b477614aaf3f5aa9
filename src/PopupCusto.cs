/*
 * Customization popup that shows an optional config text and a ChickenViewer placed where a
 * placeholder clip sits. InitInterface clears out old viewers, and EndInitInterface builds a new
 * one.
 */
using UnityEngine;
using BulkyPix.Unity;

public class PopupCusto : PopupBase
{
    const string LAYER_FAKE_CHICKEN = "layer_fake_poulet";
    const string MC_FAKE_CHICKEN = "mc_fake_poulet";
    public const string MC_TXT_CUSTO = "mc_txt_custo";
    UMovieClip m_clipTxt;
    ChickenViewer m_chicken;

	public PopupCusto() : base(GUIConstants.PopupType.Custo, "chicken_popups_interface/mc_popup_custo_prefab")
    {

	}   	

    protected override void InitInterface()
    {
        base.InitInterface();
        
        UMovieClipBase fake_clip = guiMovieClip.FindByTag(MC_FAKE_CHICKEN);
        if (fake_clip != null)
        {
            // Removes ChickenViewer children left under the placeholder's parent from an earlier
            // showing, before EndInitInterface adds a new one.
            Utils.RemoveChildren<ChickenViewer>(fake_clip.transform.parent);
        }
    }
    protected override void EndInitInterface()
    {
        base.EndInitInterface();
        // m_popupConfig is used without a null check, so SetParams must have supplied a config.
        Chicken	chicken = m_popupConfig.ChickenToShow;

        string custo = m_popupConfig.GetText(MC_TXT_CUSTO);
        // An empty text leaves the prefab's text untouched.
        if (custo != string.Empty)
        {
            UMovieClipBase clip = guiMovieClip.FindByTag(MC_TXT_CUSTO);
            Utils.SetClipText(clip, custo);
        }
        if (chicken != null)
        {
            /* POSITION CHICKEN */
            UMovieClipBase clip = guiMovieClip.FindByTag(MC_FAKE_CHICKEN);

            GameObject fake_chicken = new GameObject();
            m_chicken = fake_chicken.AddComponent<ChickenViewer>();
            // The viewer is parented to the placeholder's parent and placed at the placeholder's
            // world position.
            m_chicken.SetParameters(chicken, clip.transform.parent, clip.transform.position, 15, false, true, -10f);
        }
        

    }
}
