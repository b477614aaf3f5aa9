/*
 * Keeps a shared color palette and runs a color-editing session on a Chicken's parts.
 * SetMemberToColor starts editing one part, storing its original color once in m_oldColors and a
 * working color in m_newColors. The apply methods write new colors to the chicken and report the
 * change to MembersChicken, which charges for it. CancelColoration restores the stored colors and
 * part shapes, and both cancelling and ApplyColorOnChicken with a_valid true end through
 * QuitColorPicker, which lets MembersChicken track purchases before both dictionaries and m_member
 * are cleared. All state is static, so only one session exists at a time.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ColorCodes
{

    public static List<Color> m_colors = new List<Color>();

    /// <summary>
    /// Appends twelve fixed colors each time it runs, so a second call duplicates the whole set.
    /// </summary>
    public static void InitColors()
    {
        m_colors.Add(new Color(0.2f, 1f, 0.4f));
        m_colors.Add(new Color(0.8f, 1f, 0.2f));
        m_colors.Add(new Color(1f, 0.8f, 0.2f));
        m_colors.Add(new Color(0.72156864f, 0.5411765f, 0f));
        m_colors.Add(new Color(0.2f, 0.8f, 1f));
        m_colors.Add(new Color(0f, 0.18039216f, 0.72156864f));
        m_colors.Add(new Color(0.7058824f, 0.7058824f, 0.7058824f));
        m_colors.Add(new Color(1f, 0.2f, 0.8f));
        m_colors.Add(new Color(1f, 0.4f, 0.2f));
        m_colors.Add(new Color(1f, 0.2f, 0.2f));
        m_colors.Add(new Color(0.21568628f, 0.21568628f, 0.21568628f));
        m_colors.Add(new Color(1f, 1f, 1f));    
    }

}

public static class ColorChicken
{
    /// <summary>
    /// Working color per part for the current session, seeded with the part's starting color, so a
    /// part counts as recolored only after a different color is applied.
    /// </summary>
    public static Dictionary<typeMember, Color> m_newColors = new Dictionary<typeMember, Color>();
    public static Dictionary<typeMember, Color> m_oldColors = new Dictionary<typeMember, Color>();
    /// <summary>
    /// Part targeted by ApplyColorOnChicken; QuitColorPicker puts it back to NONE.
    /// </summary>
    public static typeMember m_member = typeMember.NONE;

    public static int COLORATION_PRICE = 400;

    public static void SetMemberToColor(typeMember a_member, Chicken a_chicken)
    {
        Color oldColor = Color.white;
        switch (a_member)
        {
            case typeMember.SKIN:
                oldColor = a_chicken.SkinColor;
                break;
            case typeMember.PAWS:
                oldColor = a_chicken.PawsColor;
                break;
            case typeMember.COMB:
                oldColor = a_chicken.CombColor;
                break;
            case typeMember.EYES:
                oldColor = a_chicken.EyesColor;
                break;
            case typeMember.BEAK:
                oldColor = a_chicken.BeakColor;
                break;
        }
        
        // Only the first selection of a part records its color, so switching to another part and
        // back keeps the true original for cancelling.
        if (!m_oldColors.ContainsKey(a_member))
        {
            m_oldColors.Add(a_member, oldColor);
        }

        m_member = a_member;

        if (!m_newColors.ContainsKey(m_member))
        {
            m_newColors.Add(m_member, oldColor);
        }

        MEColorManager.ChoseColor(!ChickenManager.Instance.IsRelooking());
    }

    // static function which cancel the modification apply to the chicken
    public static void CancelColoration(Chicken a_chicken, GUIConstants.MenuType a_pageType)
    {
        // Restores every part selected in this session; parts never selected keep their current
        // color.
        foreach (KeyValuePair<typeMember, Color> item in m_oldColors)
        {
            switch (item.Key)
            {
                case typeMember.SKIN:
                    a_chicken.SkinColor = item.Value;
                    break;
                case typeMember.PAWS:
                    a_chicken.PawsColor = item.Value;
                    break;
                case typeMember.COMB:
                    a_chicken.CombColor = item.Value;
                    break;
                case typeMember.EYES:
                    a_chicken.EyesColor = item.Value;
                    break;
                case typeMember.BEAK:
                    a_chicken.BeakColor = item.Value;
                    break;
            }
        }

        // Part shapes are reset from MembersChicken's backup before the session is torn down.
        MembersChicken.CancelChanges(a_chicken);

        QuitColorPicker(a_pageType);
    }
    
    //static function which apply the color to the chicken with his member
    public static void ApplyColorOnChickenMember(Chicken _chicken, typeMember _member, Color _colorToApply)
    {
        // The part is passed in here, so m_member need not be set, and the charge is booked under
        // this same part.
        m_newColors[_member] = _colorToApply;
        switch (_member)
        {
            case typeMember.SKIN:
                _chicken.SkinColor = m_newColors[_member];
                break;
            case typeMember.PAWS:
                _chicken.PawsColor = m_newColors[_member];
                break;
            case typeMember.COMB:
                _chicken.CombColor = m_newColors[_member];
                break;
            case typeMember.EYES:
                _chicken.EyesColor = m_newColors[_member];
                break;
            case typeMember.BEAK:
                _chicken.BeakColor = m_newColors[_member];
                break;
        }

        MembersChicken.GivenMemberHasBeenChanged(_member);
    }
    
    // function which apply the color to chicken
    public static void ApplyColorOnChicken(Chicken a_chicken, Color colorToApply, bool a_valid = true)
    {
        // The charge below goes to MembersChicken's current member, which SetPartToEdit sets, not
        // to m_member, so both have to name the same part for the price to land on the recolored
        // part.
        m_newColors[m_member] = colorToApply;
        switch (m_member)
        {
            case typeMember.SKIN:
                a_chicken.SkinColor = m_newColors[m_member];
                break;
            case typeMember.PAWS:
                a_chicken.PawsColor = m_newColors[m_member];
                break;
            case typeMember.COMB:
                a_chicken.CombColor = m_newColors[m_member];
                break;
            case typeMember.EYES:
                a_chicken.EyesColor = m_newColors[m_member];
                break;
            case typeMember.BEAK:
                a_chicken.BeakColor = m_newColors[m_member];
                break;
        }

        MembersChicken.MemberHasBeenChanged();

        // Passing false lets a color be applied repeatedly without ending the session; true ends
        // it.
        if (a_valid)
        {
            QuitColorPicker(GUIConstants.MenuType.Main);
        }
    }

    //static function which quit the color picker
    public static void QuitColorPicker(GUIConstants.MenuType a_pageType)
    {
        // QuitEditor has to run before the clears below, because its purchase tracking reads both
        // dictionaries through hasColoredMember.
        MembersChicken.QuitEditor();

        m_newColors.Clear();
        m_oldColors.Clear();
        m_member = typeMember.NONE;
    }

    internal static bool hasColoredMember(typeMember a_type)
    {
        // True only when the part's working color differs from the color saved when the part was
        // first selected; picking a new skin color and then the original one again gives false.
        return m_newColors.ContainsKey(a_type) && m_newColors[a_type] != m_oldColors[a_type];
    }
}
