// Stand-in for UnityEngine.Resources and TextAsset (the Unity engine is not to be had here): text assets are
// read from the Resources/ folder beside the program; other assets (prefabs, textures, ...) are the ones the host
// added (EngineHost.AddResource); an asset that nothing provides is a blank placeholder named after its path (a
// prefab for a game object or a component, an empty asset of the type asked for otherwise), the same one each time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset(string name, byte[] data)
        {
            this.name = name;
            this.data = data;
        }

        public string text { get { return Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return data; } }
    }

    public static class Resources
    {
        static readonly string[] extensions = { ".xml", ".txt", ".json", ".bytes", ".csv" };
        static readonly Dictionary<string, Object> provided = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

        public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        /// <summary>
        /// The asset at the path that is of the type (a prefab answers for its components): one the host added,
        /// else a text file for a text asset (none: null), else the path's placeholder.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            Object asset;
            if (provided.TryGetValue(path, out asset)) return Fit(asset, type);
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (string ext in extensions)
                {
                    string file = Path.Combine(Folder, path + ext);
                    if (File.Exists(file)) return new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
                }
                if (type == typeof(TextAsset)) return null;
            }
            return Placeholder(path, type);
        }

        /// <summary>Forgets a loaded placeholder (the next Load makes a new one); what the host added stays.</summary>
        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (KeyValuePair<string, Object> pair in new List<KeyValuePair<string, Object>>(placeholders))
                if (ReferenceEquals(pair.Value, assetToUnload)) placeholders.Remove(pair.Key);
        }

        static Object Fit(Object asset, Type type)
        {
            if (type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        static Object Placeholder(string path, Type type)
        {
            string name = Path.GetFileName(path);
            Object asset;
            if (!placeholders.TryGetValue(path, out asset) || asset == null)
            {
                if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                {
                    GameObject prefab = new GameObject(name);
                    prefab.prefab = true;
                    prefab.keptOnLoad = true;
                    asset = prefab;
                }
                else if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
                else
                {
                    asset = (Object)Activator.CreateInstance(type);
                    asset.name = name;
                }
                placeholders[path] = asset;
            }
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type) && go.GetComponent(type) == null)
            {
                if (type.IsAbstract) return null;
                go.AddComponent(type);
            }
            return Fit(asset, type);
        }

        internal static void Provide(string path, Object asset) { provided[path] = asset; }

        internal static void Clear()
        {
            provided.Clear();
            placeholders.Clear();
        }
    }
}
