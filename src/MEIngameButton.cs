/*
 * A sprite that cannot be dragged; each mouse press runs the base press handling, then every
 * listed action in order.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MEIngameButton : MESprite
{
    public List<MEAction> m_actions = new List<MEAction>();

    void Start()
    {
        m_draggable = false;
    }

    public override void MEMouseDown()
    {
        base.MEMouseDown();
        foreach (MEAction a_action in m_actions)
        {
            a_action.ExecuteMethod();
        }
    }

}
