/*
 * A picking state for GUI buttons. Hover raycasts the mouse against the context's active layers
 * and takes the GUIButton on the hit collider's parent as the picked button. Press, release and
 * leave events are then forwarded to that button.
 */
using UnityEngine;

using BulkyPix.Unity;

public class GUIPicking : IPickingState
{
	protected GUIButton m_buttonPicked;
	protected PickingContext m_pickingContext;
	
	public GUIPicking (PickingContext _pickingContext)
	{
		m_pickingContext = _pickingContext;
	}
	
	public void IsIn()
	{
		
	}
	
	public void Hover()
	{
		RayCastManager.Instance.ComputeMouseRay();
		RaycastHit hit ;
		RayCastManager.Instance.GetRayCastHit(m_pickingContext.GetActiveLayerMask(), out hit);
		
		GUIButton currentButton = hit.collider.gameObject.transform.parent.gameObject.GetComponent<GUIButton>();
		
		// Roll-out and roll-over fire only when the picked button changes, so hovering over the
		// same button each frame does nothing.
		if (m_buttonPicked != currentButton)
		{
			if (m_buttonPicked != null)
				m_buttonPicked.RollOut();
			
			m_buttonPicked = currentButton;
			
			if (currentButton != null)
				m_buttonPicked.RollOver();
		}
		
	}
	
	public void IsOut()
	{
		if (m_buttonPicked != null)
		{
			m_buttonPicked.RollOut();
			m_buttonPicked = null;
		}
	}
	
	public void ActionPressed()
	{
		if (m_buttonPicked != null)
		{
			m_buttonPicked.On();
			m_buttonPicked.MouseDown();
		}
	}
	
	public void ActionReleased()
	{
		if (m_buttonPicked != null)
		{
			m_buttonPicked.Off();
			m_buttonPicked.MouseUp();
		}
	}

	public void MouseMoving ()
	{

	}

	public bool CanChange ()
	{
		return true;
	}
}
