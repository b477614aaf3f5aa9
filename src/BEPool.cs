using UnityEngine;
using System;
using System.Collections.Generic;

//! Pool of scene components: free ones are kept inactive and taken out again by Extract
public class BEPool<T> where T : Component
{
	int m_capacity;
	List<T> m_free;
	List<T> m_inUse;

	public BEPool(int a_capacity)
	{
		m_capacity = a_capacity;
		m_free = new List<T>(a_capacity);
		m_inUse = new List<T>(a_capacity);
	}

	//! Index of a free item matching, -1 when none
	public int Find(Predicate<T> a_match)
	{
		return m_free.FindIndex(a_match);
	}

	public T Extract(int a_index, Transform a_parent, Vector3 a_localPos, Vector3 a_localScale)
	{
		T item = m_free[a_index];
		m_free.RemoveAt(a_index);
		RegisterInUse(item);

		item.gameObject.SetActive(true);
		item.transform.parent = a_parent;
		item.transform.localPosition = a_localPos;
		item.transform.localScale = a_localScale;
		return item;
	}

	public T Extract(int a_index, Transform a_parent, Vector3 a_localPos, Vector3 a_localScale, Vector3 a_localEuler)
	{
		T item = Extract(a_index, a_parent, a_localPos, a_localScale);
		item.transform.localEulerAngles = a_localEuler;
		return item;
	}

	public void RegisterInUse(T a_item)
	{
		m_inUse.Add(a_item);
	}

	//! Back to the free items, or destroyed when the pool is full
	public void GiveBack(T a_item)
	{
		m_inUse.Remove(a_item);
		if(m_free.Count >= m_capacity)
		{
			UnityEngine.Object.Destroy(a_item.gameObject);
			return;
		}
		a_item.gameObject.SetActive(false);
		a_item.transform.parent = null;
		m_free.Add(a_item);
	}
}
