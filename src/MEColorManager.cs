using UnityEngine;
using System.Collections;

public class MEColorManager : MonoBehaviour {

    public Texture2D m_textureColors; //Texture2D colors
    public Texture2D m_textureGreys; // Texture2D greys
    public Texture2D m_textureSaturation; //Texture2D saturation
    Rect m_colorPickerRect; //The rect in screen you want the texture in screen to be
    Rect m_greyRect; //The rect in screen you want the texture in screen to be
    Rect m_saturationRect; //The rect in screen you want the texture in screen to be
    
    public Color m_chosenColor = Color.white; //The picked hue
    public Color m_blackLevel = Color.white; // The picked grey level
    public float m_saturationLevel; // The picked saturation
    public Color m_middleColor; //The grey the saturation blends towards
    public bool m_randomColorOnEnter; //Picks a random color when the picker opens.

    public Color m_resultingColor; //m_chosenColor * m_saturationLevel + m_middleColor * (1f - m_saturationLevel), multiplied by the grey level
    
    float m_proportionWidthColor; //Internal use only.
    float m_proportionHeightColor; //Internal use only.
    float m_proportionWidthGrey; //Internal use only.
    float m_proportionHeightGrey; //Internal use only.
    float m_proportionHeightSaturation; //Internal use only.
    float m_proportionWidthSaturation; //Internal use only.
    /// <summary>
    /// Counts down 3, 2, 1, 0 across the saturation, grey and colour GUI passes, so that a random
    /// pick runs once per strip, in that order, when the picker opens.
    /// </summary>
    int m_enter = 3;
    /// <summary>
    /// Which strip the current drag belongs to: 0 colour, 1 grey, -1 none. A drag keeps updating
    /// its strip even when the pointer leaves it.
    /// </summary>
    int m_inPicker = -1;
    Vector2 m_greyPosition; //Position in the grey texture
    Vector2 m_saturationPosition; //Position in the saturation texture

    public Texture2D greyCursorColor;
    private Rect greyCursor;

    public Texture2D saturationCursorColor;
    private Rect saturationCursor;

    public Texture2D pickerCursorColor;
    private Rect pickerCursor;
    /* The color change is not sent every frame: colorChanged marks a change, and OnColorChange
     * is raised at most once per check interval, so that listeners are not flooded while the user drags.
     */
    public System.Action OnColorChange; //Raised when the color changed
    public bool colorChanged; //Set when the color actually changed
    
    /// <summary>
    /// Static, so that quitting any picker stops the change checks of every instance.
    /// </summary>
    private static bool m_activated = false; //I only want one color picker working at the same time.

    private static MEColorManager m_instance;
    public static MEColorManager Instance
    {
        get { return m_instance; }

    }
    public void Start()
    {
        InitSettings(true);
    }

    public void Awake()
    {
        m_instance = this;
    }

    public void InitSettings(bool a_randomColor = true)
    {
        m_colorPickerRect = new Rect(0, 0, 0, 0); //Put it offscreen
        m_chosenColor = Color.white;
        m_resultingColor = m_chosenColor;
        m_blackLevel = Color.white;
        m_middleColor = Color.white;
        m_saturationLevel = 1f;
        m_greyPosition = new Vector2(0f, 0f);
        greyCursor = new Rect(-1, -1, 0, 0);
        m_saturationPosition = new Vector2(0f, 0f);
        pickerCursor.x = -1;
        m_enter = a_randomColor ? 3 : 0;
    }

    public static void ChoseColor(bool a_randomColor = true)
    {
        m_activated = true;
        //all the color picker methods

        m_instance.InitSettings(a_randomColor);
        // Each call starts another loop, and loops started earlier keep running until QuitPicker
        // stops them.
        m_instance.StartCoroutine(m_instance.checkForColorChanges());
    }

    /**
     * Sends a single color change notification every half second at most,
     * instead of one every frame while the user is changing the color.
     */
    public IEnumerator checkForColorChanges()
    {
        // Ends on the first wait after QuitPicker clears m_activated. Changes made during the last
        // half second are then never reported.
        while (m_activated)
        {
            yield return new WaitForSeconds(0.5f);
            if (colorChanged)
            {
                // Throws if nothing has subscribed to OnColorChange.
                OnColorChange();
                colorChanged = false;
            }
        }
    }

