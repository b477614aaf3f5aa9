/*
 * Drives the Bluetooth versus screen, which runs in one of two modes chosen by menu type. In
 * ChickenBTConnection mode it lists nearby devices from BluetoothFight in four rows. The list is
 * requested when the interface finishes opening and drawn by Update once the list state reports
 * DONE. Clicking a row makes it BluetoothFight's selected index and moves the green tick, and the
 * connect button then opens a loading popup and connects. In the other mode it shows the
 * opponent's chicken through a ChickenPreview, released on close, and hides the fight buttons when
 * this device is not the server.
 */
using System.Collections.Generic;
using BulkyPix.Unity;

//-------------------------------------------------------------------------
// Class for Bluetooth menus
//-------------------------------------------------------------------------
public class MenuBluetooth : MenuBase
{
    // layers and clips
    private const string LAYER_FRIEND_GIFT = "layer_encart_amis_facebook_gift";                     // shown if friend gift
    private const string MC_LIST_PHONE = "mc_encart_liste_phone";                                   // phone list
    private const string MC_BASE_FRIEND_PHONE = "btn_ligne_phone_";                                 // Friend phone button
    private const string MC_BASE_FRIEND_PHONE_01 = "btn_ligne_phone_01";                                 // Friend phone button
    private const string MC_BASE_FRIEND_PHONE_02 = "btn_ligne_phone_02";                                 // Friend phone button
    private const string MC_BASE_FRIEND_PHONE_03 = "btn_ligne_phone_03";                                 // Friend phone button
    private const string MC_BASE_FRIEND_PHONE_04 = "btn_ligne_phone_04";                                 // Friend phone button
    private const string MC_TXT_NAME_PHONE = "mc_nom_phone";                                        // Friend name text
    private const string LAYER_GREEN_TIC = "layer_tic_verte";                                       // green tic on selected phone
    private const string BTN_CONNECT = "btn_connexion_mobile";			            					// Connect btn
    private const string BTN_REFRESH = "btn_refresh";							                    // Refresh button
    private const string BTN_FIGHT = "btn_affronter_ami_bluetooth";			                  // Fight button
    private const string BTN_DEATH_FIGHT = "btn_defier_mort";                                       // Death fight button
    private const string LAYER_SELECT_PHONE = "layer_encart_select_phone";
    private const string LAYER_SELECT_CHICKEN = "layer_encart_ami_bluetooth";
    private const string LAYER_ENCART = "layer_encart_training_physique";
    /// <summary>
    /// Number of device rows on screen; m_mcListPhone has one slot per row.
    /// </summary>
    private const int NB_LIGNES_VISIBLES = 4;



    /// <summary>
    /// Row buttons by position, filled by InitButton from the tags ending 01 to 04.
    /// </summary>
    private GUIButton[] m_mcListPhone = new GUIButton[NB_LIGNES_VISIBLES];
    /// <summary>
    /// Device index shown in the first row; the rows show consecutive devices from here.
    /// </summary>
    private int m_indexFirstPhone = 0;
    /// <summary>
    /// Set when a list refresh is requested; Update clears it once BluetoothFight reports the list
    /// done.
    /// </summary>
    private bool m_waitLoadList = false;
    private ChickenPreview m_chickenPreview;
    

    /// <summary>
    /// Kept so a phone click can change the connect button's clip state.
    /// </summary>
    private GUIButton m_connectPhoneBtn = null;

    // constructor
    public MenuBluetooth() : base(GUIConstants.MenuType.ChickenBTChallenge, "chicken_interface/CLIP_mc_ecran_bluetooth_prefab")
    {
        
    }

    /// <summary>
    /// Releases the preview before the base close sequence, and clears it so a second call skips
    /// the release.
    /// </summary>
    public override void PrepareCloseInterface()
    {
        if(m_chickenPreview != null)
        {
            m_chickenPreview.Release();
            m_chickenPreview = null;
        }
        base.PrepareCloseInterface();
    }

    // Close the menu
    public override void CloseInterface()
    {
        base.CloseInterface();
    }
    //set params before opening screen
    public override void SetParams(params object[] parameters)
    {
        //empty do nothing
    }

