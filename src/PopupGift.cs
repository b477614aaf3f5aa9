/*
 * Shows a received gift as a single accessory preview. SetParams reads the accessory id from the
 * second parameter. InitInterface writes the configured title and message, hides the
 * mc_icone_oeuf, mc_icone_plume and mc_txt_prix clips, then calls UpdateGift. UpdateGift looks the
 * id up in ChickenAccessoryManager and shows only the clip for the accessory's type, set to the
 * accessory's frame. Missing parameters or an unknown accessory close the popup instead.
 */
using UnityEngine;
using BulkyPix.Unity;

public class PopupGift : PopupBase
{
	#region Data

    public const string TEXT_TITLE_TAG = "Title";
    public const string TEXT_MESSAGE_TAG = "Message";

    private const string MC_ENCART_GIFT = "mc_apercu_weapons";
    private const string MC_WEAPON = "mc_weapons_apercu";
    private const string MC_HELMET = "mc_casques_apercu";
    private const string MC_ARMOR = "mc_armures_apercu";
    private const string LAYER_ARMOR_APERCU = "layer_armor_apercu";

    // USEFULL DATAS
    private int m_giftID = -1;

	#endregion
	//----------------------------------------
	#region INIT

	public PopupGift()
        : base(GUIConstants.PopupType.Gift, GUIConstants.POPUP_ASSET+"mc_popup_cadeau_ami_prefab_prefab")
	{

    }

    public override void SetParams(params object[] parameters)
    {
        base.SetParams(parameters);
        // GET GIFT ID (PARAM 1)
        if (parameters == null || parameters.Length < 2)
        {
            CloseInterface();
            return;
        }
        // This is an unboxing cast, so an entry that is not a boxed int throws
        // InvalidCastException.
        m_giftID = (int)parameters[1];
    }

    protected override void InitInterface()
    {
        base.InitInterface();
        if (m_popupConfig != null)
        {
            // TITLE
            string titleTxt = m_popupConfig.GetText(TEXT_TITLE_TAG);
            // MESSAGE
            string msgTxt = m_popupConfig.GetText(TEXT_MESSAGE_TAG);
            // Affichage
            Utils.SetClipText(m_movieClip, "mc_txt_titre", titleTxt);
            Utils.SetClipText(m_movieClip, "mc_txt_standard", msgTxt);
        }
        Utils.SetClipVisible(m_movieClip, "mc_icone_oeuf", false);
        Utils.SetClipVisible(m_movieClip, "mc_icone_plume", false);
        Utils.SetClipVisible(m_movieClip, "mc_txt_prix", false);

        UpdateGift();
    }

    protected override void InitButton(GUIButton _button)
    {
        base.InitButton(_button);

        if (_button == null)
        {
            return;
        }

        // Back and share buttons, with their children, are moved to layer 12; valid and any other
        // buttons keep their layer.
        switch (_button.buttonName)
        {
            case BTN_BACK:
                Utils.SetLayerRecursively(_button.gameObject, 12, true);
                break;
                
            case BTN_VALID:
                break;

            case BTN_SHARE:
                Utils.SetLayerRecursively(_button.gameObject, 12, true);
                break;
            default:
                break;
        }
    }

    #endregion
    //----------------------------------------
    #region METHODS

    private void UpdateGift()
    {
        int stuffId = m_giftID;
        ChickenAccessory acc = ChickenAccessoryManager.GetAccessory(stuffId);
        // An id with no matching accessory closes the popup before any preview clip is touched.
        if (acc == null)
        {
            CloseInterface();
            return;
        }
        // The branches below use these four clips directly, so the prefab must contain each tag as
        // a UMovieClip, and the encart clip must have the armor layer.
        UMovieClip mCArmor = guiMovieClip.FindByTag(MC_ARMOR) as UMovieClip;
        UMovieClip mCHelmet = guiMovieClip.FindByTag(MC_HELMET) as UMovieClip;
        UMovieClip mCWeapon = guiMovieClip.FindByTag(MC_WEAPON) as UMovieClip;
        UMovieClip mcEncart = guiMovieClip.FindByTag(MC_ENCART_GIFT) as UMovieClip;

        UMovieClipLayer layerArmorApercu = mcEncart.GetLayer(LAYER_ARMOR_APERCU);

        // Each branch sets all four visibility flags, so at most one preview shows, and the armor
        // layer follows the armor clip. For example, a HELMET accessory hides the weapon, the
        // armor and the layer, shows the helmet and sets it to acc.m_frame.
        if (acc.m_type == typeAccessory.WEAPON)
        {
            mCArmor.Visible = false;
            layerArmorApercu.Visible = false;
            mCHelmet.Visible = false;
            mCWeapon.Visible = true;

            mCWeapon.SetState(acc.m_frame);
        }
        else if (acc.m_type == typeAccessory.ARMOR)
        {
            mCArmor.Visible = true;
            layerArmorApercu.Visible = true;
            mCHelmet.Visible = false;
            mCWeapon.Visible = false;
            mCArmor.SetState(acc.m_frame);
        }
        else if (acc.m_type == typeAccessory.HELMET)
        {
            mCArmor.Visible = false;
            layerArmorApercu.Visible = false;
            mCHelmet.Visible = true;
            mCWeapon.Visible = false;
            mCHelmet.SetState(acc.m_frame);
        }
        else
        {
            // Any other accessory type hides every preview and sets no frame.
            mCArmor.Visible = false;
            layerArmorApercu.Visible = false;
            mCHelmet.Visible = false;
            mCWeapon.Visible = false;
        }
    }

    #endregion

}