    public void Update()
    {
        if (m_activated)
        {
            // Pointer positions count y from the bottom of the screen, while the GUI rects count y
            // from the top, so y is flipped before any hit test.
            Vector2 a_mouseClick = new Vector2(MEInput.CurPointerInputs.position.x, Screen.height - MEInput.CurPointerInputs.position.y);

            if (((MEInput.IsMouseDown() && m_colorPickerRect.Contains(a_mouseClick) && m_inPicker == -1) || (MEInput.IsDragging && m_inPicker == 0))
                && m_colorPickerRect.width > 0)
            {
                if (MEInput.IsDragging)
                {
                    // While dragging, only the vertical position counts, clamped to the strip, so
                    // the pick keeps following the pointer when it drifts sideways or past an end.
                    a_mouseClick.x = m_colorPickerRect.center.x;
                    // The lower clamp adds 1 pixel so the computed texture row stays inside the
                    // image. The upper clamp maps to a row equal to the height, which the texture
                    // bounds check in GetPickerColor still accepts.
                    a_mouseClick.y = a_mouseClick.y > m_colorPickerRect.yMax ? m_colorPickerRect.yMax : a_mouseClick.y < m_colorPickerRect.yMin ? m_colorPickerRect.yMin + 1: a_mouseClick.y;
                }
                GetPickerColor(a_mouseClick);
            }
            else if ((MEInput.IsMouseDown() && m_greyRect.Contains(new Vector2(MEInput.CurPointerInputs.position.x, Screen.height - MEInput.CurPointerInputs.position.y)) && m_inPicker == -1
                      || MEInput.IsDragging && m_inPicker == 1)
                     && m_greyRect.width > 0)
            {
                if (MEInput.IsDragging)
                {
                    a_mouseClick.x = m_greyRect.center.x;
                    a_mouseClick.y = a_mouseClick.y > m_greyRect.yMax ? m_greyRect.yMax : a_mouseClick.y < m_greyRect.yMin ? m_greyRect.yMin + 1 : a_mouseClick.y;
                }
                GetPickerGrey(a_mouseClick);

                // The width test makes this run whenever the saturation strip has been laid out,
                // so moving the grey also re-picks saturation at the same height.
                if (MEInput.IsMouseDown() && m_saturationRect.Contains(new Vector2(MEInput.CurPointerInputs.position.x, Screen.height - MEInput.CurPointerInputs.position.y)) || (m_saturationRect.width > 0))
                {
                    if (MEInput.IsDragging)
                    {
                        a_mouseClick.x = m_saturationRect.center.x;
                    }
                    GetPickerSaturation(a_mouseClick);
                }
            }
            else
            {
                m_inPicker = -1;
            }
        }
    }

    public Rect OnGuiShowSaturation(Rect a_rect)
    {


        if (Application.isPlaying && Event.current.type == EventType.Repaint)
        {
            if (m_activated)
            {
                // The rect and scale are taken only on the first repaint after opening. Moving or
                // resizing the rect later has no effect until QuitPicker or InitSettings resets
                // the width to zero.
                if (m_saturationRect.width == 0)
                {
                    m_saturationRect = a_rect;
                    m_proportionWidthSaturation = a_rect.width / m_textureSaturation.width;
                    m_proportionHeightSaturation = a_rect.height / m_textureSaturation.height;
                }

                if (m_randomColorOnEnter && m_enter == 3)
                {
                    m_enter = 2; //color saturation does not need to change randomly. I need all positions to change randomly, so I need ti do it this way.
                }
            }
        }
        return a_rect;
    }

    public void GetPickerSaturation(Vector2 a_mouseClick)
    {
        // Screen position to texel: with a 200 px rect over a 100 px texture the proportion is 2,
        // so 50 px into the rect is texel 25.
        float x = (a_mouseClick.x - m_saturationRect.x) / m_proportionWidthSaturation;
        float y = (a_mouseClick.y - m_saturationRect.y) / m_proportionHeightSaturation;

        if (x >= 0 && y >= 0 && x < m_textureSaturation.width && y < m_textureSaturation.height)
        {
            m_saturationPosition = new Vector2(x, y);
            // The grey is the brightest channel of the hue after shading. For hue (1, 0.5, 0) and
            // shade 0.8, val = 0.8.
            float val = Mathf.Max(m_chosenColor.r*m_blackLevel.r,m_chosenColor.g*m_blackLevel.g,m_chosenColor.b*m_blackLevel.b);
            // Texture rows count from the bottom, so the GUI-space row is flipped.
            Color pickedColor = m_textureSaturation.GetPixel((int)x, m_textureSaturation.height - (int)y);
            // An opaque texel means full saturation. Alpha 0.25 gives 0.75 saturation, and alpha 1
            // gives 0, which is pure grey.
            float saturationPicked = (1f - pickedColor.a);
            if (pickedColor.a > 0)
            {  //only pixels that are not fully transparent change the saturation.
                m_saturationLevel = saturationPicked;
                m_middleColor = new Color(val,val,val);
                m_resultingColor.r = m_chosenColor.r * saturationPicked + val * (1f - saturationPicked);
                m_resultingColor.g = m_chosenColor.g * saturationPicked + val * (1f - saturationPicked);
                m_resultingColor.b = m_chosenColor.b * saturationPicked + val * (1f - saturationPicked);
                m_resultingColor.r = m_resultingColor.r * m_blackLevel.r;
                m_resultingColor.g = m_resultingColor.g * m_blackLevel.g;
                m_resultingColor.b = m_resultingColor.b * m_blackLevel.b;
                colorChanged = true;
            }
        }
    }

