/*
 * Follows one WWW download to completion and reports the result through callbacks. After SetParams
 * hands it a loader, Update polls until the download is done. Terminate then takes the bundle's
 * main asset when one is expected, retries failures through ObjectFactory.Retry up to five times,
 * and calls the finish or error callback with this component. Finally it unloads the bundle and
 * destroys itself, and OnDestroy returns the loader's hold through ObjectFactory.SaveBundle.
 */
using UnityEngine;
using System;

public class ObjectLoader : MonoBehaviour
{
    private WWW _loader;
    private string _url;
    private AssetBundle _bundle;
    private bool _loadDone;
    private string _nameToLoad;
    private Type _typeToLoad;
    private CallBackLoad _onFinish;
    private CallBackLoad _onError;
    private UnityEngine.Object _asset;

    private float _timeStartLoading;
    private Texture2D _textureAsset = null;
    public string _unzipText;
    private bool _isZip;
    private object[] _params;

    /// <summary>
    /// Counts retries used so far; Terminate retries only while this is below 5, so a download gets
    /// at most six attempts.
    /// </summary>
    private int _currentTry = 0;

    public ObjectLoader()
    {
        _onFinish = null;
        _onError = null;
        _loader = null;
        _bundle = null;
        _typeToLoad = null;
        _textureAsset = null;
        _loadDone = false;
    }

    private void Start()
    {
    }

    private void OnDestroy()
    {
        if( _loader != null )
            ObjectFactory.instance.SaveBundle(_loader);

        _asset = null;
        _loader = null;
        _onFinish = null;
        _onError = null;
    }

    private void Update()
    {
        if (_loader != null && !_loadDone && _loader.isDone == true)
        {
            Terminate();
        }
    }

    /// <summary>
    /// _loadDone is set first so Update stops calling in while this runs; a retry clears it again
    /// so Update polls the replacement loader.
    /// </summary>
    private void Terminate()
    {
        bool end = false;
        _loadDone = true;

        // A missing bundle counts as a failure just like a WWW error, so both lead to the retry or
        // error path.
        if (_typeToLoad == typeof(GameObject) || _url.EndsWith(".unity3d"))
        {
            if (_loader.error == null)
            {
                _bundle = _loader.assetBundle;

                if(_bundle != null)
                	_asset = _bundle.mainAsset;
                else
                {
                    Debug.LogError(string.Format("WWW(\"{0}\") error: {1}", _loader.url, "Asset bundle null"));
                    end = true;
                }
            }
        }

        if (_loader.error != null)
        {
            Debug.LogError(string.Format("WWW(\"{0}\") error: {1}", _loader.url, _loader.error));
            end = true;
        }

        // Once retries are used up, or Retry finds no entry and returns null, control falls
        // through to the error callback.
        if(end && _currentTry < 5)
        {
            WWW retryLoader = ObjectFactory.instance.Retry(_loader, _url);
            if(retryLoader != null)
            {
                _loadDone = false;
                _loader = retryLoader;
                _currentTry++;
                return;
            }
        }

        if (_onFinish != null && !end )
        {
            OnFinish();
        }

        if (_onError != null && end )
        {
            _onError(this);
            Stop();
        }

        if (_bundle != null)
        {
            // Unload(false) frees the bundle but keeps assets already loaded from it, such as
            // _asset, usable.
            _bundle.Unload(false);
            Destroy(_bundle);
        }

        // The component is destroyed after the callbacks, so they must copy what they need before
        // OnDestroy clears the asset and loader.
        Destroy(this);
    }
    /// <summary>
    /// Call once, right after adding the component. A loader that is already done, as a shared one
    /// from ObjectFactory can be, is finished inside this call, so a callback may run before
    /// SetParams returns.
    /// </summary>
    public void SetParams(WWW loader, string nameToLoad, Type typeToLoad, CallBackLoad onFinish, CallBackLoad onError, params object[] objList)
    {
        if( loader == null )
            Debug.LogError("Loader null in Object loader : " + nameToLoad + " :: " + typeToLoad.ToString());

        _loader = loader;
        _nameToLoad = nameToLoad;
        _typeToLoad = typeToLoad;
        _params = objList;
        _url = loader.url;
        _onFinish = onFinish;
        _onError = onError;
        _isZip = loader.url.EndsWith(".zip");
        _currentTry = 0;

        _timeStartLoading = Time.time;

        if (_loader.isDone == true)
        {
            Terminate();
        }
    }

    public void Stop()
    {
        _onFinish = null;
        _onError = null;
    }

    /// <summary>
    /// Turns true once the finish callback is cleared, either after a callback fires or when a
    /// caller calls Stop.
    /// </summary>
    public bool IsStoped
    {
        get
        {
            if (_onFinish == null)
            {
                return true;
            }

            return false;
        }
    }

    private void OnFinish()
    {
        if (_loadDone == true && _loader != null && _loader.isDone == true)
        {
            _onFinish(this);
            Stop();
        }
    }

    public float TimeStartLoading
    {
        get
        {
            return _timeStartLoading;
        }
    }

    public void LoadImageIntoTexture(Texture2D tex)
    {
        _loader.LoadImageIntoTexture(tex);
    }

    /// <summary>
    /// Destroys the texture passed in, replaces it with a DXT5 texture sized from
    /// TextureNonReadable, and loads the image into it.
    /// </summary>
    public void LoadImageIntoTexture(ref Texture2D tex)
    {
        if (tex != null)
        {
            Destroy(tex);
            tex = null;
        }

        if (tex == null && TextureNonReadable != null)
        {
            tex = new Texture2D(TextureNonReadable.width, TextureNonReadable.height, TextureFormat.DXT5, false);
        }

        _loader.LoadImageIntoTexture(tex);
    }

    public string Text
    {
        get
        {
            return _loader.text;
        }
    }

    public byte[] Bytes
    {
        get
        {
            return _loader.bytes;
        }
    }

    public UnityEngine.Object asset
    {
        get
        {
            return _asset;
        }
    }

    /// <summary>
    /// texture and TextureNonReadable share one cache, so whichever is read first decides what both
    /// return afterwards. A bundle's main asset is preferred, and the cast throws when that asset
    /// is not a Texture2D.
    /// </summary>
    public Texture2D texture
    {
        get
        {
            if( _textureAsset == null && _loader != null )
            {
                if (_asset != null)
                    _textureAsset = (Texture2D)_asset;
                else
                    _textureAsset = _loader.texture;
            }

            return _textureAsset;
        }
    }

    public Texture2D TextureNonReadable
    {
        get
        {
            if (_textureAsset == null && _loader != null)
            {
                if (_asset != null)
                    _textureAsset = (Texture2D)_asset;
                else
                    _textureAsset = _loader.textureNonReadable;
            }

            return _textureAsset;
        }
    }

    public AudioClip audioClip
    {
        get
        {
            if (_loader != null)
            {
                // Requests a clip that is neither 3D nor streamed.
                return _loader.GetAudioClip(false, false);
            }
            return null;
        }
    }

    public object[] Params
    {
        get
        {
            return _params;
        }
    }

    public string error
    {
        get
        {
            if (_loader != null)
            {
                return _loader.error;
            }
            return null;
        }
    }

    public string url
    {
        get
        {
            return _loader.url;
        }
    }

    public string nameToLoad
    {
        get
        {
            return _nameToLoad;
        }
    }

    public void onStart(Action func)
    {
    }

    public void onProgress(Action func)
    {
    }

}
