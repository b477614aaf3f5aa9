/*
 * Integer 2D coordinate with neighbour helpers, where Up adds one to y and Right adds one to x.
 */
using System; 
using UnityEngine; 

[System.Serializable]
public struct MEVec2 {

	public	int	x;
	public	int y;

	public	MEVec2( int a_x, int a_y )
	{
		x = a_x;
		y = a_y;
	}

	public	int	Magnitude {
		// Truncates toward zero: (3,4) gives 5, but (1,1) gives 1 from about 1.414.
		get { return (int)Mathf.Sqrt( x * x + y * y );  } 
	}

	public	Vector2	ToVector2()
	{
		return new Vector2( x, y );
	}

	public	MEVec2	Up
	{
		get { return new MEVec2( x, y + 1 );  } 
	}
	public	MEVec2	Down
	{
			get { return new MEVec2( x, y - 1 );  } 
	}
	public	MEVec2	Left
	{
			get { return new MEVec2( x - 1, y );  } 
	}
	public	MEVec2	Right
	{
		get { return new MEVec2( x + 1, y );  } 
	}

	public override String ToString() {
		
		return x+"."+y;
	}
}
