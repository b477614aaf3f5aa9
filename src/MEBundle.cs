/*
 * Loads Unity asset bundles from the StreamingAssets folder and tracks each one's load state.
 * MEBundle holds a bundle's name, flags, loaded AssetBundle and state, and builds its
 * platform-specific URL. MEBundleManager is a singleton component that keeps the list of known
 * bundles. Compressed bundles load through a WWW coroutine that sets the state when the download
 * ends; uncompressed ones load synchronously from the file. Callers can poll IsLoaded, or call
 * GetAssetBundle again after a load has finished.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class MEBundle
{
    /// <summary>
    /// Lifecycle of a bundle: UNKNOW before any load or after unloading, LOADING while a load is
    /// under way, then LOADED or ERROR.
    /// </summary>
    public enum BundleState
    {
        UNKNOW,
        LOADING,
        LOADED,
        ERROR
    };

    public string name;
    public bool isLocal = true;
    public bool isCompressed = true;
    [HideInInspector]
    public AssetBundle AssetBundle;
    /// <summary>
    /// Changed only through SetState, so IsLoaded and isLoading are the only read access.
    /// </summary>
    protected BundleState state;

    public MEBundle(string a_name)
    {
        name = a_name;
    }

    public bool IsLoaded
    {
        get
        {
            return (state == BundleState.LOADED);
        }
    }

    public bool isLoading
    {
        get
        {
            return (state == BundleState.LOADING);
        }
    }
    public void SetState(BundleState a_state)
    {
        state = a_state;
    }

    public string path
    {
        get
        {
            string url = name;
            if (Application.platform == RuntimePlatform.Android)
            {
                url = Application.streamingAssetsPath + "/" + name + ".unity3d";
            }
            else if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
            {
                string URL = Application.absoluteURL;
                // Drops everything after the last '/' of the page URL, so the bundle is looked up
                // in a StreamingAssets folder beside the hosting page.
                URL = URL.Substring(0, URL.LastIndexOf('/'));
                url = URL + "/StreamingAssets/" + name + ".unity3d";
            }
            else
            {
                url = "file://" + Application.streamingAssetsPath + "/" + name + ".unity3d";
            }
            return url;
        }
    }
};

public class MEBundleManager : MonoBehaviour
{
    protected static MEBundleManager m_instance = null;
    /// <summary>
    /// Lazily finds the manager on the MEngine object, or adds one there if it is missing. Later
    /// calls return the cached component.
    /// </summary>
    public static MEBundleManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = MEngine.Instance.GetComponent<MEBundleManager>();
                if (m_instance == null)
                {
                    m_instance = MEngine.Instance.gameObject.AddComponent<MEBundleManager>();
                }
            }
            return m_instance;
        }
    }

    public List<MEBundle> m_assetBundles = new List<MEBundle>();

    /// <summary>
    /// Lets a manager that already exists in the scene become the singleton, so Instance does not
    /// add a second one.
    /// </summary>
    void OnEnable()
    {
        if (m_instance == null)
        {
            m_instance = this;
        }
    }

    /// <summary>
    /// Returns true at once if the bundle is already loaded. A compressed bundle is downloaded by a
    /// coroutine, and this method returns false while that runs; the result appears later in the
    /// bundle's state. An uncompressed bundle is loaded synchronously, and the return value tells
    /// whether that worked.
    /// </summary>
    public bool LoadBundle(MEBundle a_bundle, bool a_autoLoad = true)
    {
        if (a_bundle.IsLoaded)
        {
            return true;
        }

        a_bundle.SetState(MEBundle.BundleState.LOADING);
        if (a_bundle.isCompressed)
        {
            StartCoroutine(LoadBundleFromWWW(a_bundle.path, a_autoLoad));
        }
        else
        {
            string localPath = a_bundle.path;
            // AssetBundle.CreateFromFile and File.Exists need a plain file path, so the URL prefix
            // that path adds on desktop platforms is removed.
            if (localPath.StartsWith("file://"))
            {
                localPath = localPath.Substring("file://".Length);
            }
            if (!File.Exists(localPath))
            {
                return false;
            }

            UnityEngine.Object[] assets = new UnityEngine.Object[0];
            a_bundle.AssetBundle = AssetBundle.CreateFromFile(localPath);
            if (a_bundle.AssetBundle == null)
            {
                a_bundle.SetState(MEBundle.BundleState.ERROR);
                return false;
            }

            a_bundle.SetState(MEBundle.BundleState.LOADED);
            if (a_autoLoad)
            {
                // With autoLoad set, every asset in the bundle is loaded into memory straight
                // away.
                assets = a_bundle.AssetBundle.LoadAll();
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Coroutine that downloads a bundle by URL and stores the result on the matching MEBundle. It
    /// marks the bundle ERROR when the request fails or yields no AssetBundle.
    /// </summary>
    public IEnumerator LoadBundleFromWWW(string a_filePath, bool a_autoLoad = true)
    {
        WWW www = new WWW(a_filePath);
        yield return www;

        // Waits one more frame end after the download, so the state changes after the current
        // frame has been rendered.
        yield return new WaitForEndOfFrame();

        // The bundle is found by its URL, because GetBundle matches either a bundle's name or its
        // computed path.
        MEBundle bundle = GetBundle(a_filePath);
        if (www.isDone && www.error == null)
        {
            bundle.AssetBundle = www.assetBundle;
            if (bundle.AssetBundle == null)
            {
                bundle.SetState(MEBundle.BundleState.ERROR);
            }
            else
            {
                UnityEngine.Object[] assets = new UnityEngine.Object[0];
                if (a_autoLoad)
                {
                    assets = bundle.AssetBundle.LoadAll();
                }
                bundle.SetState(MEBundle.BundleState.LOADED);
            }
        }
        else
        {
            bundle.SetState(MEBundle.BundleState.ERROR);
        }
    }

    /// <summary>
    /// Looks a bundle up by name or by path and creates and registers one if none matches, so it
    /// never returns null. Each call on a match rebuilds the path of every bundle checked before
    /// it.
    /// </summary>
    protected MEBundle GetBundle(string a_name)
    {
        MEBundle bundle = m_assetBundles.Find(delegate (MEBundle a_bundle) {
            if (a_bundle.name == a_name || a_bundle.path == a_name)
            {
                return true;
            }
            return false;
        });
        if (bundle == null)
        {
            bundle = new MEBundle(a_name);
            MEBundleManager.Instance.m_assetBundles.Add(bundle);
        }
        return bundle;
    }

    /// <summary>
    /// Returns the AssetBundle only once it has loaded. The first call for an unloaded bundle
    /// starts a load without auto-loading assets and returns null. Calls made while the load runs
    /// also return null, so callers must poll.
    /// </summary>
    public AssetBundle GetAssetBundle(string a_name)
    {
        MEBundle bundle = GetBundle(a_name);
        if (bundle != null && !bundle.isLoading)
        {
            if (!bundle.IsLoaded)
            {
                LoadBundle(bundle, false);
                return null;
            }
            else
            {
                return bundle.AssetBundle;
            }
        }
        return null;
    }

    /// <summary>
    /// Convenience entry that registers the bundle by name if needed and starts a load with
    /// autoLoad on.
    /// </summary>
    public static bool LoadBundle(string a_name)
    {
        MEBundle bundle = MEBundleManager.Instance.GetBundle(a_name);
        MEBundleManager.Instance.LoadBundle(bundle);
        return false;
    }

    public static void UnloadBundle(string a_name, bool a_unloadAll = true)
    {
        MEBundle bundle = MEBundleManager.Instance.GetBundle(a_name);
        if (bundle != null && bundle.AssetBundle != null)
        {
            bundle.AssetBundle.Unload(a_unloadAll);
            // Resetting to UNKNOW lets a later LoadBundle call load the bundle again, instead of
            // returning early as if it were still loaded.
            bundle.SetState(MEBundle.BundleState.UNKNOW);
        }
    }
}
