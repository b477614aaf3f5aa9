/*
 * Plain data record pairing a Rect, a string and a Color; it has no behavior.
 */
using UnityEngine;

public class FloatingValue
{
	public Rect container;

	public string value;

	public Color displaycolor;
}
