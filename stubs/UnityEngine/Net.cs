// Stand-in for UnityEngine.WWW (an HTTP GET on a background thread) and AssetBundle.
//
// Bundle format of the stand-in CDN (stubs/Servers serves 003_SkillEffectNotifications/CDN/ this way):
//   a bundle is a folder of files;  GET <bundleurl>/  answers the file names, one per line (UTF-8, text/plain);
//   GET <bundleurl>/<file name>  answers that file's bytes.
// A bundle may also be a file:// URL or a local folder path (its files are read directly).
// In a bundle, a file comes back as a TextAsset named after the file, or as a blank placeholder GameObject when
// its name ends in ".prefab"; LoadAsset finds a file by its name with or without its last extension.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly bool m_Bundle;
        volatile bool m_Done;
        byte[] m_Bytes;
        string m_Error;
        AssetBundle m_AssetBundle;

        public WWW(string url) : this(url, false) { }
        WWW(string url, bool bundle)
        {
            this.url = url;
            m_Bundle = bundle;
            ThreadPool.QueueUserWorkItem(_ => Fetch());
        }

        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, true); }

        public string url { get; private set; }
        public bool isDone { get { return m_Done; } }
        public float progress { get { return m_Done ? 1f : 0f; } }
        public override bool keepWaiting { get { return !m_Done; } }
        public string error { get { return m_Done ? m_Error : null; } }
        public string text { get { return m_Done && m_Bytes != null ? new TextAsset(null, m_Bytes).text : ""; } }
        public AssetBundle assetBundle
        {
            get
            {
                if (m_AssetBundle == null && m_Done && m_Error == null)
                {
                    try { m_AssetBundle = AssetBundle.Download(url); }
                    catch (Exception e) { Debug.LogError("WWW.assetBundle " + url + ": " + e.Message); }
                }
                return m_AssetBundle;
            }
        }
        public void Dispose() { }

        void Fetch()
        {
            try
            {
                if (m_Bundle) m_AssetBundle = AssetBundle.Download(url);
                else m_Bytes = AssetBundle.Get(url);
            }
            catch (WebException e)
            {
                var r = e.Response as HttpWebResponse;
                m_Error = r != null ? (int)r.StatusCode + " " + r.StatusDescription : e.Message;
            }
            catch (Exception e) { m_Error = e.Message; }
            m_Done = true;
        }
    }

    public class AssetBundle : Object
    {
        readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        internal static byte[] Get(string url)
        {
            if (!url.Contains("://") || url.StartsWith("file://")) return File.ReadAllBytes(LocalPath(url));
            using (var client = new WebClient()) return client.DownloadData(url);
        }
        static string LocalPath(string url) { return url.StartsWith("file://") ? new Uri(url).LocalPath : url; }

        // Fetches the list of the bundle's files and then each file.
        internal static AssetBundle Download(string url)
        {
            var bundle = new AssetBundle();
            var baseUrl = url.TrimEnd('/');
            bundle.m_Name = baseUrl.Substring(baseUrl.LastIndexOf('/') + 1);
            IEnumerable<string> names;
            if (!url.Contains("://") || url.StartsWith("file://"))
                names = Directory.GetFiles(LocalPath(baseUrl)).Select(Path.GetFileName);
            else
                names = Encoding.UTF8.GetString(Get(baseUrl + "/")).Split('\n').Select(n => n.Trim()).Where(n => n.Length > 0).ToArray();
            foreach (var n in names)
            {
                var fileUrl = baseUrl + "/" + (url.Contains("://") && !url.StartsWith("file://") ? Uri.EscapeDataString(n) : n);
                Object asset = n.EndsWith(".prefab") ? (Object)new GameObject(n.Substring(0, n.Length - 7), true) : new TextAsset(n, Get(fileUrl));
                bundle.m_Assets[n] = asset;
                var plain = Path.GetFileNameWithoutExtension(n);
                if (!bundle.m_Assets.ContainsKey(plain)) bundle.m_Assets[plain] = asset;
            }
            return bundle;
        }

        public Object LoadAsset(string name) { Object a; return m_Assets.TryGetValue(name, out a) ? a : null; }
        public AssetBundleRequest LoadAssetAsync(string name) { return new AssetBundleRequest { asset = LoadAsset(name), isDone = true }; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
