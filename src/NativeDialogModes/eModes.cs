/*
 * Two dialog modes: WEBVIEW_DIALOG_MODE explicitly zero, FAST_APP_SWITCH_SHARE_DIALOG implicitly
 * one.
 */
namespace NativeDialogModes
{
    public enum eModes
    {
        WEBVIEW_DIALOG_MODE = 0,
        FAST_APP_SWITCH_SHARE_DIALOG
    }
}
