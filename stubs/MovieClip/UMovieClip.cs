// Stands in for the Flash movie-clip renderer (BulkyPix.Unity.UMovieClip*): the components that play the views'
// exported clips. It draws nothing. It keeps each clip's state (visibility, tint, labelled states, playing,
// animation time, texts) so the game's logic can read back what it set.
// The views' art is missing: a lookup by tag or layer name that finds nothing makes a blank element of that
// name under the clip, kept for the next lookups. A tagged clip sits in an element named by its tagInstance
// (the game reads the tag and sets visibility and tint on the clip's parent element), so a blank one is an
// element holding a clip; tags naming a text ("txt") or a button ("btn") hold a blank text field ("txt") too.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BulkyPix.Unity
{
	/// <summary>A placed element: its instance name, visibility and tint.</summary>
	public class UMovieClipElement : MonoBehaviour
	{
		public string tagInstance;
		public bool Visible { get; set; } = true;
		public Color Color { get; set; } = Color.white;
	}

	/// <summary>What a tag lookup returns: a clip or a text field.</summary>
	public class UMovieClipBase : UMovieClipElement
	{
	}

	/// <summary>A clip: labelled states, timeline (playing, time, wrap mode), lookups by tag and layer.</summary>
	public class UMovieClip : UMovieClipBase
	{
		/// <summary>Called with each blank tagged clip or layer a lookup makes, so the start can add the game's own components.</summary>
		public static Action<UMovieClipBase> OnPlaceholderCreated;

		/// <summary>The labelled states, "label" or "label:..."; a blank clip learns the labels it is set to.</summary>
		public string[] states = new string[0];
		public int CurrentState { get; private set; }
		public string CurrentStateName { get { return CurrentState < states.Length ? Label(states[CurrentState]) : null; } }
		public int NbStates { get { return states.Length; } }
		public bool IsPlaying { get; private set; }
		public float AnimationTime { get; private set; }
		public float TimeTarget { get; private set; }
		public WrapMode WrapMode { get; private set; }
		public bool OutlineText { get; private set; }
		public Color OutlineColor { get; private set; }
		public int OutlineSize { get; private set; }

		static string Label(string state) { return state.Split(':')[0]; }

		public void SetState(string s)
		{
			int index = Array.FindIndex(states, state => Label(state) == s);
			if (index < 0)
			{
				index = states.Length;
				Array.Resize(ref states, index + 1);
				states[index] = s;
			}
			CurrentState = index;
		}

		public void SetState(int s)
		{
			if (s < 0)
				return;
			for (int i = states.Length; i <= s; i++)
			{
				Array.Resize(ref states, i + 1);
				states[i] = "";
			}
			CurrentState = s;
		}

		public void Play() { IsPlaying = true; }
		public void Stop() { IsPlaying = false; }
		/// <summary>With true, the nested clips too.</summary>
		public void Play(bool recursive) { foreach (UMovieClip clip in Clips(recursive)) clip.IsPlaying = true; }
		public void Stop(bool recursive) { foreach (UMovieClip clip in Clips(recursive)) clip.IsPlaying = false; }
		public void Rewind() { AnimationTime = 0; }
		public void SetAnimationTime(float t) { AnimationTime = t; }
		/// <summary>There are no frames to play towards the target: the time reaches it at once.</summary>
		public void SetTimeTarget(float t) { TimeTarget = t; AnimationTime = t; }
		public void SetWrapMode(WrapMode m) { WrapMode = m; }
		public void SetWrapMode(WrapMode m, bool recursive) { foreach (UMovieClip clip in Clips(recursive)) clip.WrapMode = m; }

		public void SetOutlineText(bool enable, Color c, int size)
		{
			OutlineText = enable;
			OutlineColor = c;
			OutlineSize = size;
		}

		IEnumerable<UMovieClip> Clips(bool recursive)
		{
			return recursive ? GetComponentsInChildren<UMovieClip>(true) : new UMovieClip[] { this };
		}

		public UMovieClipBase FindByTag(string tag)
		{
			foreach (UMovieClipBase clip in Tagged(tag))
				return clip;
			return MakeTagged(tag);
		}

		public UMovieClipBase FindVisibleByTag(string tag)
		{
			foreach (UMovieClipBase clip in Tagged(tag))
				if (IsShown(clip))
					return clip;
			return MakeTagged(tag);
		}

		public UMovieClipBase[] FindAllByTag(string tag)
		{
			return new List<UMovieClipBase>(Tagged(tag)).ToArray();
		}

		/// <summary>A layer is a direct child clip named after it.</summary>
		public UMovieClipLayer GetLayer(string name)
		{
			foreach (Transform child in transform)
			{
				UMovieClipLayer layer = child.GetComponent<UMovieClipLayer>();
				if (layer != null && layer.name == name)
					return layer;
			}
			return Made(NewChild<UMovieClipLayer>(transform, name));
		}

		// The clips held by the elements named tag under this clip, depth first.
		IEnumerable<UMovieClipBase> Tagged(string tag)
		{
			foreach (UMovieClipElement elem in GetComponentsInChildren<UMovieClipElement>(true))
			{
				if (elem == this || elem.tagInstance != tag)
					continue;
				foreach (Transform child in elem.transform)
				{
					UMovieClipBase clip = child.GetComponent<UMovieClipBase>();
					if (clip != null)
					{
						yield return clip;
						break;
					}
				}
			}
		}

		// Shown when every element from the clip up to this one is visible.
		bool IsShown(UMovieClipBase clip)
		{
			for (Transform t = clip.transform; t != null && t != transform; t = t.parent)
			{
				UMovieClipElement elem = t.GetComponent<UMovieClipElement>();
				if (elem != null && !elem.Visible)
					return false;
			}
			return true;
		}

		UMovieClipBase MakeTagged(string tag)
		{
			UMovieClipElement elem = NewChild<UMovieClipElement>(transform, tag);
			elem.tagInstance = tag;
			UMovieClip clip = NewChild<UMovieClip>(elem.transform, tag);
			if (tag.Contains("txt") || tag.StartsWith("btn"))
				NewChild<UMovieClipText>(clip.transform, "txt");
			return Made(clip);
		}

		static T Made<T>(T placeholder) where T : UMovieClipBase
		{
			if (OnPlaceholderCreated != null)
				OnPlaceholderCreated(placeholder);
			return placeholder;
		}

		static T NewChild<T>(Transform parent, string name) where T : Component
		{
			GameObject go = new GameObject(name);
			go.layer = parent.gameObject.layer;
			go.transform.parent = parent;
			return go.AddComponent<T>();
		}
	}

	/// <summary>A named layer of a clip.</summary>
	public class UMovieClipLayer : UMovieClip
	{
	}

	/// <summary>A text field, shown by the TextMesh beside it.</summary>
	[RequireComponent(typeof(TextMesh))]
	public class UMovieClipText : UMovieClipBase
	{
		public string Text { get { return GetComponent<TextMesh>().text; } }

		public void SetText(string t)
		{
			GetComponent<TextMesh>().text = t;
		}
	}
}
