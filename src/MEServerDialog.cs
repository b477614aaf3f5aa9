/*
 * Sends each command as a form POST and hands the answer to a callback. computeCommand builds the
 * fields: the command, the shared static session id, the caller's parameters (each optionally
 * MD5-hashed), any files, and a closing hash of command, session id and hash key. It then runs
 * WaitAnswer on a coroutine of the instance found on MEngine's object, or added there. WaitAnswer
 * fills a MEHttpConnection when the request ends.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

//! Transport of every server command: a POST to MEngine's server URL (fields: see the README's server section)
public class MEServerDialog : MonoBehaviour
{
	public static string m_sessid = string.Empty;	//! session id given by the login
	public static string m_hash_key = string.Empty;	//! set per platform by CFMain

	protected static MEServerDialog m_instance = null;
	public static MEServerDialog Instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = MEngine.Instance.GetComponent<MEServerDialog>();
			}
			if(m_instance == null)
			{
				m_instance = MEngine.Instance.gameObject.AddComponent<MEServerDialog>();
			}
			return m_instance;
		}
	}

	public void computeCommand(string a_command, Action<MEHttpConnection> a_callback, Dictionary<string, string> a_params = null, Dictionary<string, bool> a_md5Fields = null, Dictionary<string, byte[]> a_files = null)
	{
		WWWForm form = new WWWForm();
		form.AddField("command", a_command);
		form.AddField("sessid", m_sessid);

		if(a_params != null)
		{
			foreach(KeyValuePair<string, string> param in a_params)
			{
				bool md5 = false;
				// A field with no entry in a_md5Fields leaves md5 false and is sent as given.
				if(a_md5Fields != null)
					a_md5Fields.TryGetValue(param.Key, out md5);
				form.AddField(param.Key, md5 ? MD5Hex(param.Value) : param.Value);
			}
		}

		if(a_files != null)
		{
			foreach(KeyValuePair<string, byte[]> file in a_files)
			{
				form.AddBinaryData(file.Key, file.Value);
			}
		}

		// The hash covers only the command, the session id and the key, not the parameters or
		// files.
		form.AddField("hash", MD5Hex(a_command + m_sessid + m_hash_key));

		StartCoroutine(WaitAnswer(new WWW(MEngine.Instance.getServerUrl(), form), a_callback));
	}

	IEnumerator WaitAnswer(WWW a_www, Action<MEHttpConnection> a_callback)
	{
		MEHttpConnection connection = new MEHttpConnection();
		connection.connexionState = MEHTTP_STATE_t.LOADING;

		yield return a_www;

		// The body is kept even on error, so the callback can still read any text the server sent.
		connection.m_result = a_www.text;
		if(string.IsNullOrEmpty(a_www.error))
		{
			connection.connexionState = MEHTTP_STATE_t.DONE;
		}
		else
		{
			connection.connexionState = MEHTTP_STATE_t.ERROR;
			connection.connexionError = a_www.error;
		}

		// With a null callback the command is sent and its answer is dropped.
		if(a_callback != null)
			a_callback(connection);
	}

	static string MD5Hex(string a_value)
	{
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(a_value));
		// Lowercase hex: 32 characters for the 16-byte digest.
		return Convert.ToHexString(hash).ToLowerInvariant();
	}
}
