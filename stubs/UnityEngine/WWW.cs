// Engine stand-in: plays the part of the game engine (Unity 4.x API) for the game's scripts.
// Area: WWW and WWWForm: real HTTP through HttpClient (file:// URLs read the file). The environment variable
// UNITY_HOST_MAP ("host=address:port,host2=address") sends a host's requests to an address on this machine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
namespace UnityEngine
{
    /// <summary>
    /// Each WWW starts its request on a thread-pool task as soon as it is built, filling bytes,
    /// error and responseHeaders there and setting isDone last; s_pending counts requests still
    /// running. WWWForm builds the body and the Content-Type header that the form constructor
    /// passes on.
    /// </summary>
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
    public class WWW : IDisposable {
        static readonly HttpClient s_client = new HttpClient();
        internal static int s_pending;
        readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
        volatile bool m_done;
        public string error, url;
        public byte[] bytes;
        public float uploadProgress;
        public AudioClip audioClip; public AssetBundle assetBundle;
        public Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
        public ThreadPriority threadPriority = ThreadPriority.Normal;

        public WWW(string u) : this(u, null, (Dictionary<string, string>)null) {}
        public WWW(string u, WWWForm f) : this(u, f.data, Headers(f.headers)) {}
        public WWW(string u, byte[] d) : this(u, d, (Dictionary<string, string>)null) {}
        public WWW(string u, byte[] d, Hashtable h) : this(u, d, Headers(h)) {}
        public WWW(string u, byte[] d, Dictionary<string, string> h) {
            url = u;
            Interlocked.Increment(ref s_pending);
            Task.Run(() => Fetch(d, h ?? new Dictionary<string, string>()));
        }
        static Dictionary<string, string> Headers(Hashtable h) {
            var r = new Dictionary<string, string>();
            if (h != null) foreach (DictionaryEntry e in h) r[e.Key.ToString()] = e.Value?.ToString();
            return r;
        }

        async Task Fetch(byte[] data, Dictionary<string, string> headers) {
            try {
                if (url.StartsWith("file://")) {
                    string path = new Uri(url).LocalPath;
                    if (File.Exists(path)) bytes = File.ReadAllBytes(path); else error = "Couldn't open file " + path;
                    return;
                }
                var req = new HttpRequestMessage(data == null ? HttpMethod.Get : HttpMethod.Post, MapHost(url));
                req.Headers.Host = new Uri(url).Authority;
                if (data != null) req.Content = new ByteArrayContent(data);
                if (data != null && !headers.ContainsKey("Content-Type")) headers["Content-Type"] = "application/x-www-form-urlencoded";
                foreach (var h in headers)
                    if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) { if (req.Content != null) req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value); }
                    else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using HttpResponseMessage res = await s_client.SendAsync(req, m_cancel.Token);
                bytes = await res.Content.ReadAsByteArrayAsync(m_cancel.Token);
                var rh = new Dictionary<string, string> { ["STATUS"] = "HTTP/" + res.Version + " " + (int)res.StatusCode + " " + res.ReasonPhrase };
                foreach (var h in res.Headers) rh[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                foreach (var h in res.Content.Headers) rh[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                responseHeaders = rh;
                if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
            } catch (Exception e) {
                error = e is OperationCanceledException ? "aborted" : e.InnerException?.Message ?? e.Message;
            } finally {
                m_done = true;
                Interlocked.Decrement(ref s_pending);
            }
        }
        // UNITY_HOST_MAP: comma-separated "host=address[:port]" (or "host:port=..."); the matching request goes there
        // (its Host header still names the host, as with an entry in a hosts file).
        static string MapHost(string u) {
            var b = new UriBuilder(u);
            foreach (string pair in (Environment.GetEnvironmentVariable("UNITY_HOST_MAP") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries)) {
                string[] kv = pair.Trim().Split('=', 2);
                if (kv.Length != 2 || !(kv[0].Equals(b.Host, StringComparison.OrdinalIgnoreCase) || kv[0].Equals(b.Host + ":" + b.Port, StringComparison.OrdinalIgnoreCase))) continue;
                string[] to = kv[1].Trim().Split(':');
                b.Host = to[0];
                if (to.Length > 1) b.Port = int.Parse(to[1]);
                return b.Uri.ToString();
            }
            return u;
        }

        public bool isDone { get { return m_done; } }
        /// <summary>
        /// Progress is only 0 or 1 in this stub, unlike Unity, which reports the fraction
        /// downloaded so far.
        /// </summary>
        public float progress { get { return m_done ? 1f : 0f; } }
        public int bytesDownloaded { get { return bytes?.Length ?? 0; } }
        public string text { get { return m_done && bytes != null ? Encoding.UTF8.GetString(bytes) : ""; } }
        public Texture2D texture { get { var t = new Texture2D(2, 2); LoadImageIntoTexture(t); return t; } }
        public Texture2D textureNonReadable { get { return texture; } }
        public void LoadImageIntoTexture(Texture2D t) { if (m_done && bytes != null) t.LoadImage(bytes); }
        /// <summary>
        /// This returns the audioClip field, which nothing here sets, so it gives null, unlike
        /// Unity, which builds a clip from the downloaded data.
        /// </summary>
        public AudioClip GetAudioClip(bool t) { return audioClip; }
        public AudioClip GetAudioClip(bool t, bool s) { return audioClip; }
        public void Dispose() { m_cancel.Cancel(); }

        public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
        public static string EscapeURL(string s, Encoding e) { return System.Web.HttpUtility.UrlEncode(s, e); }
        public static string UnEscapeURL(string s) { return System.Web.HttpUtility.UrlDecode(s); }
        /// <summary>
        /// The version is ignored and nothing is cached in this stub, unlike Unity, which keeps a
        /// versioned copy in its cache.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string u, int v) { return new WWW(u); }
    }
    public class WWWForm {
        readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
        readonly List<(string name, byte[] data, string file, string mime)> m_files = new List<(string, byte[], string, string)>();
        readonly string m_boundary = "----UnityForm" + Guid.NewGuid().ToString("N");
        public WWWForm() {}
        public void AddField(string n, string v) { m_fields.Add(new KeyValuePair<string, string>(n, v ?? "")); }
        public void AddField(string n, int v) { AddField(n, v.ToString()); }
        public void AddField(string n, string v, Encoding e) { AddField(n, v); }
        public void AddBinaryData(string n, byte[] d) { AddBinaryData(n, d, null, null); }
        public void AddBinaryData(string n, byte[] d, string f) { AddBinaryData(n, d, f, null); }
        public void AddBinaryData(string n, byte[] d, string f, string m) { m_files.Add((n, d, f ?? n + ".dat", m ?? "application/octet-stream")); }
        // Fields only: urlencoded; with binary data: multipart/form-data.
        public Hashtable headers { get { return new Hashtable { ["Content-Type"] = m_files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=\"" + m_boundary + "\"" }; } }
        public byte[] data {
            get {
                if (m_files.Count == 0) {
                    var parts = m_fields.ConvertAll(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value));
                    return Encoding.UTF8.GetBytes(string.Join("&", parts));
                }
                var ms = new MemoryStream();
                void W(string s) { byte[] b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                foreach (var f in m_fields) W("--" + m_boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\nContent-Type: text/plain; charset=\"utf-8\"\r\n\r\n" + f.Value + "\r\n");
                foreach (var f in m_files) { W("--" + m_boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"; filename=\"" + f.file + "\"\r\nContent-Type: " + f.mime + "\r\n\r\n"); ms.Write(f.data, 0, f.data.Length); W("\r\n"); }
                W("--" + m_boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }
}
