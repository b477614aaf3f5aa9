/*
 * Draws a texture, or one rectangle of it, on a generated four-vertex quad. The quad's size is the
 * pixel size divided by SizeRatio, and its origin is the frame's hook point. OnEnable converts the
 * frame to UV space, builds the mesh with GenerateMesh, assigns a material and then sets the UVs.
 * SetFrameCoord later swaps frames on that same mesh, so OnEnable must have built it first. SetFG
 * and StretchTexture shrink and restore the quad through the shared m_tileX, m_tileY and
 * m_bottomLeftAnchor, and the pixel helpers recolour matching texels into a fresh texture copy.
 */
#region using
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
#endregion

[RequireComponent (typeof(MeshFilter))]
[RequireComponent (typeof(MeshRenderer))]
public class MESprite : MEObject
{
	#region constructors
	
	#endregion
		
	#region fields 
	
	public Texture m_texture;
	public Material m_material;
	protected Mesh m_mesh;
	protected MeshFilter m_meshFilter;
	protected int m_depth;
	public bool m_mirrorH;
	public bool m_fullTexture = true;
	/// <summary>
	/// Before OnEnable normalises it, x and y are a frame column and row counted from the top-left,
	/// and w and h are pixel sizes.
	/// </summary>
	public FrameCoord m_frameCoord = new FrameCoord();
	[HideInInspector]
	public Vector2 m_rawDimensions = new Vector2();
	/// <summary>
	/// Pixels per world unit, shared by every sprite: a 64-pixel frame becomes a 0.64-unit quad at
	/// 100.
	/// </summary>
	public static float SizeRatio = 100.0f;
	/// <summary>
	/// When true, UpdateCollider resizes a BoxCollider, which must then exist on the object.
	/// </summary>
	public bool m_physics = true;
	/// <summary>
	/// Fraction of the full quad width left by SetFG; 1 means full size, with nothing for
	/// StretchTexture to undo.
	/// </summary>
	private float m_tileX = 1;
	private float m_tileY = 1;
	/// <summary>
	/// Once set, a later OnEnable rebuilds the pixel size from the UV fractions instead of dividing
	/// them again.
	/// </summary>
	private bool m_frameNormalised = false;

	private Vector3 m_bottomLeftAnchor;
	
	public MeshFilter meshFilter
	{
		get
		{
			if(m_meshFilter == null)
				m_meshFilter = GetComponent<MeshFilter>();
			return m_meshFilter;
		}
	}
	
	#endregion

	#region accessors

	#endregion

	#region methods
	
	#region utils
	protected void OnEnable()
	{
		if(m_texture == null)
			return;

		m_meshFilter = gameObject.GetComponent<MeshFilter>();
		
		// Full-texture size: 512x256 pixels gives 5.12x2.56 units. A partial frame overwrites it
		// below.
		m_rawDimensions = new Vector2(m_texture.width, m_texture.height) / SizeRatio;

		if(m_fullTexture)
		{
			m_frameCoord.frame.Set(0, 0, 1, 1);
			m_frameCoord.hook = new Vector2(0, 0);
		}
		else
		{
			if(m_frameNormalised)
				m_rawDimensions.Set(m_frameCoord.w * m_texture.width, m_frameCoord.h * m_texture.height);
			else
				m_rawDimensions.Set(m_frameCoord.w, m_frameCoord.h);
			m_rawDimensions /= SizeRatio;

			// Example: on a 256x256 texture with w=h=64, column 1 and row 0 become x=0.25,
			// y=(256-0-64)/256=0.75 and w=h=0.25. The top-down row turns into a bottom-up UV
			// origin.
			if(!m_frameNormalised)
			{
				m_frameCoord.x = m_frameCoord.x*m_frameCoord.w / m_texture.width;
				m_frameCoord.y = (m_texture.height - m_frameCoord.y*m_frameCoord.h - m_frameCoord.h) / m_texture.height;
				m_frameCoord.w /= m_texture.width;
				m_frameCoord.h /= m_texture.height;
				m_frameNormalised = true;
			}
		}

		// Must run before UpdateUVs, which quits while the filter's shared mesh is still null.
		GenerateMesh();

		// A material set in the inspector is kept; only a missing one is created with the sprite's
		// texture.
		if(m_material == null)
		{
			m_material = new Material(Shader.Find("Transparent/Diffuse"));
			m_material.SetTexture("_MainTex", m_texture);
		}

		renderer.material = m_material;

		UpdateUVs();
	}

