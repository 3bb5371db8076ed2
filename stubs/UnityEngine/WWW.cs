// Stand-in for the Unity engine: WWW (http(s) through System.Net.Http and the http_proxy setting, file:// from disk).
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        private static HttpClient directClient;
        private static HttpClient proxyClient;
        private static string proxyClientFor;
        private static readonly object gate = new object();

        private readonly string m_Url;
        private volatile bool m_Done;
        private byte[] m_Bytes;
        private string m_Error;
        private AssetBundle m_AssetBundle;

        public WWW(string url)
        {
            m_Url = url;
            Task.Run(new Action(Fetch));
        }

        public string url { get { return m_Url; } }
        public bool isDone { get { return m_Done; } }
        /// <summary>
        /// Progress jumps from 0 straight to 1 when the fetch ends; Unity's WWW reports fractions
        /// in between.
        /// </summary>
        public float progress { get { return m_Done ? 1f : 0f; } }
        public string error { get { return m_Done ? m_Error : null; } }
        public byte[] bytes { get { return m_Done && m_Bytes != null ? m_Bytes : new byte[0]; } }

        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(bytes);
                if (s.Length > 0 && s[0] == '\uFEFF') s = s.Substring(1);
                return s;
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (!m_Done || m_Error != null) return null;
                if (m_AssetBundle == null)
                {
                    // The bundle here carries only the URL's file name, query cut off, and reads
                    // none of the downloaded bytes; Unity decodes the data into a bundle.
                    m_AssetBundle = new AssetBundle();
                    string file = m_Url;
                    int query = file.IndexOf('?');
                    if (query >= 0) file = file.Substring(0, query);
                    m_AssetBundle.m_Name = Path.GetFileName(file);
                }
                return m_AssetBundle;
            }
        }

        /// <summary>
        /// Dispose does nothing in this stub, so an unfinished fetch keeps running; Unity's Dispose
        /// aborts the download.
        /// </summary>
        public void Dispose()
        {
        }

        private void Fetch()
        {
            try
            {
                if (m_Url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    string path = Uri.UnescapeDataString(m_Url.Substring("file://".Length));
                    if (File.Exists(path)) m_Bytes = File.ReadAllBytes(path);
                    else m_Error = "Couldn't open file " + path;
                }
                else
                {
                    HttpResponseMessage response = Client(m_Url).GetAsync(m_Url).Result;
                    m_Bytes = response.Content.ReadAsByteArrayAsync().Result;
                    if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                Exception inner = e is AggregateException && e.InnerException != null ? e.InnerException : e;
                m_Error = inner.Message;
            }
            m_Done = true;
        }

        // Plain http goes through http_proxy when it is set; everything else as .NET decides.
        private static HttpClient Client(string url)
        {
            lock (gate)
            {
                string proxy = Environment.GetEnvironmentVariable("http_proxy");
                if (string.IsNullOrEmpty(proxy)) proxy = Environment.GetEnvironmentVariable("HTTP_PROXY");
                if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(proxy))
                {
                    if (proxyClient == null || proxyClientFor != proxy)
                    {
                        proxyClientFor = proxy;
                        if (!proxy.Contains("://")) proxy = "http://" + proxy;
                        HttpClientHandler handler = new HttpClientHandler();
                        handler.Proxy = new WebProxy(new Uri(proxy), false);
                        handler.UseProxy = true;
                        proxyClient = new HttpClient(handler);
                        proxyClient.Timeout = TimeSpan.FromSeconds(30);
                    }
                    return proxyClient;
                }
                if (directClient == null)
                {
                    directClient = new HttpClient();
                    directClient.Timeout = TimeSpan.FromSeconds(30);
                }
                return directClient;
            }
        }
    }
}
