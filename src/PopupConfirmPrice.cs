/*
 * Price confirmation popup that copies the title, description and price from config texts stored
 * under the same tags as the clip text fields. It also shows or hides the egg and feather price
 * layers, while the base class handles the buttons.
 */
using UnityEngine;
using BulkyPix.Unity;

public class PopupConfirmPrice : PopupBase
{
    public const string TXT_TITLE = "mc_txt_titre";
    public const string TXT_DESC = "mc_txt_standard";
    public const string TXT_PRICE = "mc_txt_prix";
    public const string LAYER_EGGS = "layer_prix_oeuf";
    public const string LAYER_FEATHERS = "layer_prix_plume";

	public PopupConfirmPrice(): base	(	GUIConstants.PopupType.ConfirmPrice
                                            , "chicken_popups_interface/mc_popup_generique2_prefab"
                                        )
    {

	}    

    protected override void InitInterface()
    {
        base.InitInterface();

        // Without a config, the texts and layers stay as the prefab has them. An unset text
        // becomes empty, and an unset layer stays visible.
        if(m_popupConfig != null)
        {
            string title = m_popupConfig.GetText(TXT_TITLE);
            string desc = m_popupConfig.GetText(TXT_DESC);
            string price = m_popupConfig.GetText(TXT_PRICE);

            Utils.SetClipText(m_movieClip, TXT_TITLE, title);
            Utils.SetClipText(m_movieClip, TXT_DESC, desc);
            Utils.SetClipText(m_movieClip, TXT_PRICE, price);
            guiMovieClip.GetLayer(LAYER_EGGS).Visible = m_popupConfig.IsLayerVisible(LAYER_EGGS);
            guiMovieClip.GetLayer(LAYER_FEATHERS).Visible = m_popupConfig.IsLayerVisible(LAYER_FEATHERS);
        }

    }
}
