/*
 * A picking state that ignores every input event and reports that it can be changed.
 */
using UnityEngine;

public class NothingPicking : IPickingState
{
	public NothingPicking()
	{
		
	}
	
	public void Hover(){}
	
	public void IsOut(){}
	
	public void ActionPressed(){}
	
	public void IsIn(){}
	
	public void ActionReleased(){}

	public void MouseMoving(){}
	
	public void SetEditionMode(bool editMode)
	{
		
	}

	public void SecondActionPressed ()
	{
	}

	public bool CanChange ()
	{
		return true;
	}
}