    // inits menu
    protected override void InitInterface()
    {
        // One class serves both screens; the menu type picks which layer is shown.
        bool show = menuType == GUIConstants.MenuType.ChickenBTConnection;

        guiMovieClip.GetLayer(LAYER_SELECT_PHONE).Visible = show;
        guiMovieClip.GetLayer(LAYER_SELECT_CHICKEN).Visible = !show;

        if (show)
        {
            // Connection mode tells BluetoothFight that the selection page is open.
            BluetoothFight.Instance.OnEnterPage();
        }
        else
        {
            // On a device that is not the server, both fight buttons are hidden.
            if (!BluetoothFight.Instance.isAServer())
            {
                guiMovieClip.FindByTag(BTN_FIGHT).Visible = false;
                guiMovieClip.FindByTag(BTN_DEATH_FIGHT).Visible = false;
            }
            InitChicken();
        }
    }

    // button init
    protected override void InitButton(GUIButton _button)
    {
        // auto init close button
        base.InitButton(_button);

        // no button passed
        if (_button == null)
            return;

        switch (_button.buttonName)
        {
            case BTN_CONNECT:
                _button.SetCallBack(OnConnect);
                // The connect clip is put in state 2 and stays there until a phone row is clicked,
                // when OnPhoneClick sets state 0.
                _button.GetMovieClip().SetState(2);
                m_connectPhoneBtn = _button;
                break;
            case BTN_REFRESH:
                _button.SetCallBack(OnRefresh);
                break;
            case BTN_FIGHT:
                _button.SetCallBack(OnFight);
                break;
            case BTN_DEATH_FIGHT:
                _button.SetCallBack(OnDeathFight);
                break;
            // Row tags ending 01 to 04 land in slots 0 to 3.
            case MC_BASE_FRIEND_PHONE_04:
                m_mcListPhone[3] = _button;
                InitPhoneButton(_button);
                break;
            case MC_BASE_FRIEND_PHONE_03:
                m_mcListPhone[2] = _button;
                InitPhoneButton(_button);
                break;

            case MC_BASE_FRIEND_PHONE_02:
                m_mcListPhone[1] = _button;
                InitPhoneButton(_button);
                break;
            case MC_BASE_FRIEND_PHONE_01:
                m_mcListPhone[0] = _button;
                InitPhoneButton(_button);
                break;
            default:
                // nothing to do
                break;
        }
        // Re-applied at every button initialisation, so the current mode's buttons end up shown
        // and the others hidden.
        bool show = menuType == GUIConstants.MenuType.ChickenBTConnection;
        Utils.SetClipVisible(m_movieClip, BTN_CONNECT, show);
        Utils.SetClipVisible(m_movieClip, BTN_REFRESH, show);
        Utils.SetClipVisible(m_movieClip, BTN_FIGHT, !show);
        Utils.SetClipVisible(m_movieClip, BTN_DEATH_FIGHT, !show);
    }

    private bool OnConnect(GUIButton _button)
    {
        // With no selected device (index below 0) the click does nothing.
        if (BluetoothFight.Instance.getSelectedIndex() < 0)
            return false;
        //open load interface
        PopupBase.PopupConfig config = new PopupBase.PopupConfig();
        config.SetText("Title", UTextManager.GetText("txt__Loading"));
        config.SetText("Message", UTextManager.GetText("txt__PleaseWait"));
        GUIManager.OpenPopup(GUIConstants.PopupType.Load, false, config);
        // The loading popup opens before the connection starts.
        BluetoothFight.Instance.connectToSelectedDevice();
        return true;
    }
    private bool OnRefresh(GUIButton _button)
    {
        // Update waits for the new list before it redraws the rows.
        m_waitLoadList = true;
        BluetoothFight.Instance.refreshList();
        return true;
    }

    private bool OnFight(GUIButton _button)
    {
        BluetoothFight.Instance.challengeOnFriendFight();
        return true;
    }

    private bool OnDeathFight(GUIButton _button)
    {
        BluetoothFight.Instance.challengeOnDeathFight();
        return true;
    }

