/*
 * Shows the loading screen while a counter of open requests is positive. OpenLoadingScreen and
 * CloseLoadingScreen adjust that counter. Each Update opens screen 1 when needed or closes it once
 * the counter reaches zero, and the factory builds LoadingBase for any valid ID.
 */
using UnityEngine;

public class LoadingManager : InterfaceManager
{
	private static LoadingManager _instance = null;
	private int m_loadingCount = 0;
	
	public static LoadingManager instance
	{
		get
		{
			if (_instance == null)
			{				
				GameObject container = GameObject.Find("BELoading");
				if (container == null)
					container = new GameObject("BELoading");
				_instance = container.GetComponent<LoadingManager>();
				if (_instance == null)
					_instance = container.AddComponent<LoadingManager>();
			}
			return _instance;
		}
	}
	
	private void Start ()
	{
		_instance = this;
	}
	
	protected override void Update ()
	{
		base.Update();
		
		// Also clamps negative counts; for example, two opens and one close keep the screen, and a
		// second close removes it on the next frame.
		if( m_loadingCount <= 0 ) 
		{
			m_loadingCount = 0;
			CloseCurrentInterface();
		}
		else 
		if( currentInterface == null )
		{
			OpenInterface(1);
		}
	}
	
	public override InterfaceBase InterfaceFactory (int interfaceID, GameObject interfaceObj)
	{		
		if( interfaceObj == null )
			return null;
		if( !IsValidInterfaceID(interfaceID) )
			return null;
					
		LoadingBase nextInterface = interfaceObj.AddComponent<LoadingBase>();				

		return nextInterface;
	}

	public void OpenLoadingScreen()
	{
		m_loadingCount++;
	}
	
	public void CloseLoadingScreen(bool _force = false )
	{
		// _force clears all outstanding requests at once.
		if(_force)
			m_loadingCount = 0;
		else
			m_loadingCount--;
		
		if( m_loadingCount <= 0) {
			m_loadingCount = 0;
		}
	}

	public bool IsLoading
	{
		get
		{
			// Lags the counter, because OpenInterface only queues the screen and a later base
			// Update makes it current.
			return (currentInterface != null);
		}
	}
}