	static string m_textureRandomName = string.Empty;
	#endregion
	
	#region mesh
	/// <summary>
	/// Vertices run bottom-left, top-left, top-right, bottom-right, shifted by minus the hook so
	/// the hook sits at the local origin.
	/// </summary>
	protected virtual void GenerateMesh()
	{
		if(m_mesh == null)
			m_mesh = new Mesh();

		Vector3[] verts = new Vector3[4]
		{
			new Vector3(-m_frameCoord.hook.x, -m_frameCoord.hook.y, 0),
			new Vector3(-m_frameCoord.hook.x, -m_frameCoord.hook.y+m_rawDimensions.y, 0),
			new Vector3(-m_frameCoord.hook.x+m_rawDimensions.x, -m_frameCoord.hook.y+m_rawDimensions.y),
			new Vector3(-m_frameCoord.hook.x+m_rawDimensions.x, -m_frameCoord.hook.y, 0)
		};
		
		m_mesh.vertices = verts;
		
		int[] tris = new int[6]
		{
			0, 1, 2,
			2, 3, 0
		};
		m_mesh.triangles = tris;
		
		m_meshFilter.mesh = m_mesh;
		
		m_mesh.RecalculateNormals();
		m_mesh.RecalculateBounds();

		Vector2[] uvs = new Vector2[4]
		{
			new Vector2(m_frameCoord.frame.x, m_frameCoord.frame.y),
			new Vector2(m_frameCoord.frame.x, m_frameCoord.frame.yMax),
			new Vector2(m_frameCoord.frame.xMax, m_frameCoord.frame.yMax),
			new Vector2(m_frameCoord.frame.xMax, m_frameCoord.frame.y)
		};
		m_mesh.uv = uvs;
		UpdateCollider();

	}
	
	/// <summary>
	/// Rewrites only vertex positions, keeping triangles and UVs, so it needs the mesh from
	/// GenerateMesh and the same vertex order.
	/// </summary>
	protected void UpdateMesh()
	{
		Vector3[] verts = new Vector3[4]
		{
			new Vector3(-m_frameCoord.hook.x, -m_frameCoord.hook.y, 0),
			new Vector3(-m_frameCoord.hook.x, -m_frameCoord.hook.y+m_rawDimensions.y, 0),
			new Vector3(-m_frameCoord.hook.x+m_rawDimensions.x, -m_frameCoord.hook.y+m_rawDimensions.y),
			new Vector3(-m_frameCoord.hook.x+m_rawDimensions.x, -m_frameCoord.hook.y, 0)
		};

		m_mesh.vertices = verts;
		m_meshFilter.sharedMesh.vertices = verts;

		m_mesh.RecalculateBounds();
		UpdateCollider();
	}

	protected void UpdateCollider()
	{
		if(m_physics == false)
			return;

		BoxCollider collider = GetComponent<BoxCollider>();
		// Vertices 0 and 2 are opposite corners, so their midpoint is the quad centre even when
		// the hook offsets it.
		collider.center = (m_mesh.vertices[0] + m_mesh.vertices[2]) / 2.0f;
		collider.size = new Vector3(m_rawDimensions.x, m_rawDimensions.y, 1); 
	}

