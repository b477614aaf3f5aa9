using UnityEngine; 

public static class MEMaths  {
	public const float TWO_PI = 2 * Mathf.PI;
	
	/// <summary>
	/// Rect is a struct, so the caller's value is unchanged. Only x and y move and the size stays.
	/// </summary>
	public static Rect RectMove( Rect a_rect, Vector2 a_move )
	{
		a_rect.x += a_move.x; 
		a_rect.y += a_move.y; 
				
		return a_rect;
	}
	
	public static Vector2 RectPosition( Rect a_rect )
	{
		return new Vector2( a_rect.x, a_rect.y );
	}

	#region function math
	/// <summary>
	/// A zero vector normalizes to zero, so the result stays zero for any size.
	/// </summary>
	public static Vector3 SetVectorLength(Vector3 vector,float size)
	{
		//normalize the vector
		Vector3 vectorNormalized = Vector3.Normalize(vector);
		
		//scale the vector
		return vectorNormalized *= size;
	}
	
	public static float SignedDistancePlanePoint(Vector3 planeNormal,Vector3 planePoint,Vector3 point)
	{
		return Vector3.Dot(planeNormal,(point - planePoint));
	}
	
	/// <summary>
	/// planeNormal must be unit length, because the distance is a raw dot product. For example,
	/// normal (0,1,0), plane point at the origin and point (2,3,5) give distance 3 and result
	/// (2,0,5).
	/// </summary>
	public static Vector3 ProjectPointOnPlane(Vector3 planeNormal,Vector3 planePoint,Vector3 point)
	{
		float distance;
		Vector3 translationVector;
		
		//First calculate the distance from the point to the plane:
		distance = SignedDistancePlanePoint(planeNormal,planePoint,point);
		
		//Reverse the sign of the distance
		distance *= -1;
		
		//Get a translation vector
		translationVector = SetVectorLength(planeNormal,distance);
		
		//Translate the point to form a projection
		return point + translationVector;
	}
	#endregion
}