    public Rect OnGuiShowGreys(Rect a_rect)
    {
        if (Application.isPlaying && Event.current.type == EventType.Repaint)
        {
            if (m_activated)
            {
                if (m_greyRect.width == 0)
                {
                    m_greyRect = a_rect;
                    m_proportionWidthGrey = a_rect.width / m_textureGreys.width;
                    m_proportionHeightGrey = a_rect.height / m_textureGreys.height;
                    // The cursor is twice the strip's width and centred on it, and its height
                    // scales with the screen height.
                    greyCursor = new Rect(m_greyRect.x - m_greyRect.width / 2, m_greyRect.y - 3f, m_greyRect.width * 2, Screen.height / 25f);
                }

                if (greyCursor.x == -1)
                {
                    greyCursor = new Rect(m_greyRect.x - m_greyRect.width / 2, m_greyRect.y - 3f, m_greyRect.width * 2, Screen.height / 25f); ;
                }

                if (m_textureColors != null)
                {
                    Color m_temp = GUI.color;
                    GUI.color = m_chosenColor;
                    GUI.DrawTexture(m_greyRect, m_textureGreys);
                    //greys
                    GUI.color = m_temp;
                    GUI.DrawTexture(m_saturationRect, m_textureSaturation); //saturation
                    GUI.DrawTexture(greyCursor, greyCursorColor);

                }

                if (m_randomColorOnEnter && m_enter == 2)
                {
                    m_enter = 1;
                    float y_pos = Random.Range(m_greyRect.yMin, m_greyRect.yMax);
                    // The grey and saturation strips use the same random height, so both cursors
                    // start aligned.
                    GetPickerGrey(new Vector2(m_greyRect.center.x, y_pos)); //This sets the grey cursor
                    GetPickerSaturation(new Vector2(m_saturationRect.center.x, y_pos)); //this sets the saturation cursor.
                }



            }
        }
        return a_rect;
    }


    public void GetPickerGrey(Vector2 a_mouseClick)
    {
        float x = (a_mouseClick.x - m_greyRect.x) / m_proportionWidthGrey;
        float y = (a_mouseClick.y - m_greyRect.y) / m_proportionHeightGrey;

        if (x >= 0 && y >= 0 && x < m_textureGreys.width && y < m_textureGreys.height)
        {
            m_inPicker = 1;
            // This check uses the saturation texture's size while reading the grey strip's
            // coordinates, so saturation resets to 1 only when those sizes allow it.
            if (x >= 0 && y >= 0 && x < m_textureSaturation.width && y < m_textureSaturation.height)
            {
                m_saturationLevel = 1f;
            }
            m_greyPosition = new Vector2(x, y);
            greyCursor = new Rect(m_greyRect.x - m_greyRect.width / 2, a_mouseClick.y - 3f, m_greyRect.width * 2, Screen.height / 25f); //needed to create this here so that it would move while dragging;

            Color pickedColor = m_textureGreys.GetPixel((int)x, m_textureGreys.height - (int)y);

            // Only fully opaque texels change the shade.
            if (pickedColor.a == 1)
            {
                m_blackLevel = pickedColor;

                //This is where I change the resulting prime color
                m_resultingColor.r = m_chosenColor.r * m_saturationLevel + m_middleColor.r * (1f - m_saturationLevel);
                m_resultingColor.g = m_chosenColor.g * m_saturationLevel + m_middleColor.g * (1f - m_saturationLevel);
                m_resultingColor.b = m_chosenColor.b * m_saturationLevel + m_middleColor.b * (1f - m_saturationLevel);
                m_resultingColor.r = m_resultingColor.r * pickedColor.r;
                m_resultingColor.g = m_resultingColor.g * pickedColor.g;
                m_resultingColor.b = m_resultingColor.b * pickedColor.b;
                colorChanged = true;
            }
        }
    }

