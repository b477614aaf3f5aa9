/*
 * Draws textures in immediate mode by reusing a pool of GUITexture children. Begin rewinds the
 * pool, and each DrawTexture call takes the next child, creating a new one when the pool runs out,
 * and places it. End disables the children not used in that pass. EndGUI runs End and then Begin
 * once at the end of the frame, and the started flag blocks further scheduling until Begin clears
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TexturePool : MonoBehaviour
{
	public static TexturePool Last;

	List<GUITexture> Textures;
	int TexturePosition;

	void Awake()
	{
		Textures = new List<GUITexture>();
		Last = this;

		Begin();
	}

	public void Begin()
	{
		started = false;
		TexturePosition = 0;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		transform.localRotation = Quaternion.identity;
	}

	GUITexture GetTexture()
	{
		if (TexturePosition >= Textures.Count)
		{
			GameObject obj = new GameObject();
			obj.transform.parent = transform;
			obj.transform.localPosition = new Vector3(0.5f,0.5f, 0f);
			obj.transform.localScale = new Vector3(0,0,1);
			obj.transform.localRotation = Quaternion.identity;
			Textures.Add(obj.AddComponent<GUITexture>());

		}
		GUITexture texture = Textures[TexturePosition];
		texture.enabled = true;
		texture.transform.localPosition = new Vector3(0.5f,0.5f, TexturePosition);
		TexturePosition ++;
		return texture;
	}

	public void DrawTexture(Texture2D tex, Rect r, Color col)
	{
		if (tex == null)
			return;

		GUITexture texture = GetTexture();
		// Converts a top-left GUI rect to an inset from the screen centre with y pointing up: on
		// an 800x600 screen, r=(100,50,200,100) gives x=-300 and y=300-100-50=150.
		texture.pixelInset = new Rect(r.x - (Screen.width*0.5f), (Screen.height*0.5f) - (r.height) - r.y, r.width, r.height);
		texture.texture = tex;
		texture.color = col;
	}

	public void End()
	{
		for (int i = TexturePosition; i < Textures.Count; i++)
		{
			Textures[i].enabled = false;
		}
		TexturePosition = 0;
	}

	bool started = false;

	public void EndGUI()
	{
		if (!started)
		{
			StartCoroutine(EndGUIThread());
		}
	}

	public IEnumerator EndGUIThread()
	{
		started = true;
		yield return new WaitForEndOfFrame();
		End();
		Begin();
	}

}
