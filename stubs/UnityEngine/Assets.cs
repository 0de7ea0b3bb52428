// Stand-in for UnityEngine's assets (Sprite, Texture, Texture2D, RenderTexture, TextAsset, AudioClip, Material, Shader) and AssetBundle (the Unity engine is not available here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    /// <summary>A blank sprite: a 100 x 100 texture rect unless the host sets another.</summary>
    public class Sprite : Object
    {
        public const int BlankSize = 100;

        public Sprite()
        {
            texture = new Texture2D(BlankSize, BlankSize);
            rect = new Rect(0, 0, BlankSize, BlankSize);
        }

        public Texture2D texture { get; set; }
        public Rect rect { get; set; }
        public Rect textureRect => rect;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Only the size is stored and no pixels exist, while Unity's constructor allocates an
        /// RGBA32 texture with mipmaps.
        /// </summary>
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class RenderTexture : Texture
    {
        public int depth { get; set; }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }
    }

    public class TextAsset : Object
    {
        byte[] m_Bytes;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            m_Bytes = Encoding.UTF8.GetBytes(text ?? "");
        }

        /// <summary>The bytes as UTF-8, without a byte-order mark.</summary>
        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }

        public override string ToString() => text;

        internal static TextAsset FromFile(string file, string name)
        {
            TextAsset asset = new TextAsset();
            asset.m_Bytes = File.ReadAllBytes(file);
            asset.name = name;
            return asset;
        }
    }

    public class AudioClip : Object
    {
    }

    public class Shader : Object
    {
    }

    /// <summary>Stores the values it is given.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
        readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }

        public void SetFloat(string name, float value) => m_Floats[name] = value;
        public float GetFloat(string name) => m_Floats.TryGetValue(name, out float v) ? v : 0f;
        public void SetVector(string name, Vector4 value) => m_Vectors[name] = value;
        public void SetTexture(string name, Texture value) => m_Textures[name] = value;
    }

    /// <summary>An asset bundle is a folder: its data files are TextAssets, art is served blank for any name,
    /// GameObjects come from StandIn.Engine.PrefabFactory(folder name, asset name).</summary>
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();

        readonly string m_Folder;
        readonly Dictionary<string, Object> m_Cache = new Dictionary<string, Object>();

        AssetBundle(string folder)
        {
            m_Folder = folder;
            name = Path.GetFileName(folder);
        }

        /// <summary>The bundle at that folder, or null if it does not exist. A loaded bundle is handed out again.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            string folder = Path.GetFullPath(path).TrimEnd('/', '\\');
            s_Loaded.RemoveAll(b => b == null);
            AssetBundle loaded = s_Loaded.FirstOrDefault(b => b.m_Folder == folder);
            if (loaded != null)
            {
                // Unity returns null and logs an error when a bundle that is already loaded is
                // loaded again; this hands back the earlier instance.
                return loaded;
            }
            if (!Directory.Exists(folder))
            {
                return null;
            }
            AssetBundle bundle = new AssetBundle(folder);
            s_Loaded.Add(bundle);
            return bundle;
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAsset(name, typeof(T)) as T;
        }

        public Object LoadAsset(string name, Type type)
        {
            string key = type.FullName + "|" + name.ToLowerInvariant();
            if (m_Cache.TryGetValue(key, out Object cached) && cached != null)
            {
                return cached;
            }
            Object asset;
            string file = FindFile(name);
            // Unlike Unity, an Object request with no matching data file goes to the prefab
            // factory instead of giving null.
            if (type == typeof(GameObject) || (type == typeof(Object) && file == null))
            {
                asset = StandIn.Engine.PrefabFactory?.Invoke(this.name, name);
            }
            else if (type == typeof(TextAsset) || type == typeof(Object))
            {
                asset = file == null ? null : TextAsset.FromFile(file, Path.GetFileNameWithoutExtension(file));
            }
            else
            {
                asset = StandIn.Engine.BlankAsset(type, name);
            }
            if (asset != null)
            {
                m_Cache[key] = asset;
            }
            return asset;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            // The flag is ignored and nothing is destroyed, whereas Unity's Unload(true) also
            // destroys every asset loaded from the bundle.
            s_Loaded.Remove(this);
            m_Cache.Clear();
        }

        // A data file whose name, or name without extension, equals the asset name (case-insensitive).
        string FindFile(string assetName)
        {
            if (string.IsNullOrEmpty(assetName) || !Directory.Exists(m_Folder))
            {
                return null;
            }
            string wanted = Path.GetFileName(assetName);
            foreach (string f in Directory.GetFiles(m_Folder))
            {
                if (string.Equals(Path.GetFileNameWithoutExtension(f), wanted, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.GetFileName(f), wanted, StringComparison.OrdinalIgnoreCase))
                {
                    return f;
                }
            }
            return null;
        }
    }
}
