/*
 * Holds popup constants: a popup type enum and a 70%-opaque black colour for the gray backdrop
 * plane.
 */
using UnityEngine;

public class PopupConstants
{
    public enum Type
    {
        None = 0,
        Title = 1,
    }

	public const string ASSET_TITLE = "";

    public static readonly Color32 COLOR_GRAY_PLANE = new Color(0f, 0f, 0f, 0.7f);

}
