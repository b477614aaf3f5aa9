using UnityEngine;
using System;
using System.Collections.Generic;
using BulkyPix.Unity;

//! Helpers over the movie clips, layers, animations and components
public static class Utils
{
	//! A string shared by reference (a text field edits the holder it is given)
	public class StringHolder
	{
		public string str;
		public StringHolder(string a_str) { str = a_str; }
	}

	//! Words refused in names: Resources/text/ForbiddenWords.txt, one a line, lower case
	const string FORBIDDEN_WORDS_PATH = "text/ForbiddenWords";
	static string[] m_forbiddenWords;

	//! Text of the clip, or of the first text inside it
	public static void SetClipText(UMovieClipBase a_clip, string a_text)
	{
		if(a_clip == null)
			return;

		UMovieClipText text = a_clip as UMovieClipText;
		if(text == null)
			text = GetComponentInChildren<UMovieClipText>(a_clip);
		if(text != null)
			text.SetText(a_text);
	}

	public static void SetClipText(UMovieClip a_clip, string a_childTag, string a_text)
	{
		if(a_clip != null)
			SetClipText(a_clip.FindByTag(a_childTag), a_text);
	}

	public static void SetClipVisible(UMovieClip a_clip, string a_childTag, bool a_visible)
	{
		UMovieClipBase child = a_clip.FindByTag(a_childTag);
		if(child != null)
			child.Visible = a_visible;
	}

	public static void SetLayerRecursively(this GameObject a_go, int a_layer, bool a_recursive = true)
	{
		a_go.layer = a_layer;
		if(!a_recursive)
			return;

		foreach(Transform child in a_go.transform)
			SetLayerRecursively(child.gameObject, a_layer, true);
	}

	//! The component of that type on the object, added when it has none
	public static T AddSafeComponent<T>(this GameObject a_go) where T : Component
	{
		T component = a_go.GetComponent<T>();
		if(component == null)
			component = a_go.AddComponent<T>();
		return component;
	}

	public static void SetWrapAnimationRecursively(GameObject a_go, WrapMode a_mode)
	{
		foreach(Animation anim in a_go.GetComponentsInChildren<Animation>(true))
		{
			anim.wrapMode = a_mode;
			foreach(AnimationState state in anim)
				state.wrapMode = a_mode;
		}
	}

	public static void EnableAnimationRecursively(GameObject a_go, bool a_enable)
	{
		foreach(Animation anim in a_go.GetComponentsInChildren<Animation>(true))
			anim.enabled = a_enable;
	}

	//! Length of the longest animation under the object, at least a_min
	public static float GetBiggestAnimationTime(GameObject a_go, float a_min = 0f)
	{
		float biggest = a_min;
		foreach(Animation anim in a_go.GetComponentsInChildren<Animation>(true))
		{
			foreach(AnimationState state in anim)
				biggest = Mathf.Max(biggest, state.length);
		}
		return biggest;
	}

	//! Length of the animation of the uppermost animated object
	public static float GetUpperAnimationTime(GameObject a_go)
	{
		Animation anim = a_go.GetComponentInChildren<Animation>();
		if(anim == null || anim.clip == null)
			return 0f;
		return anim.clip.length;
	}

	//! First component of that type under the root, inactive ones included
	public static T GetComponentInChildren<T>(Component a_root) where T : Component
	{
		T[] components = a_root.GetComponentsInChildren<T>(true);
		return components.Length > 0 ? components[0] : null;
	}

	//! Destroys the objects under a_parent that carry a T
	public static void RemoveChildren<T>(Transform a_parent) where T : Component
	{
		foreach(T component in a_parent.GetComponentsInChildren<T>(true))
		{
			if(component.transform != a_parent)
				UnityEngine.Object.Destroy(component.gameObject);
		}
	}

	public static void RemoveComponents<T>(GameObject a_go) where T : Component
	{
		foreach(T component in a_go.GetComponents<T>())
			UnityEngine.Object.Destroy(component);
	}

	//! The name contains a forbidden word (case ignored)
	public static bool IsForbiddenWord(string a_name)
	{
		if(m_forbiddenWords == null)
		{
			TextAsset list = Resources.Load(FORBIDDEN_WORDS_PATH, typeof(TextAsset)) as TextAsset;
			m_forbiddenWords = list == null ? new string[0] : list.text.Replace("\r", "").Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
		}

		string name = a_name.ToLowerInvariant();
		foreach(string word in m_forbiddenWords)
		{
			if(name.Contains(word))
				return true;
		}
		return false;
	}

	//! Texts are fitted to their boxes by the renderer, which knows the glyph sizes: nothing to do here
	public static void AutoFitAllTexts(GameObject a_go)
	{
	}

	//! Square of side a_size in the XY plane, centred, facing -Z
	public static Mesh createPlane(float a_size)
	{
		float half = a_size * 0.5f;
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[] { new Vector3(-half, -half, 0), new Vector3(half, -half, 0), new Vector3(-half, half, 0), new Vector3(half, half, 0) };
		mesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
		mesh.triangles = new int[] { 0, 2, 1, 2, 3, 1 };
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		return mesh;
	}
}
