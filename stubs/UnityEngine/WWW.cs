// Stand-in for UnityEngine.WWW: reads a local file (a plain path or a file:// URL) at once but,
// as the player's loads do, reports it done from the next frame only; or
// fetches an http(s) URL in the background with HttpClient; a coroutine yielding it resumes when
// it is done. assetBundle reads the result as a bundle file (AssetText format).
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Http = new HttpClient();

        readonly string m_Url;
        byte[] m_Bytes;
        string m_Error;
        Task m_Task;
        AssetBundle m_Bundle;
        bool m_BundleRead;
        int m_DoneFrame;

        public WWW(string url)
        {
            m_Url = url;
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                m_Task = Fetch(url);
                return;
            }
            m_DoneFrame = Time.frameCount + 1;
            string path = url;
            if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) path = Uri.UnescapeDataString(path.Substring(7));
            try { m_Bytes = File.ReadAllBytes(path); }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                m_Error = "Couldn't open file " + path;
            }
        }

        async Task Fetch(string url)
        {
            try
            {
                using (HttpResponseMessage r = await s_Http.GetAsync(url).ConfigureAwait(false))
                {
                    byte[] body = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!r.IsSuccessStatusCode) m_Error = (int)r.StatusCode + " " + r.ReasonPhrase;
                    m_Bytes = body;
                }
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
        }

        public string url { get { return m_Url; } }
        public bool isDone { get { return m_Task == null ? Time.frameCount >= m_DoneFrame : m_Task.IsCompleted; } }
        public float progress { get { return isDone ? 1f : 0f; } }
        public override bool keepWaiting { get { return !isDone; } }

        public string error { get { return isDone ? m_Error : null; } }
        public byte[] bytes { get { return isDone && m_Bytes != null ? m_Bytes : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        /// <summary>The downloaded bundle, read once; null when the download failed.</summary>
        public AssetBundle assetBundle
        {
            get
            {
                if (!m_BundleRead && isDone && m_Error == null)
                {
                    m_BundleRead = true;
                    string name = m_Url.Replace('\\', '/');
                    m_Bundle = AssetBundle.FromText(Encoding.UTF8.GetString(m_Bytes), name);
                }
                return m_Bundle;
            }
        }

        public void Dispose() { }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
        public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }
    }
}
