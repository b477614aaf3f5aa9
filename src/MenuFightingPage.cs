/*
 * Fight screen menu: the constructor picks a random decor asset, Show turns on the player and
 * opponent chicken displayers, opens the Fight HUD and initialises both chicken graphics, Hide
 * reverses the display and HUD steps, and PrepareCloseInterface releases the chicken graphics
 * before the base close runs. Show and Hide work on the same two MenuManager displayer objects, so
 * the graphics components enabled in Show are disabled again in Hide.
 */
using UnityEngine;

using System;

    public class MenuFightingPage : MenuBase
    {
        public MenuFightingPage() : base(GUIConstants.MenuType.FightingPage, string.Empty)
        {
            // Random.Range with int arguments excludes the upper bound, so the index runs from 0
            // to Length - 1; a three-entry table gives 0, 1 or 2.
            m_assetName = GUIConstants.ASSET_DECOR_TAB[UnityEngine.Random.Range(0,GUIConstants.ASSET_DECOR_TAB.Length)];
        }

        public override void SetParams(params object[] parameters)
        {
        }

        protected override void InitMusic()
        {
            SoundManager.Instance.PlayMusic("Fight_Theme");
        }

        protected override void InitInterface()
        {
            base.InitInterface();
        }

        protected override void InitButton(GUIButton _button)
        {
            base.InitButton(_button);

            if (_button == null)
            {
                return;
            }
        }

        private bool OnStart( GUIButton _button )
        {
            // Calls autoLogin with false and reports the press as handled by returning true.
            CFMain.Instance.autoLogin(false);
            return true;
        }

        public override void Show()
        {
            base.Show();
            MenuManager.instance.m_chickenDisplayerPlayer.SetActive(true);
            MenuManager.instance.m_chickenDisplayerOpponent.SetActive(true);

            ChickenGraphicsSWF playerGFX = MenuManager.instance.m_chickenDisplayerPlayer.GetComponent<ChickenGraphicsSWF>();
            ChickenGraphicsSWF opponentGFX = MenuManager.instance.m_chickenDisplayerOpponent.GetComponent<ChickenGraphicsSWF>();

            playerGFX.enabled = true;
            opponentGFX.enabled = true;

            BulkyPix.Unity.UMovieClipBase fg = guiMovieClip.FindByTag("fg");
            if(fg!=null)
            {
                // Only the z coordinate changes, to -27; x and y keep their current local values.
                fg.transform.localPosition = new Vector3(fg.transform.localPosition.x, fg.transform.localPosition.y, -27); 
            }        

            // The HUD opened for the Fight type is cast to HudFight and reset with the player
            // chicken and the current opponent before either graphics component is initialised.
            InterfaceBase hudFight = GUIManager.OpenHud(GUIConstants.HudType.Fight);
            ((HudFight)hudFight).Reset(ChickenManager.Instance.m_ChickenPlayer, ChickenManager.Instance.Opponent);

            playerGFX.Init();
            opponentGFX.Init();

            // Only the player graphics get ResetDisplay, called with both flags false, after both
            // Init calls.
            playerGFX.ResetDisplay(false, false);
        }

        public override void Hide()
        {
            base.Hide();
            MenuManager.instance.m_chickenDisplayerPlayer.SetActive(false);
            MenuManager.instance.m_chickenDisplayerOpponent.SetActive(false);
            MenuManager.instance.m_chickenDisplayerPlayer.GetComponent<ChickenGraphicsSWF>().enabled = false;
            MenuManager.instance.m_chickenDisplayerOpponent.GetComponent<ChickenGraphicsSWF>().enabled = false;

            GUIManager.CloseHud(GUIConstants.HudType.Fight);
        }


        public override void PrepareCloseInterface()
        {
            ChickenGraphicsSWF playerGFX = MenuManager.instance.m_chickenDisplayerPlayer.GetComponent<ChickenGraphicsSWF>();
            ChickenGraphicsSWF opponentGFX = MenuManager.instance.m_chickenDisplayerOpponent.GetComponent<ChickenGraphicsSWF>();

            // Both graphics are released before the base close runs.
            playerGFX.Release();
            opponentGFX.Release();

            base.PrepareCloseInterface();
        }
    }
