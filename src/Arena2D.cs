/*
 * Builds a platform-specific asset bundle name for a background and polls a shared bundle manager
 * until that bundle is available. loadFromBundle only builds the name and marks the load as
 * started. isLoaded then asks MEBundleManager for the bundle and caches success. unloadBundle
 * releases the bundle and clears both flags, so loading has to start again from loadFromBundle.
 */
using UnityEngine;
[System.Serializable]
public class Arena2D
{
    public int              a_id;
    public string           a_name_BG;
    public string           a_name_FG;
    protected string        m_bundleName;
    public ANCHOR_X          m_FGAnchorX;
    public ANCHOR_Y          m_FGAnchorY;
    protected bool           m_loaded;
    protected AssetBundle m_bundle;
    protected bool          m_startLoaded;
    
    public void loadFromBundle()
    {
        m_bundle = null;
        m_bundleName = ""+a_name_BG+"_Bundle";

        // Every platform other than Android and iOS gets the _WebPlayer suffix; for example, a
        // background named Forest yields Forest_Bundle_WebPlayer.
        if (Application.platform == RuntimePlatform.Android)
        {
            m_bundleName += "_Android";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            m_bundleName += "_IOS";
        }
        else if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer || Application.isWebPlayer)
        {
            m_bundleName += "_WebPlayer";
        }
        else
        {
            m_bundleName += "_WebPlayer";
        }
         
        m_startLoaded = true;
    }

	public bool	isLoaded()
	{
	    // Returns false until loadFromBundle has run and the manager returns a non-null bundle;
	    // once the bundle is found, later calls skip the lookup.
	    if(m_loaded)
	    {
			return true;
		}
	    
	    if(m_startLoaded)
	    {
	        m_bundle = MEBundleManager.Instance.GetAssetBundle(m_bundleName);
	        if(m_bundle!=null)
	        {
	            m_loaded = true;
	            return true;
	        }       
	    }
	    
	    return false;
	}
	
	public	bool	isStartedLoaded()
	{
	    return m_startLoaded;
	}
    
    public void unloadBundle()
    {
        // A load that was started but whose bundle was never found is left as it is, including its
        // started flag.
        if(!m_loaded)
        {
            return;
        }
        m_loaded = false;
        m_startLoaded = false;
        
        MEBundleManager.UnloadBundle(m_bundleName, true);
    }

    public string getBundleName()
    {
        return m_bundleName;
    }
}
