// Stand-in for the Unity engine: Resources and the asset types (text, textures, sounds, materials, meshes, fonts, bundles).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class Resources
    {
        private static readonly string[] textExtensions = { ".txt", ".xml", ".bytes", ".json" };
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        // Text comes from Resources/<path>.txt|.xml|.bytes beside the program; other
        // assets get a blank placeholder; a prefab (GameObject, Transform) is the template
        // host/ registered (Frames.RegisterPrefab), else null.
        public static Object Load(string path)
        {
            GameObject prefab = Prefabs.Load(path);
            if (prefab != null) return prefab;
            // Without a type, only a registered prefab or a text file is found; Unity would also
            // load other kinds of asset at the path.
            return LoadText(path);
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == null || systemTypeInstance == typeof(Object)) return Load(path);
            if (systemTypeInstance == typeof(TextAsset)) return LoadText(path);
            if (systemTypeInstance == typeof(GameObject)) return Prefabs.Load(path);
            if (systemTypeInstance == typeof(Transform))
            {
                GameObject prefab = Prefabs.Load(path);
                return prefab != null ? prefab.transform : null;
            }
            if (!typeof(Object).IsAssignableFrom(systemTypeInstance) || systemTypeInstance.IsAbstract) return null;
            string key = systemTypeInstance.FullName + "|" + path;
            lock (cache)
            {
                Object asset;
                if (cache.TryGetValue(key, out asset)) return asset;
                // Any other Object type gets a new blank asset for any path, named after the file
                // and cached per type and path; Unity returns null when no asset exists there.
                asset = Placeholder(systemTypeInstance, Path.GetFileName(path));
                cache[key] = asset;
                return asset;
            }
        }

        private static Object Placeholder(Type type, string name)
        {
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject holder = new GameObject(name, true);
                return holder.AddComponentRaw(type);
            }
            Object o;
            try
            {
                o = (Object)Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return null;
            }
            o.name = name;
            return o;
        }

        private static Object LoadText(string path)
        {
            if (path == null) return null;
            string key = "text|" + path;
            lock (cache)
            {
                Object asset;
                if (cache.TryGetValue(key, out asset)) return asset;
                foreach (string ext in textExtensions)
                {
                    string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                    if (File.Exists(file))
                    {
                        TextAsset text = new TextAsset(File.ReadAllBytes(file));
                        text.name = Path.GetFileName(path);
                        cache[key] = text;
                        return text;
                    }
                }
                return null;
            }
        }

        internal static void ClearCache()
        {
            lock (cache) cache.Clear();
        }

        /// <summary>
        /// Does nothing here; Unity frees the asset.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }
    }

    public sealed class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        internal TextAsset(byte[] data)
        {
            m_Bytes = data;
        }

        public byte[] bytes { get { return m_Bytes; } }

        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(m_Bytes);
                if (s.Length > 0 && s[0] == '\uFEFF') s = s.Substring(1);
                return s;
            }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public class Texture : Object
    {
        internal Texture()
        {
        }
    }

    public sealed class Texture2D : Texture
    {
        internal Texture2D()
        {
        }
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip()
        {
        }
    }

    public class Material : Object
    {
        private Texture m_MainTexture;
        private Color m_Color = Color.white;

        internal Material()
        {
        }

        public Material(Material source)
        {
            if (source == null) return;
            name = source.name;
            m_MainTexture = source.m_MainTexture;
            m_Color = source.m_Color;
        }

        public Texture mainTexture
        {
            get { return m_MainTexture; }
            set { m_MainTexture = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public sealed class Mesh : Object
    {
        private int m_SubMeshCount = 1;

        public Mesh()
        {
        }

        public int subMeshCount
        {
            get { return m_SubMeshCount; }
            set { m_SubMeshCount = value; }
        }

        // One submesh per source submesh when not merged.
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            // Only the submesh count changes here; no geometry is combined and useMatrices is
            // ignored, unlike Unity.
            m_SubMeshCount = mergeSubMeshes || combine == null || combine.Length == 0 ? 1 : combine.Length;
        }
    }

    public struct CombineInstance
    {
        private Mesh m_Mesh;
        private int m_SubMeshIndex;

        public Mesh mesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }

        public int subMeshIndex
        {
            get { return m_SubMeshIndex; }
            set { m_SubMeshIndex = value; }
        }
    }

    public sealed class Font : Object
    {
        internal Font()
        {
        }

        // The stand-in font has every character.
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
        {
            // Every character succeeds here, with its width equal to size; Unity returns false for
            // a character that is not in the font's texture.
            info = new CharacterInfo();
            info.index = ch;
            info.size = size;
            info.style = style;
            info.width = size;
            return true;
        }
    }

    public struct CharacterInfo
    {
        public int index;
        public int size;
        public FontStyle style;
        public float width;
    }

    // Base of the data assets the game defines (StringScriptObj, EquipElementScriptObj).
    public class ScriptableObject : Object
    {
    }

    // The bundles of the downloads: empty but for a main asset host/ registered.
    public sealed class AssetBundle : Object
    {
        internal AssetBundle()
        {
        }

        // The bundle's file name: its main asset is what host/ registered for it (Frames.RegisterBundle).
        internal string m_Name;

        public Object mainAsset { get { return Prefabs.LoadBundle(m_Name); } }

        public Object Load(string name, Type type)
        {
            // Always null here; Unity returns the named asset from the bundle.
            return null;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }
}