    public Rect OnGuiShowPicker(Rect a_rect)
    {
        if (Application.isPlaying && Event.current.type == EventType.Repaint)
        {
            if (m_activated)
            {

                if (m_colorPickerRect.width == 0)
                {
                    m_colorPickerRect = a_rect;
                    m_proportionWidthColor = a_rect.width / m_textureColors.width;
                    m_proportionHeightColor = a_rect.height / m_textureColors.height;

                }

                if (pickerCursor.x == -1)
                {
                    pickerCursor = new Rect(m_colorPickerRect.x - m_colorPickerRect.width / 2, m_colorPickerRect.y - 3f, m_colorPickerRect.width * 2, Screen.height / 25f);
                }

                if (m_textureColors != null)
                {
                    GUI.DrawTexture(m_colorPickerRect, m_textureColors);
                    GUI.DrawTexture(pickerCursor, pickerCursorColor);
                }
                if (m_randomColorOnEnter && m_enter == 1)
                {
                    m_enter = 0;
                    GetPickerColor(new Vector2(m_colorPickerRect.center.x, Random.Range(m_colorPickerRect.yMin, m_colorPickerRect.yMax)));
                }
            }

        }

        return a_rect;
    }

    private Texture2D m_resultingColorTexture; //Swatch of the resulting color

    public Rect OnGuiShowChosenColor(Rect a_rect)
    {
        // One texture is reused across GUI calls and only its pixel is updated.
        if (m_resultingColorTexture == null)
        {
            m_resultingColorTexture = new Texture2D(1, 1);
        }
        m_resultingColorTexture.SetPixel(0, 0, m_resultingColor);
        m_resultingColorTexture.Apply();
        GUI.DrawTexture(a_rect, m_resultingColorTexture);
        return a_rect;
    }

    private void OnDestroy()
    {
        if (m_resultingColorTexture != null)
        {
            Destroy(m_resultingColorTexture);
        }
    }

    /**
     * This method quits the picker, and stops all coroutines made by this class
     */
    public void QuitPicker()
    {
        m_activated = false;
        StopAllCoroutines();
        // The saturation rect is not reset here, so it keeps its first layout across openings.
        m_colorPickerRect = new Rect(0, 0, 0, 0);
        m_greyRect = new Rect(0, 0, 0, 0);
        m_blackLevel = Color.white;
    }

    /**
     * Picks the color at the given screen position from the color texture.
     */
    public void GetPickerColor(Vector2 a_mouseClick)
    {
        float x = (a_mouseClick.x - m_colorPickerRect.x) / m_proportionWidthColor;
        float y = (a_mouseClick.y - m_colorPickerRect.y) / m_proportionHeightColor;

        // Uses <= here, unlike the other strips, so the clamped drag at yMax still hits.
        if (x >= 0 && y >= 0 && x <= m_textureColors.width && y <= m_textureColors.height)
        {
            m_inPicker = 0;
            pickerCursor = new Rect(m_colorPickerRect.x - m_colorPickerRect.width / 2, a_mouseClick.y - 3f, m_colorPickerRect.width * 2, Screen.height / 25f); //needed to create this here so that it would move while dragging;

            Color pickedColor = m_textureColors.GetPixel((int)x, m_textureColors.height - (int)y); //rgb pixels from the colors
            // Translucent texels leave the stored hue unchanged, but the result below still mixes
            // from the picked texel.
            if (pickedColor.a == 1)
            {
                m_chosenColor = pickedColor;
            }


            m_resultingColor.r = pickedColor.r * m_saturationLevel + m_middleColor.r * (1f - m_saturationLevel);
            m_resultingColor.g = pickedColor.g * m_saturationLevel + m_middleColor.g * (1f - m_saturationLevel);
            m_resultingColor.b = pickedColor.b * m_saturationLevel + m_middleColor.b * (1f - m_saturationLevel);
            m_resultingColor.r = m_resultingColor.r * m_blackLevel.r;
            m_resultingColor.g = m_resultingColor.g * m_blackLevel.g;
            m_resultingColor.b = m_resultingColor.b * m_blackLevel.b;
            colorChanged = true;
        }
    }
}