	protected void UpdateUVs()
	{
		if(meshFilter.sharedMesh == null)
		{
			Debug.Log("Cannot update uvs on empty mesh");
			return;
		}
		// Mirroring swaps the left and right u values rather than moving vertices, so the hook and
		// collider stay put.
		if(m_mirrorH)
		{
			Vector2[] uvs = new Vector2[4]
			{
				new Vector2(m_frameCoord.frame.xMax, m_frameCoord.frame.y),
				new Vector2(m_frameCoord.frame.xMax, m_frameCoord.frame.yMax),
				new Vector2(m_frameCoord.frame.x, m_frameCoord.frame.yMax),
				new Vector2(m_frameCoord.frame.x, m_frameCoord.frame.y)
			};
			meshFilter.sharedMesh.uv = uvs;
		}
		else
		{
			Vector2[] uvs = new Vector2[4]
			{
				new Vector2(m_frameCoord.frame.x, m_frameCoord.frame.y),
				new Vector2(m_frameCoord.frame.x, m_frameCoord.frame.yMax),
				new Vector2(m_frameCoord.frame.xMax, m_frameCoord.frame.yMax),
				new Vector2(m_frameCoord.frame.xMax, m_frameCoord.frame.y)
			};
			meshFilter.sharedMesh.uv = uvs;
		}

	}

	/// <summary>
	/// Takes a frame and hook in pixels, with hook y measured from the frame top, and hook x from
	/// the right when mirrored. It converts them to UV fractions and world units, then refreshes
	/// the mesh.
	/// </summary>
	protected void SetFrameCoord(FrameCoord a_frameCoord)
	{
		m_frameCoord = a_frameCoord;
		m_rawDimensions.Set(m_frameCoord.w, m_frameCoord.h);

		// The pixel size must be set before this and divided only afterwards, because the hook
		// math uses pixels. For example, height 64 and hook.y 16 give (64-16)/100=0.48.
		m_frameCoord.hook.y = (m_rawDimensions.y - m_frameCoord.hook.y)/SizeRatio;
		if(m_mirrorH)
		{
			m_frameCoord.hook.x = (m_rawDimensions.x - m_frameCoord.hook.x)/SizeRatio;
		}
		else
		{
			m_frameCoord.hook.x /= SizeRatio;
		}

		// Converts to UV fractions: x=128 on a 256-wide texture gives 0.5.
		m_frameCoord.frame.x /= m_texture.width;
		m_frameCoord.frame.y /= m_texture.height;
		m_frameCoord.frame.width /= m_texture.width;
		m_frameCoord.frame.height /= m_texture.height;

		m_rawDimensions /= SizeRatio;

		UpdateMesh();
		UpdateUVs();
	}
	#endregion
	
	#region accessors
	public int Depth
	{
		get{return m_depth;}
		set
		{
			m_depth = value;
			transform.position = new Vector3(transform.position.x, transform.position.y, m_depth);
		}

	}
	#endregion
	
	#region debug
	/// <summary>
	/// Marks the hook with a 0.1-unit red cube, negating x when mirrored.
	/// </summary>
	public void OnDrawGizmos()
	{	
		Gizmos.color = Color.red;

		if (m_mirrorH)
			Gizmos.DrawCube(transform.position + new Vector3(-m_frameCoord.hook.x, m_frameCoord.hook.y, 0) / SizeRatio, Vector3.one * 0.1f);
		else
			Gizmos.DrawCube(transform.position + new Vector3(m_frameCoord.hook.x, m_frameCoord.hook.y, 0) / SizeRatio, Vector3.one * 0.1f);
	}
	#endregion
	
	public List<pixelInfos> getPixelColorPositions(Color a_color)
	{
		Texture2D my_t = renderer.material.mainTexture as Texture2D;
		return getPixelColorPositionsInTexture(my_t, a_color);
	}

