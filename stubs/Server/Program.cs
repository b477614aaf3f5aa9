// Stand-in for the game's HTTP server: listens on 127.0.0.1 only, reads the POST that MEServerDialog sends to
// command.php (urlencoded or multipart/form-data fields) and answers with the plain text body of GameServer.Handle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

static class Program
{
	public static void Main(string[] args)
	{
		int port = 8642;
		for (int i = 0; i + 1 < args.Length; i++)
			if (args[i] == "--port") port = int.Parse(args[i + 1]);
		HttpStandIn server = HttpStandIn.Start(port, new GameServer());
		Console.WriteLine("server stand-in listening on http://127.0.0.1:" + server.Port + "/command.php");
		Thread.Sleep(Timeout.Infinite);
	}
}

public class HttpStandIn
{
	TcpListener m_listener;
	GameServer m_game;
	public int Port { get { return ((IPEndPoint)m_listener.LocalEndpoint).Port; } }

	// Port 0 takes a free port.
	public static HttpStandIn Start(int port, GameServer game)
	{
		HttpStandIn s = new HttpStandIn { m_listener = new TcpListener(IPAddress.Loopback, port), m_game = game };
		s.m_listener.Start();
		new Thread(s.AcceptLoop) { IsBackground = true }.Start();
		return s;
	}

	public void Stop() { m_listener.Stop(); }

	void AcceptLoop()
	{
		while (true)
		{
			TcpClient client;
			try { client = m_listener.AcceptTcpClient(); } catch (Exception) { return; }
			new Thread(() => { try { Serve(client); } catch (IOException) { } catch (SocketException) { } finally { client.Close(); } }) { IsBackground = true }.Start();
		}
	}

	void Serve(TcpClient client)
	{
		NetworkStream net = client.GetStream();
		BufferedStream input = new BufferedStream(net);
		while (true)
		{
			string head = ReadHead(input);
			if (head == null) return;
			string[] lines = head.Split("\r\n");
			string[] start = lines[0].Split(' ');
			Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			for (int i = 1; i < lines.Length; i++)
			{
				int c = lines[i].IndexOf(':');
				if (c > 0) headers[lines[i].Substring(0, c).Trim()] = lines[i].Substring(c + 1).Trim();
			}
			byte[] body = ReadBody(input, headers);
			string path = start.Length > 1 ? start[1] : "/";
			int q = path.IndexOf('?');
			Dictionary<string, string> fields = new Dictionary<string, string>();
			if (q >= 0) ParseUrlEncoded(path.Substring(q + 1), fields);
			path = q >= 0 ? path.Substring(0, q) : path;
			headers.TryGetValue("Content-Type", out string type);
			type = type ?? "";
			if (type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase)) ParseMultipart(body, type, fields);
			else ParseUrlEncoded(Encoding.UTF8.GetString(body), fields);

			int status = 200;
			string answer = "";
			if (path.EndsWith("/command.php")) answer = m_game.Handle(fields);
			else status = 404;
			byte[] bytes = new UTF8Encoding(false).GetBytes(answer);
			string response = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + bytes.Length + "\r\n\r\n";
			net.Write(Encoding.ASCII.GetBytes(response));
			net.Write(bytes);
			if (headers.TryGetValue("Connection", out string conn) && conn.Equals("close", StringComparison.OrdinalIgnoreCase)) return;
		}
	}

	static string ReadHead(Stream s)
	{
		StringBuilder sb = new StringBuilder();
		while (true)
		{
			int b = s.ReadByte();
			if (b < 0) return null;
			sb.Append((char)b);
			if (sb.Length >= 4 && sb[sb.Length - 1] == '\n' && sb[sb.Length - 2] == '\r' && sb[sb.Length - 3] == '\n' && sb[sb.Length - 4] == '\r')
				return sb.ToString(0, sb.Length - 4);
		}
	}

	static string ReadLine(Stream s)
	{
		StringBuilder sb = new StringBuilder();
		int b;
		while ((b = s.ReadByte()) >= 0 && b != '\n') if (b != '\r') sb.Append((char)b);
		return sb.ToString();
	}

	static byte[] ReadBody(Stream s, Dictionary<string, string> headers)
	{
		MemoryStream body = new MemoryStream();
		if (headers.TryGetValue("Transfer-Encoding", out string te) && te.Contains("chunked", StringComparison.OrdinalIgnoreCase))
		{
			int size;
			while ((size = Convert.ToInt32(ReadLine(s).Split(';')[0].Trim(), 16)) > 0)
			{
				body.Write(ReadExactly(s, size));
				ReadLine(s);
			}
			while (ReadLine(s).Length > 0) { }
		}
		else if (headers.TryGetValue("Content-Length", out string len))
			body.Write(ReadExactly(s, int.Parse(len)));
		return body.ToArray();
	}

	static byte[] ReadExactly(Stream s, int count)
	{
		byte[] buffer = new byte[count];
		s.ReadExactly(buffer, 0, count);
		return buffer;
	}

	static void ParseUrlEncoded(string text, Dictionary<string, string> fields)
	{
		foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int e = pair.IndexOf('=');
			string key = WebUtility.UrlDecode(e < 0 ? pair : pair.Substring(0, e));
			fields[key] = e < 0 ? "" : WebUtility.UrlDecode(pair.Substring(e + 1));
		}
	}

	// Text parts become fields; file parts (a filename in their header) are read and left aside.
	static void ParseMultipart(byte[] body, string type, Dictionary<string, string> fields)
	{
		string boundary = null;
		foreach (string p in type.Split(';'))
			if (p.Trim().StartsWith("boundary=", StringComparison.OrdinalIgnoreCase)) boundary = p.Trim().Substring(9).Trim('"');
		if (boundary == null) return;
		string raw = Encoding.Latin1.GetString(body);
		foreach (string part in raw.Split("--" + boundary))
		{
			int end = part.IndexOf("\r\n\r\n");
			if (end < 0) continue;
			string partHead = part.Substring(0, end);
			string content = part.Substring(end + 4);
			if (content.EndsWith("\r\n")) content = content.Substring(0, content.Length - 2);
			string name = Param(partHead, "name");
			if (name == null || Param(partHead, "filename") != null) continue;
			fields[name] = Encoding.UTF8.GetString(Encoding.Latin1.GetBytes(content));
		}
	}

	static string Param(string head, string key)
	{
		foreach (string p in head.Replace("\r\n", ";").Split(';'))
		{
			string t = p.Trim();
			if (t.StartsWith(key + "=", StringComparison.OrdinalIgnoreCase)) return t.Substring(key.Length + 1).Trim('"');
		}
		return null;
	}
}
