/*
 * Plain holder of a float and an integer list, with no behavior.
 */
using UnityEngine;

public class ChickenSWFStructure
{
	public float inversedH;

	/// <summary>
	/// Created empty rather than null, so callers can add at once.
	/// </summary>
	public System.Collections.Generic.List<int> m_animations = new System.Collections.Generic.List<int>();
}
