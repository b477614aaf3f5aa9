/*
 * Holds one pixel's integer position with alpha and grayscale floats.
 */
using UnityEngine;

public struct pixelInfos
{
		public int m_pos_x;
		public int m_pos_y;
		public float m_alpha;
		public float m_grayscale;
}
