/*
 * Immediate-mode drop-down that the caller redraws on every GUI pass with the same rect and items.
 * The header button toggles an open flag. While the list is open, one button per item is stacked
 * under the header. A pick that changes the index closes the list and runs each action given to
 * SetActions, in list order.
 */
using UnityEngine;
using System.Collections.Generic;

//! Drop-down list: a button that opens the list of items below it; picking one closes it and runs the actions
public class MEComboBox
{
	int m_selectedItemIndex = 0;
	bool m_isClickedComboButton = false;
	List<MEAction> m_actions = new List<MEAction>();
	GUIStyle m_buttonStyle;
	GUIStyle m_boxStyle;
	GUIStyle m_listStyle;

	public MEComboBox() {}

	//! Draws the combo box and returns the selected index
	public int List(Rect a_rect, GUIContent a_button, GUIContent[] a_items)
	{
		if(GUI.Button(a_rect, a_button, m_buttonStyle))
			m_isClickedComboButton = !m_isClickedComboButton;

		if(m_isClickedComboButton)
		{
			// Each row is as tall as the header. With a 30-pixel header and 4 items, the box
			// starts 30 below the header and is 120 high.
			Rect listRect = new Rect(a_rect.x, a_rect.y + a_rect.height, a_rect.width, a_rect.height * a_items.Length);
			GUI.Box(listRect, string.Empty, m_boxStyle);

			for(int i = 0; i < a_items.Length; i++)
			{
				if(GUI.Button(new Rect(listRect.x, listRect.y + i * a_rect.height, a_rect.width, a_rect.height), a_items[i], m_listStyle))
				{
					m_isClickedComboButton = false;
					// Picking the item already selected only closes the list, and the actions are
					// not run.
					if(i != m_selectedItemIndex)
					{
						m_selectedItemIndex = i;
						foreach(MEAction action in m_actions)
							action.ExecuteMethod();
					}
				}
			}
		}

		return m_selectedItemIndex;
	}

	public bool isClickedComboButton { get { return m_isClickedComboButton; } }

	public int GetSelectedItemIndex()				{ return m_selectedItemIndex; }
	public void SetSelectedItemIndex(int a_index)	{ m_selectedItemIndex = a_index; }
	public void SetActions(List<MEAction> a_actions)	{ m_actions = a_actions; }
	public void SetButtonStyle(GUIStyle a_style)	{ m_buttonStyle = a_style; }
	public void SetBoxStyle(GUIStyle a_style)		{ m_boxStyle = a_style; }
	public void SetListStyle(GUIStyle a_style)		{ m_listStyle = a_style; }
}