    protected override void EndInitInterface()
    {
        base.EndInitInterface();
        // Requests the device list as soon as the screen is built; the handler does not read its
        // button, so null is passed.
        OnRefresh(null);
    }

    void Update()
    {
        // Runs each frame; the rows are drawn once per refresh request, and the view goes back to
        // the first device.
        if (m_waitLoadList && BluetoothFight.Instance.GetListState() == BTFIGHT_LISTSTATE_t.DONE)
        {
            m_waitLoadList = false;
            m_indexFirstPhone = 0;
            InitPhoneList();
        }
    }

    private void InitPhoneList()
    {
        // Rows are touched only when the list is complete.
        if (BluetoothFight.Instance.GetListState() == BTFIGHT_LISTSTATE_t.DONE)
        {
            List<string> list = BluetoothFight.Instance.getListOfDevice();

            for (int i = 0; i < NB_LIGNES_VISIBLES; ++i)
            {
                GUIButton btn = m_mcListPhone[i];
                // Example: with 2 devices and a first index of 0, rows 0 and 1 show devices 0 and
                // 1, and rows 2 and 3 are hidden.
                if (list.Count > i + m_indexFirstPhone)
                {
                    btn.Visible = true;
                    string content = list[i + m_indexFirstPhone];
                    Utils.SetClipText(btn.GetMovieClip(), MC_TXT_NAME_PHONE, content);
                    // The absolute device index is stored on the row, and a click makes it the
                    // selected index.
                    btn.SetParam(i + m_indexFirstPhone);
                }
                else
                {
                    btn.Visible = false;
                }
            }
        }
    }

    private void InitPhoneButton(GUIButton _button)
    {
        _button.SetCallBack(OnPhoneClick);
        // Rows start hidden and unticked until the device list arrives.
        _button.Visible = false;
        UMovieClipLayer layerTic = _button.GetMovieClip().GetLayer(LAYER_GREEN_TIC);
        layerTic.Visible = false;
    }

    private bool OnPhoneClick(GUIButton _button)
    {
        UMovieClipLayer layerTic = null;
        //remove old green tic
        string name = MC_BASE_FRIEND_PHONE + (BluetoothFight.Instance.getSelectedIndex() + 1).ToString("D2");
        UMovieClip continer = guiMovieClip.FindByTag(name) as UMovieClip;
        if (continer != null)
        {
            layerTic = continer.GetLayer(LAYER_GREEN_TIC);
            layerTic.Visible = false;
        }


        // The clicked row's stored device index becomes the selection before its own tick is
        // shown.
        BluetoothFight.Instance.setSelectedIndex((int)_button.GetParam());

        continer = guiMovieClip.FindByTag(_button.buttonName) as UMovieClip;
        layerTic = continer.GetLayer(LAYER_GREEN_TIC);
        layerTic.Visible = true;

        // A device is now selected, so the connect clip moves to state 0.
        m_connectPhoneBtn.GetMovieClip().SetState(0);
        return true;
    }

    private void InitChicken()
    {
        Utils.SetClipText(m_movieClip, "mc_txt_name_ami", BluetoothFight.Instance.getSelectedPhoneName());
        // The preview is built from ChickenManager's current opponent and bound to the skills,
        // name, level and viewer clips; PrepareCloseInterface releases it.
        m_chickenPreview = new ChickenPreview(ChickenManager.Instance.Opponent);
        m_chickenPreview.SetClipSkills(m_movieClip.FindByTag("mc_encart_vie_ami_facebook") as UMovieClip);
        m_chickenPreview.SetClipName(m_movieClip, "mc_txt_name_poulet");
        m_chickenPreview.SetClipLevel(m_movieClip, "mc_txt_level");
        m_chickenPreview.SetClipChickenViewer(guiMovieClip, "mc_fake_poulet", false);
    }

    public override void Refresh()
    {
        // Refreshes the counters, then the opponent preview if challenge mode created one.
        base.Refresh();
        if (m_chickenPreview != null)
            m_chickenPreview.RefreshPreview();
    }
}
