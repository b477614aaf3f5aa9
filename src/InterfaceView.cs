/*
 * Keeps a singleton over pre-placed view objects under two child containers, "BEMenu" and
 * "BEPopup", and hides all of them on Awake. OpenView and CloseView map an asset path to one of
 * those children by file name and reference-count it per object. A view is activated on its first
 * open and deactivated when its count returns to zero, so several screens can share one view.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;


public class InterfaceView : MonoBehaviour
{
	private static InterfaceView _instance = null;

	/// <summary>
	/// Total open count for all views; each view has its own count, and only its first open activates it
	/// and only its count reaching zero hides it.
	/// </summary>
	private int m_nOpenCount = 0;
	/// <summary>
	/// Missing keys read as zero through TryGetValue.
	/// </summary>
	private Dictionary<GameObject, int> m_viewOpenCounts = new Dictionary<GameObject, int>();


	public static InterfaceView Instance
	{
		get { return _instance; }
		// Any non-null value replaces the instance, so the most recently awakened component wins,
		// and null never clears an existing one.
		private set
		{
			if (_instance == null)
				_instance = value;
			else if(value != null)
				_instance = value;
		}
	}


	void Awake()
	{
		Instance = this;

		HideAllViews("BEMenu");
		HideAllViews("BEPopup");
	}

	public GameObject OpenView(string strPathName)
	{
		GameObject gameObjectView = GetGameObjectView(strPathName);
		if (gameObjectView == null)
			return null;

		m_nOpenCount++;

		int nViewCount;
		m_viewOpenCounts.TryGetValue(gameObjectView, out nViewCount);
		m_viewOpenCounts[gameObjectView] = ++nViewCount;
		
		if (nViewCount == 1)
			gameObjectView.SetActive(true);

		return gameObjectView;
	}

	public void CloseView(string strPathName)
	{
		GameObject gameObjectView = GetGameObjectView(strPathName);
		if (gameObjectView == null)
			return;

		m_nOpenCount--;

		if (m_nOpenCount < 0)
			m_nOpenCount = 0;

		int nViewCount;
		m_viewOpenCounts.TryGetValue(gameObjectView, out nViewCount);
		// The count is clamped at zero, so an extra CloseView leaves the view hidden instead of
		// going negative.
		nViewCount--;
		if (nViewCount < 0)
			nViewCount = 0;
		m_viewOpenCounts[gameObjectView] = nViewCount;

		if (nViewCount == 0)
			gameObjectView.SetActive(false);

	}
	
	GameObject GetGameObjectView(string strPathName)
	{
		GameObject gameObjectView = null;
		string strName = Path.GetFileName(strPathName);
		
		// Only the last path segment names the child, for example
		// "chicken_popups_interface/mc_loading_prefab" resolves to BEPopup/mc_loading_prefab,
		// while any other prefix resolves under BEMenu.
		if (strPathName.StartsWith("chicken_popups_interface/"))
			gameObjectView = GetGameObjectView("BEPopup", strName);
		else
			gameObjectView = GetGameObjectView("BEMenu", strName);


		return gameObjectView;
	}

	GameObject GetGameObjectView(string strParent, string strName)
	{
		Transform parentTransform = transform.Find(strParent);
		if (parentTransform == null)
			return null;

		Transform childTransform = parentTransform.Find(strName);
		if (childTransform == null)
			return null;

		return childTransform.gameObject;
	}

	void HideAllViews(string strParent)
	{
		Transform parentTransform = transform.Find(strParent);
		if (parentTransform == null)
			return;

		foreach (Transform childTransform in parentTransform)
		{
			childTransform.gameObject.SetActive(false);
		}
	}

}
