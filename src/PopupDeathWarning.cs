/*
 * Warning popup that ignores its parameters, so it gets the base buttons with no config. With no
 * config, back is hidden because no OnAnswer exists.
 */
using UnityEngine;

public class PopupDeathWarning : PopupBase
{
	public PopupDeathWarning() : base(GUIConstants.PopupType.DeathWarning, "chicken_popups_interface/mc_popup_warning_prefab")
    {

	}

    #region Main functions
    public override void SetParams(params object[] parameters)
    {
    }

    protected override void InitInterface()
    {
        base.InitInterface();
    }

    protected override void InitButton(GUIButton _button)
    {
        base.InitButton(_button);

        if (_button == null)
            return;
    }
    #endregion //Main functions
}
