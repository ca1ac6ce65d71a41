// Stand-in for UnityEngine.Resources. A file in the client's Resources folder
// (003_SkillEffectNotifications/Resources) comes back as a TextAsset; the path given may name the file
// with or without its extension. Any other path is engine content that is not written here (a prefab,
// a font, an atlas) and comes back as a blank placeholder GameObject named after the path, unless the
// start program registered an asset for it in Resources.Assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        // Objects the start program or a test builds in code for a Resources path (prefabs).
        public static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
        static string s_Root;

        // The client's Resources folder; found by walking up from the running program to the folder
        // that holds 003_SkillEffectNotifications, unless set.
        public static string Root
        {
            get
            {
                if (s_Root == null) s_Root = Path.Combine(ClientFolder() ?? ".", "Resources");
                return s_Root;
            }
            set { s_Root = value; s_Loaded.Clear(); }
        }

        internal static string ClientFolder()
        {
            foreach (var start in new[] { AppDomain.CurrentDomain.BaseDirectory, Path.GetDirectoryName(typeof(Resources).Assembly.Location), Directory.GetCurrentDirectory() })
                for (var d = start == null ? null : new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    var c = Path.Combine(d.FullName, "003_SkillEffectNotifications");
                    if (Directory.Exists(c)) return c;
                }
            return null;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        // As in Unity: the asset if it is of the type asked for; for a component type, that component of the prefab.
        public static Object Load(string path, Type systemTypeInstance)
        {
            var asset = Find(path);
            if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
            var go = asset as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
            return null;
        }

        static Object Find(string path)
        {
            Object asset;
            if (Assets.TryGetValue(path, out asset)) return asset;
            if (s_Loaded.TryGetValue(path, out asset)) return asset;
            var name = path.Substring(path.LastIndexOf('/') + 1);
            var file = FindFile(path);
            if (file != null) asset = new TextAsset(name, File.ReadAllBytes(file));
            else asset = new GameObject(name, true);
            s_Loaded[path] = asset;
            return asset;
        }

        static string FindFile(string path)
        {
            var full = Path.Combine(Root, path.Replace('/', Path.DirectorySeparatorChar));
            if (File.Exists(full)) return full;
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var name = Path.GetFileName(full);
            return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta"))
                .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }
}