	/// <summary>
	/// Keeps each texel whose r, g and b all lie strictly within 0.25 of the target, ignoring
	/// alpha. Target (1,0,0) accepts (0.8,0.1,0.2) but not (0.75,0,0). GetPixel needs a readable
	/// texture.
	/// </summary>
	public static List<pixelInfos> getPixelColorPositionsInTexture(Texture2D a_texture, Color a_color)
	{
		List<pixelInfos> my_pixels = new List<pixelInfos>();
		for(int y = 0; y < a_texture.height; y++)
		{
			for(int x = 0; x < a_texture.width; x++)
			{
				Color my_color = a_texture.GetPixel(x, y);
				if(my_color.r > a_color.r - 0.25f && my_color.r < a_color.r + 0.25f
					&& my_color.g > a_color.g - 0.25f && my_color.g < a_color.g + 0.25f
					&& my_color.b > a_color.b - 0.25f && my_color.b < a_color.b + 0.25f)
				{
					pixelInfos infosbuf;
					infosbuf = new pixelInfos();
					infosbuf.m_pos_x = x;
					infosbuf.m_pos_y = y;
					infosbuf.m_alpha = my_color.a;
					infosbuf.m_grayscale = my_color.grayscale;
					my_pixels.Add(infosbuf);
				}
			}
		}
		
		return my_pixels;
	}
	
	/// <summary>
	/// Copies the current texture into a new one with mipmaps and paints each listed pixel with the
	/// new colour but its recorded alpha. Apply uploads the result, which is then swapped into the
	/// material.
	/// </summary>
	public void setPixelColor(Color a_new_color, List<pixelInfos> a_list_of_pixelToChange)
	{
		Texture2D my_t = renderer.material.mainTexture as Texture2D;
		Texture2D my_tNew = new Texture2D(my_t.width, my_t.height, TextureFormat.ARGB32, true);
		my_tNew.SetPixels(my_t.GetPixels());
		foreach(pixelInfos pix in a_list_of_pixelToChange)
		{
			Color my_new_color_with_alpha = a_new_color;
			my_new_color_with_alpha.a = pix.m_alpha;
			my_tNew.SetPixel(pix.m_pos_x, pix.m_pos_y, my_new_color_with_alpha);
		}
		
		my_tNew.Apply();
		renderer.material.mainTexture = my_tNew;
		
	}
	
	public void setMultiplePixelColor(Color a_new_color_0, List<pixelInfos> a_list_of_pixelToChange_0, Color a_new_color_1, List<pixelInfos> a_list_of_pixelToChange_1)
	{
		Texture2D my_t = renderer.material.mainTexture as Texture2D;
		Texture2D my_tNew = new Texture2D(my_t.width, my_t.height, TextureFormat.RGBA32, true);
		my_tNew.SetPixels(my_t.GetPixels());
		foreach(pixelInfos pix in a_list_of_pixelToChange_0)
		{
			Color my_new_color_with_alpha = a_new_color_0;
			my_new_color_with_alpha.a = pix.m_alpha;
			my_tNew.SetPixel(pix.m_pos_x, pix.m_pos_y, my_new_color_with_alpha);
		}
		
		// Painted second, so a pixel in both lists ends up with a_new_color_1.
		foreach(pixelInfos pix in a_list_of_pixelToChange_1)
		{
			Color my_new_color_with_alpha = a_new_color_1;
			my_new_color_with_alpha.a = pix.m_alpha;
			my_tNew.SetPixel(pix.m_pos_x, pix.m_pos_y, my_new_color_with_alpha);
		}
		
		my_tNew.Apply();
		renderer.material.mainTexture = my_tNew;
		
	}
	

	#region textures
	public Texture GetTexture()
	{
		return m_texture;
	}

