/*
 * Covers three parts of the framework layer, each in its own test: the text table's language
 * switching, `MEServerDialog.computeCommand` posting a multipart form to a local `TcpListener`,
 * and `MEProfile` being saved and reloaded through `PlayerPrefs`. For the post, `Send` starts the
 * command and pumps engine frames until the callback fires. Meanwhile `AnswerOnce`, on a
 * background task, reads one whole request, answers it and returns its `Content-Type` and body.
 * `MultipartFields` splits that body into named fields, and `Md5` rebuilds the hashes the client
 * is expected to send.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using BulkyPix.Unity;
using UnityEngine;
using Xunit;

// The engine stand-in's scene is global: these tests reset it and share the engine tests' collection.
[Collection("engine")]
public class FrameworkTests
{
	/// <summary>
	/// Lowercase hex of the MD5 of the UTF-8 bytes, the form in which the client is expected to
	/// send `pwd` and `hash`.
	/// </summary>
	static string Md5(string s) { return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant(); }

	[Fact]
	public void TextTableFollowsTheLanguage()
	{
		// The `finally` puts the table back on fr even when an assertion fails, so later tests
		// read the language they expect.
		try
		{
			UTextManager.SetLanguage("fr");
			Assert.Equal("Chargement", UTextManager.GetText("txt__Loading"));
			UTextManager.SetLanguage("en");
			Assert.Equal("en", UTextManager.CurrentLanguage.code2);
			Assert.Equal("Loading", UTextManager.GetText("txt__Loading"));
			// A key missing from the table comes back wrapped in '@' characters, not as an empty
			// string.
			Assert.Equal("@txt__NotInTheTable@", UTextManager.GetText("txt__NotInTheTable"));
		}
		finally { UTextManager.SetLanguage("fr"); }
	}

	// Answers one HTTP request on a_listener with a_answer; returns the request's Content-Type and body (Latin-1).
	static async Task<string[]> AnswerOnce(TcpListener a_listener, string a_answer)
	{
		using TcpClient client = await a_listener.AcceptTcpClientAsync();
		NetworkStream stream = client.GetStream();
		List<byte> data = new List<byte>();
		byte[] buffer = new byte[65536];
		int headerEnd = -1, length = 0;
		// The loop keeps reading until the blank line after the headers has been seen and the body
		// is complete. For example, with the blank line at 100 and a Content-Length of 50, it
		// stops at 154 bytes. A read of 0 bytes (connection closed) ends it early.
		while (headerEnd < 0 || data.Count < headerEnd + 4 + length)
		{
			int n = await stream.ReadAsync(buffer, 0, buffer.Length);
			if (n == 0) break;
			data.AddRange(new ArraySegment<byte>(buffer, 0, n));
			// Latin-1 maps each byte to exactly one character, so character offsets equal byte
			// offsets and the file's raw bytes can be compared as text.
			string head = Encoding.Latin1.GetString(data.ToArray());
			headerEnd = head.IndexOf("\r\n\r\n");
			// The length is parsed again on each pass, since the header may arrive across several
			// reads.
			Match m = Regex.Match(head, @"Content-Length:\s*(\d+)", RegexOptions.IgnoreCase);
			if (m.Success) length = int.Parse(m.Groups[1].Value);
		}
		string request = Encoding.Latin1.GetString(data.ToArray());
		byte[] answer = Encoding.UTF8.GetBytes(a_answer);
		// Connection: close and an exact Content-Length let the client know where the answer ends.
		await stream.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nConnection: close\r\nContent-Length: " + answer.Length + "\r\n\r\n"));
		await stream.WriteAsync(answer);
		// Returns the request's Content-Type value and everything after the first blank line.
		return new[] { Regex.Match(request, @"Content-Type:\s*([^\r\n]+)", RegexOptions.IgnoreCase).Groups[1].Value, request.Substring(headerEnd + 4) };
	}

	static Dictionary<string, string> MultipartFields(string a_contentType, string a_body)
	{
		Dictionary<string, string> fields = new Dictionary<string, string>();
		// The boundary comes from the `Content-Type`, quoted or not; in the body each part is
		// preceded by "--" plus that boundary.
		string boundary = "--" + Regex.Match(a_contentType, "boundary=\"?([^\";]+)").Groups[1].Value;
		foreach (string part in a_body.Split(boundary))
		{
			// A part's headers end at its first blank line. The preamble and the closing "--"
			// piece have no name and are skipped.
			int sep = part.IndexOf("\r\n\r\n");
			Match name = Regex.Match(part, "name=\"?([^\";\r\n]+)");
			if (sep >= 0 && name.Success)
				fields[name.Groups[1].Value] = part.Substring(sep + 4, part.Length - sep - 6);
		}
		return fields;
	}

	/// <summary>
	/// Starts the command, then runs engine frames every 5 ms until the callback sets the result,
	/// giving up after 20 s and returning null.
	/// </summary>
	static MEHttpConnection Send(Dictionary<string, string> a_params, Dictionary<string, bool> a_md5, Dictionary<string, byte[]> a_files)
	{
		MEHttpConnection result = null;
		MEServerDialog.Instance.computeCommand("update_chicken_picture", c => result = c, a_params, a_md5, a_files);
		Stopwatch watch = Stopwatch.StartNew();
		while (result == null && watch.Elapsed.TotalSeconds < 20)
		{
			EngineLoop.Frame();
			Thread.Sleep(5);
		}
		return result;
	}

	[Fact]
	public void ComputeCommandPostsTheFieldsAndCallsBack()
	{
		EngineLoop.Reset();
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		// Port 0 lets the system choose a free port, which is read back here.
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		// The game's server host is mapped to the listener's port, so the client's request reaches
		// this test.
		Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "dev.game-server.example=127.0.0.1:" + port);
		try
		{
			// An `MEngine` object exists before the command is sent.
			new GameObject("MEngine").AddComponent<MEngine>();
			MEServerDialog.m_sessid = "S42";
			// The single answer is served on a background task while the main thread pumps frames
			// in `Send`.
			Task<string[]> server = Task.Run(() => AnswerOnce(listener, "12\u0002ok"));
			byte[] png = { 0x89, 0x50, 0x4E, 0x47, 0x00, 0xFF };
			// `pwd` is flagged true in the MD5 map and is checked below as the MD5 of its value.
			// `id_chicken` is flagged false and arrives as it was given.
			MEHttpConnection done = Send(
				new Dictionary<string, string> { { "id_chicken", "7" }, { "pwd", "secret" } },
				new Dictionary<string, bool> { { "id_chicken", false }, { "pwd", true } },
				new Dictionary<string, byte[]> { { "chicken_png", png } });

			Assert.Equal(MEHTTP_STATE_t.DONE, done.connexionState);
			Assert.Equal("12\u0002ok", done.m_result);
			string[] request = server.Result;
			Dictionary<string, string> fields = MultipartFields(request[0], request[1]);
			Assert.Equal("update_chicken_picture", fields["command"]);
			Assert.Equal("S42", fields["sessid"]);
			Assert.Equal("7", fields["id_chicken"]);
			Assert.Equal(Md5("secret"), fields["pwd"]);
			Assert.Equal(Encoding.Latin1.GetString(png), fields["chicken_png"]);
			// `hash` is the MD5 of the command, the session id and `MEServerDialog.m_hash_key`
			// joined in that order.
			Assert.Equal(Md5("update_chicken_picture" + "S42" + MEServerDialog.m_hash_key), fields["hash"]);

			// With the listener stopped, the second send cannot connect: it ends in `ERROR` with a
			// non-empty error text.
			listener.Stop();
			MEHttpConnection failed = Send(new Dictionary<string, string>(), null, null);
			Assert.Equal(MEHTTP_STATE_t.ERROR, failed.connexionState);
			Assert.False(string.IsNullOrEmpty(failed.connexionError));
		}
		finally
		{
			// `Stop` runs again here so a failure before the second send still frees the port. The
			// session and the host map are cleared for other tests.
			listener.Stop();
			MEServerDialog.m_sessid = string.Empty;
			Environment.SetEnvironmentVariable("UNITY_HOST_MAP", null);
			EngineLoop.Reset();
		}
	}

	// As the game reaches it: MEProfile.Instance on the MEngine object; the custom fields go through their own key list.
	[Fact]
	public void ProfileIsSavedAndReloadedThroughPlayerPrefs()
	{
		string dir = Path.Combine(Path.GetTempPath(), "framework-tests-" + Path.GetRandomFileName());
		try
		{
			PlayerPrefs.SaveFolder = dir;
			EngineLoop.Reset();
			GameObject engine = new GameObject("MEngine");
			engine.AddComponent<MEngine>();
			MEProfile.Money = 1234;
			MEProfile.SetCustom("tuto", "done");
			MEProfile.SetCustom("region", "eu");
			// `Save` comes before the engine object is destroyed; the new `MEngine` reloads money
			// and both custom fields from the same folder.
			MEProfile.Save();

			UnityEngine.Object.DestroyImmediate(engine);
			new GameObject("MEngine").AddComponent<MEngine>();
			Assert.Equal(1234, MEProfile.Money);
			Assert.Equal("done", MEProfile.GetCustom("tuto"));
			Assert.Equal("eu", MEProfile.GetCustom("region"));
		}
		finally
		{
			EngineLoop.Reset();
			PlayerPrefs.SaveFolder = null;
			// The temporary save folder is removed once the folder setting is cleared.
			if (Directory.Exists(dir)) Directory.Delete(dir, true);
		}
	}
}
