// Stand-in for UnityEngine.WWW (Unity engine, not available here): a download a coroutine can
// yield on. file:// urls read the file, http(s):// urls use HttpClient off the host loop's thread,
// any other url is an error. error is null when the download worked, else a message (a missing
// file, a failed connection, a non-success status such as "404 Not Found").
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient s_Client = new HttpClient();
        readonly object m_Lock = new object();
        volatile bool m_Done;
        volatile float m_Progress;
        byte[] m_Bytes = new byte[0];
        string m_Error;

        public WWW(string url)
        {
            url = url ?? string.Empty;
            Uri uri;
            bool parsed = Uri.TryCreate(url, UriKind.Absolute, out uri);
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                // file:///abs/path; a "file://relative/path" form names a path, not a host.
                var path = parsed && uri.IsFile && string.IsNullOrEmpty(uri.Host) ? uri.LocalPath : Uri.UnescapeDataString(url.Substring(7));
                try { Finish(File.ReadAllBytes(path), null); }
                catch (Exception e) { Finish(null, e.Message); }
            }
            else if (parsed && (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)))
                Task.Run(() => Fetch(uri));
            else
                Finish(null, "Unsupported URL: " + url);
        }

        async Task Fetch(Uri uri)
        {
            try
            {
                using (var response = await s_Client.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead))
                using (var stream = await response.Content.ReadAsStreamAsync())
                {
                    long? length = response.Content.Headers.ContentLength;
                    var data = new MemoryStream();
                    var buffer = new byte[81920];
                    int n;
                    while ((n = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                    {
                        data.Write(buffer, 0, n);
                        if (length > 0)
                            m_Progress = Math.Min(0.99f, (float)data.Length / length.Value);
                    }
                    Finish(data.ToArray(), response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
                }
            }
            catch (Exception e) { Finish(null, e.Message); }
        }

        void Finish(byte[] bytes, string error)
        {
            lock (m_Lock)
            {
                m_Bytes = bytes ?? new byte[0];
                m_Error = error;
            }
            m_Progress = 1f;
            m_Done = true;
        }

        public bool isDone { get { return m_Done; } }
        public override bool keepWaiting { get { return !m_Done; } }
        /// <summary>0..1; 1 when done.</summary>
        public float progress { get { return m_Progress; } }
        public string error { get { lock (m_Lock) return m_Error; } }
        public byte[] bytes { get { lock (m_Lock) return m_Bytes; } }

        /// <summary>The bytes as UTF-8 (a byte order mark dropped).</summary>
        public string text
        {
            get
            {
                var b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        /// <summary>A new texture sized from the downloaded image.</summary>
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        /// <summary>URL-escapes s as Unity does: spaces as '+', other reserved bytes as lower-case %xx.</summary>
        public static string EscapeURL(string s) { return HttpUtility.UrlEncode(s); }
    }
}
