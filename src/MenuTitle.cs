/*
 * Title screen that starts loading a scene additively in the background as soon as it opens. On
 * the start button it waits for that load to finish, under a loading screen if it is not yet done,
 * then calls the auto-login.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class MenuTitle : MenuBase
{
	const string BTN_START = "btn_start";
    private const string LEVEL_DELAYED = "ChickenFightDelayed";

    public MenuTitle()
        : base(GUIConstants.MenuType.Title, "chicken_interface_splash/CLIP_mc_ecran_splash_prefab")
	{
        
	}


	public override void SetParams (object[] parameters)
	{
	}

    UnityEngine.AsyncOperation asyncLoad_;
    /// <summary>
    /// Static, so once the scene has loaded, later title screens in the same run skip both the load
    /// and the wait.
    /// </summary>
    static private bool bDelayedLevelDone_ = false;
    bool bStartClicked_;

	protected override void InitInterface ()
	{
        bStartClicked_ = false;

        LoadDelayedLevel();
    }

	protected override void InitButton (GUIButton _button)
	{
		base.InitButton (_button);
		
		if (_button == null) {
						return;
				}
        ChickenAds.trackStartEventWithFlurry();
		if (_button.buttonName == BTN_START) {
			_button.SetCallBack (new CallBackBtnMethod (OnStart), null, null);
		} 
	}

    bool OnStart(GUIButton _button)
    {
        // bStartClicked_ is reset in InitInterface and makes repeat taps ignored, so the coroutine
        // starts once per opening.
        if (!bStartClicked_)
        {
            bStartClicked_ = true;
            StartCoroutine(_OnStart());
        }
		return true;
	}

    // preload delayed level
    private void LoadDelayedLevel()
    {
        if (asyncLoad_ != null || bDelayedLevelDone_ == true) return;
        asyncLoad_ = Application.LoadLevelAdditiveAsync(LEVEL_DELAYED);
    }

    IEnumerator _OnStart()
    {
        if (asyncLoad_ != null && !bDelayedLevelDone_)
		{
			// The loading screen is opened only while the load is still running, and closed only
			// if it was opened here.
			bool bOpenLoadingScreen = !this.asyncLoad_.isDone;
			if (bOpenLoadingScreen) LoadingManager.instance.OpenLoadingScreen();
			
			yield return this.asyncLoad_;

			if (bOpenLoadingScreen) LoadingManager.instance.CloseLoadingScreen(false);
			
			bDelayedLevelDone_ = true;
			this.asyncLoad_ = null;
		}

		CFMain.Instance.autoLogin(false);
	}
}
