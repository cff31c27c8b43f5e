// Stand-in for Unity's Resources (engine stand-in): assets from EngineHost.AssetsFolder/Resources — views
// (<path>.prefab.json, see Views), text, images, and blank placeholders for audio, shaders and materials.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public sealed class Resources
    {
        static readonly string[] TextExtensions = { ".txt", ".json", ".bytes", ".xml" };
        static readonly string[] ImageExtensions = { ".png", ".jpg" };
        static readonly string[] AudioExtensions = { ".wav", ".mp3", ".ogg" };
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        static string Root { get { return Path.Combine(EngineHost.AssetsFolder, "Resources"); } }

        // Called by EngineHost.Reset: cached views and assets are dropped.
        internal static void Forget()
        {
            foreach (Object o in s_Cache.Values) Object.DestroyImmediate(o);
            s_Cache.Clear();
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        // The asset at the path (no extension) of the type asked for, or null.
        public static Object Load(string path, Type systemTypeInstance)
        {
            foreach (string ext in new[] { ".prefab.json" }.Concat(TextExtensions).Concat(ImageExtensions)
                .Concat(AudioExtensions).Concat(new[] { ".shader", ".mat" }))
            {
                string file = FindPath(path + ext);
                if (file == null || !File.Exists(file)) continue;
                Object asset = LoadFile(file, ext, systemTypeInstance);
                if (asset != null && systemTypeInstance.IsInstanceOfType(asset)) return asset;
            }
            return null;
        }

        // The file or folder under Resources, its name matched without regard to case, as Unity's.
        static string FindPath(string path)
        {
            string current = Root;
            foreach (string part in path.Replace('\\', '/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string exact = Path.Combine(current, part);
                if (File.Exists(exact) || Directory.Exists(exact))
                {
                    current = exact;
                    continue;
                }
                if (!Directory.Exists(current)) return null;
                current = Directory.GetFileSystemEntries(current)
                    .FirstOrDefault(e => string.Equals(Path.GetFileName(e), part, StringComparison.OrdinalIgnoreCase));
                if (current == null) return null;
            }
            return current;
        }

        static Object LoadFile(string file, string ext, Type type)
        {
            bool asSprite = typeof(Sprite).IsAssignableFrom(type) && ImageExtensions.Contains(ext);
            string key = file + (asSprite ? "|sprite" : "");
            Object asset;
            if (!s_Cache.TryGetValue(key, out asset) || asset == null)
            {
                asset = Create(file, ext, asSprite);
                if (!(asset is GameObject)) asset.name = Path.GetFileName(file).Substring(0, Path.GetFileName(file).Length - ext.Length);
                s_Cache[key] = asset;
            }
            GameObject view = asset as GameObject;
            if (view != null && typeof(Component).IsAssignableFrom(type)) return view.GetComponent(type);
            return asset;
        }

        static Object Create(string file, string ext, bool asSprite)
        {
            if (ext == ".prefab.json") return Views.Load(file);
            if (TextExtensions.Contains(ext)) return new TextAsset(File.ReadAllBytes(file));
            if (ImageExtensions.Contains(ext))
            {
                Texture2D texture = new Texture2D(2, 2);
                texture.LoadImage(File.ReadAllBytes(file));
                texture.name = Path.GetFileNameWithoutExtension(file);
                return asSprite ? Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f)) : (Object)texture;
            }
            if (AudioExtensions.Contains(ext)) return new AudioClip();
            if (ext == ".shader") return Shader.Find(Path.GetFileNameWithoutExtension(file));
            return new Material(Shader.Find("Standard"));
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }

        // Every asset of the type in the folder and its subfolders (or the one asset at the path).
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string folder = FindPath(path);
            if (folder == null || !Directory.Exists(folder))
            {
                Object single = Load(path, systemTypeInstance);
                return single != null ? new[] { single } : new Object[0];
            }
            List<Object> found = new List<Object>();
            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
            {
                string relative = file.Substring(Root.Length).Replace('\\', '/').Trim('/');
                string assetPath = relative.EndsWith(".prefab.json") ? relative.Substring(0, relative.Length - 12)
                    : Path.ChangeExtension(relative, null);
                Object asset = Load(assetPath, systemTypeInstance);
                if (asset != null && !found.Contains(asset)) found.Add(asset);
            }
            return found.ToArray();
        }

        /// <summary>
        /// Nothing is unloaded and the returned operation stands for no work, unlike Unity, which
        /// frees assets that are no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        /// <summary>
        /// An empty body: the asset stays loaded and in the cache here, unlike Unity, which unloads
        /// it from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
    }
}
