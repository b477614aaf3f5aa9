using UnityEngine;

using BulkyPix.Unity;

#if BULKYPIX
using Facebook;
using FacebookAccess = Facebook.FacebookComponent;
#endif

class Region
{
	public FranceRegion id;
	public Texture regionTexture;
	public Texture bgTexture;
	
	public Region(FranceRegion a_id, Texture a_region, Texture a_bg)
	{
		id = a_id;
		regionTexture = a_region;
		bgTexture = a_bg;
	}
}