	/// <summary>
	/// Shrinks the quad to propX by propY of its size and offsets it by the anchor's integer value
	/// times half the spare space. A value of 0 keeps the near edge, 1 centres, and 2 aligns to the
	/// far edge. Example: width 2, propX 0.5 and value 1 give width 1 starting 0.5 in.
	/// </summary>
	public void SetFG(Texture m_FG, float propX, float propY, ANCHOR_X a_anchorX = ANCHOR_X.LEFT, ANCHOR_Y a_anchorY = ANCHOR_Y.BOTTOM)
	{
		Vector3[] vertices = meshFilter.sharedMesh.vertices;
		m_bottomLeftAnchor = Vector3.zero + meshFilter.sharedMesh.vertices[0];
		
		Debug.Log(" m_bottomleftanchor " + m_bottomLeftAnchor);
		
		float m_tileHeight = (vertices[1].y - vertices[0].y) * propY;
		// This equals propY, e.g. propY=0.5 gives 0.5. A prop of zero makes StretchTexture divide by zero.
		m_tileY = m_tileHeight / (vertices[1].y - vertices[0].y);
		
		float m_tileWidth = (vertices[2].x - vertices[0].x) * propX;
		m_tileX = m_tileWidth / (vertices[2].x - vertices[0].x);
		
		 float x = vertices[0].x + (vertices[2].x - vertices[0].x - m_tileWidth) * (int)a_anchorX/2;
		 float y = vertices[0].y + (vertices[1].y - vertices[0].y - m_tileHeight) * (int)a_anchorY/2;
		
		vertices[0] = new Vector3(x, y, vertices[0].z); 	
		vertices[1].y = vertices[2].y = vertices[0].y + m_tileHeight;
		vertices[3].y = vertices[0].y;
		vertices[2].x = vertices[3].x = vertices[0].x + m_tileWidth;	
		vertices[1].x = vertices[0].x;
		
		Debug.Log(vertices[0] + " " + vertices[1] + " " + vertices[2] + " " + vertices[3] + " ");
		
		meshFilter.sharedMesh.vertices = vertices;	
	}
	
	/// <summary>
	/// Undoes SetFG from the saved bottom-left corner by dividing the size by the saved
	/// proportions, so width 1 at m_tileX 0.5 returns to 2. The proportions are reset to 1 either
	/// way.
	/// </summary>
	public void StretchTexture()
	{
		if(m_tileY != 1 || m_tileX != 1)
		{
			Vector3[] vertices = meshFilter.sharedMesh.vertices;
			float width = vertices[2].x - vertices[0].x; 
			float height = vertices[1].y - vertices[0].y;
			
			vertices[0] = m_bottomLeftAnchor;
			vertices[1].y = vertices[0].y + height/m_tileY;
			vertices[2].y = vertices[1].y;
			vertices[3].y = vertices[0].y;
			vertices[1].x = vertices[0].x;
			vertices[2].x = vertices[0].x + width/m_tileX;
			vertices[3].x = vertices[2].x;
			
			meshFilter.sharedMesh.vertices = vertices;
		}
		m_tileX = 1;
		m_tileY = 1;
	}
	
	public void SetForeGroundTextureWithProportions(Texture a_texture, float a_propX = 1, float a_propY = 1, ANCHOR_X a_anchorX = ANCHOR_X.LEFT, ANCHOR_Y a_anchorY = ANCHOR_Y.BOTTOM)
	{
		renderer.enabled = true;
		if(a_texture != null && a_texture != m_texture)
		{
			Debug.Log(a_texture.name);
			
			m_texture = a_texture;
			renderer.material.mainTexture = m_texture;
		}

		// Shrinks only a full-size quad, so repeated calls don't compound the shrink.
		if(m_tileX == 1 && m_tileY == 1)
			SetFG(a_texture, a_propX, a_propY, a_anchorX, a_anchorY);
	}
	
	public void SetTexture(Texture a_texture)
	{
		renderer.enabled = true;
		if(a_texture != null && a_texture != m_texture)
		{
			m_texture = a_texture;
			renderer.material.mainTexture = m_texture;
		}
		
		//resize the tile if it already has a proportion. It needs some update to avoid the whole texture fit it.
		if(m_tileX != 1 || m_tileY != 1)
			StretchTexture();
	}

	#endregion

	/// <summary>
	/// Counts files directly in the folder, not in subfolders, whose extension contains "mp3".
	/// </summary>
	public static long DirCount(DirectoryInfo d) 
	{   
    	long i = 0;

    	FileInfo[] fis = d.GetFiles();
    	foreach (FileInfo fi in fis) 
    	{      
			if(fi.Extension.Contains("mp3"))
				i++;
    	}
   		return i;
	}

	public void SetVisible(bool a_visible)
	{
		renderer.enabled = a_visible;
	}
	#endregion
}
