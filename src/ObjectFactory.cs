/*
 * Shares and reference-counts WWW downloads of asset bundle files, so that several loaders asking
 * for the same file reuse one download. GetBundleLoader and GetSoundLoader keep entries in two
 * dictionaries keyed by file name, each with a holder count and a last-touch time. SaveBundle
 * lowers the count as a holder lets go, and FixedUpdate disposes entries that have sat at zero for
 * over 30 seconds. Retry swaps a failed download for a fresh one and parks the old entry in
 * _retryList until its other holders have retried too.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ObjectFactory : MonoBehaviour
{

    /// <summary>
    /// One cached download: count holds the Time.time of the last request or release, not a tally,
    /// and nbUse holds the number of current holders. Being a struct, every edit works on a copy
    /// that has to be written back into its dictionary.
    /// </summary>
    private struct WWWCount
    {
        public WWW loader;
        public float count;
        public int nbUse;
    }

    public const string ASSET_BUNDLE_EXTENSION = ".unity3d";

    private Dictionary<string, WWWCount> _gameObjectsList;
    private Dictionary<string, WWWCount> _soundList;
    private Dictionary<string, WWWCount> _retryList;
    private int _CharacterModelsCount = 0;

    public ObjectFactory()
    {
        _gameObjectsList = new Dictionary<string, WWWCount>();
        _soundList = new Dictionary<string, WWWCount>();
        _retryList = new Dictionary<string, WWWCount>();
    }

    private static ObjectFactory _instance = null;

    public static ObjectFactory instance
    {
        get
        {
            // Creates a GameObject carrying the component on first access. OnDestroy clears the
            // field, so a later access builds a fresh instance with empty caches.
            if (_instance == null)
            {
                GameObject go = new GameObject("ObjectFactory");
                _instance = go.AddComponent<ObjectFactory>();
            }

            return _instance;
        }
    }

    public void OnDestroy()
    {
        _instance = null;
    }

    private WWW GetLoader(string path)
    {
        return (new WWW(path));
    }

    /// <summary>
    /// The key is the name plus the bundle extension, without the path, so the same name under two
    /// paths returns the first loader. Example: name "hero" gives key "hero.unity3d"; the first
    /// call starts the download with nbUse 1, and a second call returns that same WWW and raises
    /// nbUse to 2.
    /// </summary>
    public WWW GetBundleLoader(string path, string name)
    {
        WWW loader;

        string assetName = name + ASSET_BUNDLE_EXTENSION;

        if (_gameObjectsList.ContainsKey(assetName))
        {
            WWWCount wwwCount = _gameObjectsList[assetName];

            wwwCount.count = Time.time;
            wwwCount.nbUse++;

            loader = wwwCount.loader;

            // Required because wwwCount is a struct copy; without this write-back the new time and
            // count would be lost.
            _gameObjectsList[assetName] = wwwCount;
        }
        else
        {
            loader = GetLoader(Const.LOCAL_ADRESS + path + assetName);

            WWWCount wwwCount = new WWWCount();
            wwwCount.count = Time.time;
            wwwCount.loader = loader;
            wwwCount.nbUse = 1;
            _gameObjectsList.Add(assetName, wwwCount);
        }

        return loader;
    }

    /// <summary>
    /// Uses the same sharing scheme as GetBundleLoader, but keeps entries in _soundList, so a sound
    /// and a bundle with equal file names stay apart.
    /// </summary>
    public WWW GetSoundLoader(string path, string name)
    {
        WWW loader;

        string assetName = name + ASSET_BUNDLE_EXTENSION;
        Dictionary<string, WWWCount> SoundList = _soundList;

        if (SoundList.ContainsKey(assetName))
        {
            WWWCount wwwCount = SoundList[assetName];

            loader = wwwCount.loader;
            wwwCount.count = Time.time;
            wwwCount.nbUse++;

            SoundList[assetName] = wwwCount;
        }
        else
        {
            loader = GetLoader(Const.LOCAL_ADRESS + path + assetName);

            WWWCount wwwCount = new WWWCount();
            wwwCount.count = Time.time;
            wwwCount.loader = loader;
            wwwCount.nbUse = 1;
            SoundList.Add(assetName, wwwCount);
        }

        return loader;
    }

    /// <summary>
    /// The key is the text after the URL's last slash. It matches the key made by GetBundleLoader
    /// or GetSoundLoader when the name holds no slash. Returns null when the chosen list has no
    /// entry for the name.
    /// </summary>
    public WWW Retry(WWW bundleLoader, string url)
    {
        string assetName = url.Substring(url.LastIndexOf("/") + 1);
        WWW loader = null;

        Dictionary<string, WWWCount> pList;


        // Only URLs containing this audio segment go to _soundList, so an entry made by
        // GetSoundLoader is found here only if its path contains that segment.
        if (url.Contains("audio/web_960x640/"))
        {
            pList = _soundList;
        }
        else
        {
            pList = _gameObjectsList;
        }

        // Example with three holders at nbUse 3: the first caller drops it to 2, parks the old
        // entry and gets a new download at count 1. The second takes the parked count to 1 and the
        // new one to 2. The third reaches 0, disposes the old loader and brings the new one to 3.
        if (_retryList.ContainsKey(assetName))
        {
            WWWCount wwwCount = _retryList[assetName];

            // Other holders of the failed loader are counted down here; the old loader is disposed
            // once the last holder has retried.
            wwwCount.nbUse = Mathf.Max(wwwCount.nbUse - 1, 0);
            if (wwwCount.nbUse == 0)
            {
                _retryList.Remove(assetName);
                wwwCount.loader.Dispose();
                wwwCount.loader = null;
            }
            else
            {
                _retryList[assetName] = wwwCount;
            }
        }
        else if (pList.ContainsKey(assetName))
        {
            WWWCount wwwCount = pList[assetName];
            wwwCount.nbUse = Mathf.Max(wwwCount.nbUse - 1, 0);
            // The caller's own hold is already dropped, so a count still above zero means other
            // loaders use the old WWW; it is parked rather than disposed under them.
            if (wwwCount.nbUse > 0)
            {
                _retryList.Add(assetName, wwwCount);
            }
            pList.Remove(assetName);


            // The replacement starts at nbUse 0 and downloads from the full failed URL; the shared
            // block below gives the caller its hold.
            wwwCount = new WWWCount();
            wwwCount.nbUse = 0;
            wwwCount.count = Time.time;
            wwwCount.loader = GetLoader(url);
            pList.Add(assetName, wwwCount);
        }

        // Runs after both branches, so every caller, first or later, ends up holding the
        // replacement.
        if (pList.ContainsKey(assetName))
        {
            WWWCount wwwCount = pList[assetName];
            wwwCount.nbUse++;
            wwwCount.count = Time.time;
            pList[assetName] = wwwCount;

            loader = wwwCount.loader;
        }

        return loader;
    }

    /// <summary>
    /// Releases one hold on the loader's entry. Refreshing the time makes the 30-second eviction
    /// count from this release. The count never goes below zero, and names with no entry are
    /// ignored.
    /// </summary>
    public void SaveBundle(WWW bundleLoader)
    {
        string url = string.Empty;

        try
        {
            url = bundleLoader.url;
        }
        catch (Exception e)
        {
            Debug.LogError("Error : " + e.ToString());
            return;
        }

        string assetName = url.Substring(url.LastIndexOf("/") + 1);

        Dictionary<string, WWWCount> pDico;


        if (url.Contains("audio/web_960x640/"))
        {
            pDico = _soundList;
        }
        else
        {
            pDico = _gameObjectsList;
        }
        if (pDico.ContainsKey(assetName))
        {
            WWWCount wwwCount = pDico[assetName];
            wwwCount.nbUse = Mathf.Max(wwwCount.nbUse - 1, 0);
            wwwCount.count = Time.time;
            pDico[assetName] = wwwCount;
        }

        if (bundleLoader.error != null)
            return;
    }

    void DeleteBundle(Dictionary<string, WWWCount> dictionnary, string keyBundle)
    {
        if (dictionnary.ContainsKey(keyBundle) == true)
        {
            WWWCount wwcCount = dictionnary[keyBundle];
            dictionnary.Remove(keyBundle);

            wwcCount.loader.Dispose();
        }
        else
        {
            Debug.LogError(keyBundle + " has no key.");
        }
    }

    /// <summary>
    /// Collects keys instead of deleting here, because removing from a Dictionary while enumerating
    /// it throws. An entry qualifies when nbUse is 0 and over 30 seconds have passed since its last
    /// touch: released at 100 s, it is collected on the first check after 130 s.
    /// </summary>
    List<string> GetKeyToDelete(Dictionary<string, WWWCount> dictionnary)
    {
        List<string> keyList = new List<string>();

        foreach (KeyValuePair<string, WWWCount> pair in dictionnary)
        {
            if (pair.Value.nbUse == 0)
            {
                float time = Time.time - pair.Value.count;

                if (time > 30)
                {
                    keyList.Add(pair.Key);
                }
            }
        }

        return keyList;
    }

    /// <summary>
    /// Evicts on every fixed step for bundles and sounds. Parked entries in _retryList are not
    /// scanned here; only Retry disposes them.
    /// </summary>
    void FixedUpdate()
    {
        List<string> keyList = GetKeyToDelete(_gameObjectsList);

        foreach (string key in keyList)
        {
            DeleteBundle(_gameObjectsList, key);
        }

        keyList.Clear();

        keyList = GetKeyToDelete(_soundList);

        foreach (string key in keyList)
        {
            DeleteBundle(_soundList, key);
        }

        keyList.Clear();
    }

    /// <summary>
    /// Builds a square quad in the XY plane spanning -size to size, so size 1 gives a 2 by 2 plane
    /// centred at the origin. UVs map the corners to 0..1, and RecalculateNormals replaces the
    /// explicit -Z normals using the triangle winding.
    /// </summary>
    public Mesh createPlane(float size)
    {
        Mesh mesh = new Mesh();
        mesh.vertices = new Vector3[4]{new Vector3(-size,-size,0),new Vector3(-size,size,0),new Vector3(size,size,0),new Vector3(size,-size,0)};
        mesh.triangles = new int[6]{0,1,2,2,3,0};
        mesh.normals = new Vector3[4]{-Vector3.forward,-Vector3.forward,-Vector3.forward,-Vector3.forward};
        mesh.uv = new Vector2[4]{new Vector2(0,0),new Vector2(0,1),new Vector2(1,1),new Vector2(1,0)};
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        mesh.Optimize();
        return mesh;
    }
}
