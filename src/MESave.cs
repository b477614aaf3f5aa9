/*
 * Holds a component-level list of GameObjects that other code registers and unregisters. Save
 * returns false and does not touch the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class MESave : MonoBehaviour
{
    public List<GameObject> m_gameObjects = new List<GameObject>();

    /// <summary>
    /// Duplicates are allowed, so registering an object twice adds it twice.
    /// </summary>
    public void Register(GameObject a_object)
    {
        m_gameObjects.Add(a_object);
    }

    public void Unregister(GameObject a_object)
    {
        // Remove deletes only the first occurrence of a duplicated object.
        if (m_gameObjects.Contains(a_object))
        {
            m_gameObjects.Remove(a_object);
        }
    }

    public bool Save()
    {
        return false;
    }
}
