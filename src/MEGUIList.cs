/*
 * Draws clickable vertical lists with Unity's immediate-mode GUILayout and returns the selected
 * index, with one overload each for strings, textures, GUIContent and name-to-texture pairs. Each
 * call lays out the rows in order and checks whether the left mouse button went down this frame
 * over a row that also lies inside a screen-space limit rectangle. The caller keeps the returned
 * index and passes it back on the next frame. The dictionary overload also reports selections
 * through the shared static callback, so that callback must be set before it runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MEGUIList {

    /// <summary>
    /// Called by the dictionary overload with the clicked row index, and once with the current
    /// selection on its first call.
    /// </summary>
    public static Action<int> m_onSelectionList;
    private Vector2 m_scroll_position = new Vector2(0f, 0f);

    public static int GUIList(string[] elements, int a_selection, Vector2 scroll_position, Rect limit_scrollview_rect)
    {
        // An empty array returns 0 and draws nothing.
        if (elements.Length <= 0)
            return 0;

        GUILayout.BeginVertical();

        int index = 0;

        foreach (string element in elements)
        {
            GUILayout.BeginVertical();
            // A one-pixel box acts as a separator line above each row.
            GUILayout.Box("", GUILayout.Height(1));

            // The selected row is wrapped in the "box" style to mark it. Each row is at least one
            // fifteenth of the screen height, so 72 pixels on a 1080-pixel screen.
            if (a_selection == index)
                GUILayout.BeginHorizontal("box", GUILayout.MinHeight(Screen.height / 15f));
            else
                GUILayout.BeginHorizontal(GUILayout.MinHeight(Screen.height / 15f));

            GUILayout.Box(element, MEMenu.GUISkin.box);

            GUILayout.EndHorizontal();
            GUILayout.EndVertical();

            Rect element_rect = GUILayoutUtility.GetLastRect();

            // After EndVertical the last rect covers the whole row, separator included. The mouse
            // is also converted to screen coordinates and tested against the limit rectangle, so
            // rows scrolled out of view ignore clicks. GetMouseButtonDown is true only on the
            // frame of the press.
            if (GUILayoutUtility.GetLastRect().Contains(Event.current.mousePosition) &&
                limit_scrollview_rect.Contains(GUIUtility.GUIToScreenPoint(Event.current.mousePosition))
                && Input.GetMouseButtonDown(0))
            {
                a_selection = index;
            }

            index++;
        }

        GUILayout.EndVertical();

        // With no click this frame, the index passed in comes back unchanged.
        return a_selection;
    }

    public static int GUIList(Texture[] elements, int a_selection, Vector2 scroll_position, Rect limit_scrollview_rect)
    {
        if (elements.Length <= 0)
            return 0;

        GUILayout.BeginVertical();

        int index = 0;

        foreach (Texture element in elements)
        {
            GUILayout.BeginVertical();
            GUILayout.Box("", GUILayout.Height(1));

            if (a_selection == index)
                GUILayout.BeginHorizontal("box", GUILayout.MinHeight(Screen.height / 15f));
            else
                GUILayout.BeginHorizontal(GUILayout.MinHeight(Screen.height / 15f));


            GUILayout.Box(element, MEMenu.GUISkin.box);

            GUILayout.EndHorizontal();
            GUILayout.EndVertical();

            Rect element_rect = GUILayoutUtility.GetLastRect();

            if (GUILayoutUtility.GetLastRect().Contains(Event.current.mousePosition) &&
                limit_scrollview_rect.Contains(GUIUtility.GUIToScreenPoint(Event.current.mousePosition))
                && Input.GetMouseButtonDown(0))
            {
                a_selection = index;
            }

            index++;
        }

        GUILayout.EndVertical();

        return a_selection;
    }

    public static int GUIList(GUIContent[] elements, int a_selection, Vector2 scroll_position, Rect limit_scrollview_rect)
    {
        if (elements.Length <= 0)
            return 0;

        GUILayout.BeginVertical();

        int index = 0;

        foreach (GUIContent element in elements)
        {
            // There is no per-row group here, so the last rect is just this box, and the selected
            // row gets no highlight.
            GUILayout.Box(element);

            if (GUILayoutUtility.GetLastRect().Contains(Event.current.mousePosition) &&
                limit_scrollview_rect.Contains(GUIUtility.GUIToScreenPoint(Event.current.mousePosition))
                && Input.GetMouseButtonDown(0))
            {
                a_selection = index;
            }

            index++;
        }

        GUILayout.EndVertical();

        return a_selection;
    }

    /// <summary>
    /// Static, so it is shared by every call of the dictionary overload for the life of the
    /// process.
    /// </summary>
    static bool m_init = false;

    public static int GUIList(Dictionary<string, Texture2D> elements, int a_selection, Vector2 scroll_position, Rect limit_scrollview_rect)
    {
        if (elements.Count <= 0)
            return 0;

        GUILayout.BeginVertical();

        int index = 0;

        // Row indices follow the dictionary's enumeration order.
        foreach (KeyValuePair<string, Texture2D> element in elements)
        {
            GUILayout.BeginVertical();
            GUILayout.Box("", GUILayout.Height(1));

            if (a_selection == index)
                GUILayout.BeginHorizontal("box", GUILayout.MinHeight(Screen.height / 15f));
            else
                GUILayout.BeginHorizontal(GUILayout.MinHeight(Screen.height / 15f));


            GUILayout.Box(element.Value, MEMenu.GUISkin.box);
            GUILayout.Box(element.Key, MEMenu.GUISkin.box);
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();

            if (GUILayoutUtility.GetLastRect().Contains(Event.current.mousePosition) &&
                limit_scrollview_rect.Contains(GUIUtility.GUIToScreenPoint(Event.current.mousePosition))
                && Input.GetMouseButtonDown(0))
            {
                a_selection = index;

                // Fires during layout, before the remaining rows are drawn.
                m_onSelectionList(index);
            }

            index++;
        }

        GUILayout.EndVertical();

        // On the very first call the callback gets the starting selection even without a click.
        if (!m_init)
        {
            m_init = true;

            m_onSelectionList(a_selection);
        }

        return a_selection;
    }
}

/// <summary>
/// Pairs a display name with a font size.
/// </summary>
[Serializable]
public class FontSize
{
    public string name;
    public int size;

    public FontSize(string a_name, int a_size)
    {
        name = a_name;
        size = a_size;
    }
}
