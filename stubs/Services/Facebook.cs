// Stands in for the Facebook SDK for Unity (FB, FBResult, FacebookDelegate, the Facebook namespace types):
// a plain sign-in. Login signs in the local user named by the settings FB_USER_ID and FB_USER_NAME
// (environment variables), and fails when FB_USER_ID is not set. API("me") answers that user as JSON, the
// friends query answers the friends listed in FB_FRIENDS ("id=name;id=name", none when not set), and the
// app requests and posts are recorded, logged and answered empty. Answers come back at once.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public delegate void FacebookDelegate(FBResult result);
public delegate void InitDelegate();

public class FBResult
{
	public FBResult(string text, string error) { Text = text; Error = error; }
	public string Error { get; }
	public string Text { get; }
}

public sealed class FB : ScriptableObject
{
	static string s_userId, s_userName;

	/// <summary>The messages of the app requests sent, in order.</summary>
	public static readonly List<string> appRequests = new List<string>();
	/// <summary>The posts sent (path and fields), in order.</summary>
	public static readonly List<KeyValuePair<string, WWWForm>> posts = new List<KeyValuePair<string, WWWForm>>();

	public static bool IsLoggedIn { get { return s_userId != null; } }
	public static string AccessToken { get; private set; }

	public static void Init(InitDelegate onInitComplete)
	{
		if (onInitComplete != null)
			onInitComplete();
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		string id = Environment.GetEnvironmentVariable("FB_USER_ID");
		FBResult result;
		if (string.IsNullOrEmpty(id))
			result = new FBResult("", "No Facebook user: FB_USER_ID is not set");
		else
		{
			s_userId = id;
			s_userName = Environment.GetEnvironmentVariable("FB_USER_NAME") ?? "";
			AccessToken = Guid.NewGuid().ToString("N");
			result = new FBResult("", null);
		}
		if (callback != null)
			callback(result);
	}

	public static void Logout()
	{
		s_userId = s_userName = AccessToken = null;
	}

	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback = null, WWWForm formData = null)
	{
		FBResult result;
		if (!IsLoggedIn)
			result = new FBResult("", "Not logged in");
		else if (method == Facebook.HttpMethod.POST)
		{
			posts.Add(new KeyValuePair<string, WWWForm>(query, formData));
			Debug.Log("Facebook: posted " + query + (formData != null ? " " + System.Text.Encoding.UTF8.GetString(formData.data) : ""));
			result = new FBResult("", null);
		}
		else if (query == "me")
			result = new FBResult(JsonSerializer.Serialize(new Dictionary<string, string> { { "id", s_userId }, { "name", s_userName } }), null);
		else if (query.StartsWith("fql"))
			result = new FBResult(JsonSerializer.Serialize(new Dictionary<string, object> { { "data", Friends() } }), null);
		else
			result = new FBResult("", "Unknown query: " + query);
		if (callback != null)
			callback(result);
	}

	static List<Dictionary<string, string>> Friends()
	{
		List<Dictionary<string, string>> friends = new List<Dictionary<string, string>>();
		foreach (string friend in (Environment.GetEnvironmentVariable("FB_FRIENDS") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] idName = friend.Split('=', 2);
			friends.Add(new Dictionary<string, string> { { "uid", idName[0] }, { "name", idName.Length > 1 ? idName[1] : "" } });
		}
		return friends;
	}

	public static void AppRequest(string message)
	{
		appRequests.Add(message);
		Debug.Log("Facebook: app request \"" + message + "\"");
	}

	/// <summary>The SDK's loader: a platform's subclass names the component that plays the SDK.</summary>
	public abstract class CompiledFacebookLoader : MonoBehaviour
	{
		protected abstract Facebook.IFacebook fb { get; }
	}
}

namespace Facebook
{
	public enum HttpMethod { GET, POST, DELETE }

	public interface IFacebook {}

	public class IOSFacebook : MonoBehaviour, IFacebook {}

	/// <summary>Named in Region.cs only under a define this build leaves out.</summary>
	public class FacebookComponent {}

	/// <summary>The SDK's components live on one object, made on first use.</summary>
	public static class FBComponentFactory
	{
		public static T GetComponent<T>() where T : MonoBehaviour
		{
			GameObject go = GameObject.Find("UnityFacebookSDKPlugin");
			if (go == null)
				go = new GameObject("UnityFacebookSDKPlugin");
			T component = go.GetComponent<T>();
			return component != null ? component : go.AddComponent<T>();
		}
	}
}
