/*
 * Describes a sprite sheet as a grid of equal frames laid out row by row from the top-left. Named
 * animations are stored as inclusive start and end frame indices. ComputeFramesCoords fills pixel
 * rectangles that MESprite.SetFrameCoord turns into UVs, and GetNextFrame steps through a range,
 * wrapping at its end. FrameCoord is a struct, so edited copies must be written back.
 */
#region using
using UnityEngine;
using System.Collections.Generic;
#endregion

public struct FrameCoord
{
	public FrameCoord(Rect a_frame, Vector2 a_hook)
	{
		frame = a_frame;
		hook = a_hook;
	}
	
	public Rect frame;
	public Vector2 hook;
	
	public float x {
		get {
			return frame.x;
		}
		set {
			frame.x = value;
		}
	}

	public float y {
		get {
			return frame.y;
		}
		set {
			frame.y = value;
		}
	}

	public float w {
		get {
			return frame.width;
		}
		set {
			frame.width = value;
		}
	}
	
	public float h {
		get {
			return frame.height;
		}
		set {
			frame.height = value;
		}
	}

	public float hookX {
		get {
			return hook.x;
		}
		set {
			hook.x = value;
		}
	}

	public float hookY {
		get {
			return hook.y;
		}
		set {
			hook.y = value;
		}
	}
}

[System.Serializable]
public class MESpriteSheet
{
	#region fields
	public MEVec2 m_textureSize;
	public MEVec2 m_frameSize;
	public Vector2 m_realFrameSize;
	public int m_frameCount;
	public int m_frameRate;
	public FrameCoord[] m_framesCoords;

	private int m_frameByRow = 1;
	
	protected Dictionary<string, MEVec2> m_animations = new Dictionary<string, MEVec2>();
	#endregion

	#region constructors
	/// <summary>
	/// Frame size is clamped to the texture, and frames per row is an integer division: 256/64
	/// gives 4 and a real frame size of 0.25. A zero frame width throws.
	/// </summary>
	public MESpriteSheet(Texture a_texture, MEVec2 a_frameSize, int a_frameRate = 24)
	{
		m_textureSize = new MEVec2(a_texture.width, a_texture.height);
		m_frameSize = a_frameSize;
		m_frameRate = a_frameRate;

		if(m_frameSize.x > m_textureSize.x)
			m_frameSize.x = m_textureSize.x;
		if(m_frameSize.y > m_textureSize.y)
			m_frameSize.y = m_textureSize.y;

		m_frameByRow = m_textureSize.x / m_frameSize.x;

		m_realFrameSize = new Vector2((float)m_frameSize.x/(float)m_textureSize.x, (float)m_frameSize.y/(float)m_textureSize.y);
	}
	#endregion
	
	#region accessors
	public Vector2 frameSize
	{
		get {return m_frameSize.ToVector2();}
	}
	
	public Vector2 framesXY
	{
		// Row count uses ceiling division: 10 frames at 4 per row gives (10+3)/4=3.
		get {return new Vector2((float)(m_textureSize.x / m_frameSize.x), (float)((m_frameCount + m_frameByRow - 1)/m_frameByRow));}
	}

	public Dictionary<string, MEVec2> Animations{
		get {return m_animations;}
	}
	#endregion
	
	#region methods
	/// <summary>
	/// m_framesCoords must already be allocated. Only x and y are set, in pixels, and each
	/// element's existing h flips the row to count from the bottom. Frame 5 with 4 per row,
	/// 64-pixel frames, a 256 texture and h 64 gives x 64, y 128.
	/// </summary>
	public void ComputeFramesCoords()
	{
		for(int frmID = 0; frmID < m_framesCoords.Length; ++frmID)
		{
			FrameCoord frm = m_framesCoords[frmID];
			frm.x = frmID%m_frameByRow;
			frm.y = frmID/m_frameByRow;
			frm.x *= m_frameSize.x;
			frm.y = m_textureSize.y - frm.y*frameSize.y - frm.h;
			m_framesCoords[frmID] = frm;
		}
	}
	
	/// <summary>
	/// A repeated name replaces the old range, and m_frameCount only grows.
	/// </summary>
	public void AddAnimation(string a_name, int a_frameStart, int a_frameEnd)
	{
		if(m_animations.ContainsKey(a_name))
			m_animations.Remove(a_name);
		m_animations.Add(a_name, new MEVec2(a_frameStart, a_frameEnd));
		if(a_frameEnd+1 > m_frameCount)
			m_frameCount = a_frameEnd+1;
	}

	/// <summary>
	/// Returns the largest end index, or 0 with no animations, without changing m_frameCount.
	/// </summary>
	public int RecomputeFrameCount()
	{
		int frameCount = 0;
		foreach(KeyValuePair<string, MEVec2> animation in m_animations)
		{
			if(animation.Value.y > frameCount)
				frameCount = animation.Value.y;

		}
		return frameCount;
	}
	#endregion

	#region animations
	public FrameCoord GetFrameCoord(int a_frameId)
	{
		return m_framesCoords[a_frameId];
	}

	public int GetAnimationStart(string a_animation, bool a_random = false)
	{
		if(!m_animations.ContainsKey(a_animation))
			return 0;
		
		// Unity's int Random.Range excludes its upper bound, so the end frame is never picked.
		if(a_random == false)
			return m_animations[a_animation].x;
		else
			return Random.Range(m_animations[a_animation].x, m_animations[a_animation].y);
	}
	
	/// <summary>
	/// An unknown animation throws. With a range of 4 to 7, frame 7 maps to 4.
	/// </summary>
	public int GetNextFrame(string a_animation, int a_frameID)
	{
		int next = a_frameID+1;
		
		a_frameID = next;
		
		if(next > m_animations[a_animation].y)
		{
			a_frameID = m_animations[a_animation].x;
		}
		
		return a_frameID;
	}
	
	public FrameCoord GetNextFrameCoord(string a_animation, int a_frameID)
	{
		return GetFrameCoord(GetNextFrame(a_animation, a_frameID));
	}

	/// <summary>
	/// Returns the first containing range in dictionary order, or an empty string.
	/// </summary>
	public string
	FindAnimationFromFrameID(int a_frameID)
	{
		foreach (KeyValuePair<string, MEVec2> item in m_animations)
		{
			if (a_frameID >= item.Value.x
			&&  a_frameID <= item.Value.y)
				return item.Key;
		}
		return string.Empty;
	}
	#endregion
}

[System.Serializable]
public class MESpriteTypePrefab
{
	public MESpriteType type;
	public GameObject prefab;
}
