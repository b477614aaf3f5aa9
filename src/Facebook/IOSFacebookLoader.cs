#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;

namespace Facebook
{
    /// <summary>
    /// Loader for iOS that returns the IOSFacebook component from the factory.
    /// </summary>
    public class IOSFacebookLoader : FB.CompiledFacebookLoader
    {
        protected override IFacebook fb
        {
            get
            {
                return FBComponentFactory.GetComponent<IOSFacebook>();
            }
        }
    }
}
