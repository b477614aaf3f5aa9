using UnityEngine;
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

//! Screen helpers, hex decoding and the symmetric encryption of the saved password
public static class MEUtilities
{
	//! Physical screen size in pixels
	public static Vector2 GetResolution()
	{
		return new Vector2(Screen.width, Screen.height);
	}

	public static Vector2 GetScreenCenter()
	{
		return GetResolution() * 0.5f;
	}

	//! Biggest rect with the reference's aspect ratio, centred on the screen
	public static Rect GetSafeFrame(Vector2 a_reference)
	{
		Vector2 res = GetResolution();
		float scale = Mathf.Min(res.x / a_reference.x, res.y / a_reference.y);
		float width = a_reference.x * scale;
		float height = a_reference.y * scale;
		return new Rect((res.x - width) * 0.5f, (res.y - height) * 0.5f, width, height);
	}

	//! Diagonal in inches of a_size pixels at a_dpi
	public static float GetScreenDiagonal(Vector2 a_size, int a_dpi)
	{
		return Mathf.Sqrt(a_size.x * a_size.x + a_size.y * a_size.y) / a_dpi;
	}

	//! Rect given in the safe frame -> screen rect; LEFT/RIGHT stick to the screen's side, STRETCH widens by the side margins
	public static Rect ConvertRect(Rect a_rect, Vector2 a_resolution, Rect a_safeFrame, MEGUIAlign a_align)
	{
		float y = a_safeFrame.y + a_rect.y;
		switch(a_align)
		{
		case MEGUIAlign.LEFT:
			return new Rect(a_rect.x, y, a_rect.width, a_rect.height);
		case MEGUIAlign.RIGHT:
			return new Rect(a_resolution.x - (a_safeFrame.width - a_rect.x), y, a_rect.width, a_rect.height);
		case MEGUIAlign.STRETCH:
			return new Rect(a_rect.x, y, a_rect.width + a_resolution.x - a_safeFrame.width, a_rect.height);
		default:
			return new Rect(a_safeFrame.x + a_rect.x, y, a_rect.width, a_rect.height);
		}
	}

	//! "0aff.." -> bytes; null when the text is not hex
	public static byte[] HexStringDecode(string a_hex)
	{
		if(a_hex.Length % 2 != 0)
			return null;

		byte[] bytes = new byte[a_hex.Length / 2];
		for(int i = 0; i < bytes.Length; i++)
		{
			if(!byte.TryParse(a_hex.Substring(i * 2, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out bytes[i]))
				return null;
		}
		return bytes;
	}

	//! UTF-8 text -> Base64 of the cipher text; empty when the key is unusable
	public static string encryptMsg(string a_msg, byte[] a_key, byte[] a_iv, ENCRYPT_METHOD_t a_method, CipherMode a_mode)
	{
		try
		{
			using(ICryptoTransform transform = CreateAlgorithm(a_method, a_mode, a_key, a_iv, true))
			{
				byte[] data = Encoding.UTF8.GetBytes(a_msg);
				return Convert.ToBase64String(transform.TransformFinalBlock(data, 0, data.Length));
			}
		}
		catch(Exception e)
		{
			Debug.LogWarning("encryptMsg: " + e.Message);
			return string.Empty;
		}
	}

	//! Base64 of the cipher text -> UTF-8 text; empty when it cannot be decrypted
	public static string decryptMsg(string a_msg, byte[] a_key, byte[] a_iv, ENCRYPT_METHOD_t a_method, CipherMode a_mode)
	{
		try
		{
			using(ICryptoTransform transform = CreateAlgorithm(a_method, a_mode, a_key, a_iv, false))
			{
				byte[] data = Convert.FromBase64String(a_msg);
				return Encoding.UTF8.GetString(transform.TransformFinalBlock(data, 0, data.Length));
			}
		}
		catch(Exception e)
		{
			Debug.LogWarning("decryptMsg: " + e.Message);
			return string.Empty;
		}
	}

	static ICryptoTransform CreateAlgorithm(ENCRYPT_METHOD_t a_method, CipherMode a_mode, byte[] a_key, byte[] a_iv, bool a_encrypt)
	{
		SymmetricAlgorithm algorithm;
		switch(a_method)
		{
		case ENCRYPT_METHOD_t.DES:			algorithm = DES.Create(); break;
		case ENCRYPT_METHOD_t.TRIPLE_DES:	algorithm = TripleDES.Create(); break;
		default:							algorithm = Aes.Create(); break;
		}
		algorithm.Mode = a_mode;
		algorithm.Padding = PaddingMode.PKCS7;

		// The IV is one block: a longer one (the callers give the key) is cut to the block size
		byte[] iv = new byte[algorithm.BlockSize / 8];
		Array.Copy(a_iv, iv, Math.Min(a_iv.Length, iv.Length));

		return a_encrypt ? algorithm.CreateEncryptor(a_key, iv) : algorithm.CreateDecryptor(a_key, iv);
	}
}
