/*
 * Part variant indices, plus one palette index per colour tag.
 */
using UnityEngine;

public class ChickenModel  
{
	public int Beard;
	public int Feet;
	public int Coat;
	public int Weapon;
	
	public int[] colors = {0, 3, 3, 3, 4};
}
