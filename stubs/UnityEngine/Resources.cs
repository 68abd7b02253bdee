// Stand-in for the Unity engine: assets. Text assets are read from the Resources folder next to the
// running program; prefabs are blank (an instance adds a script it is asked for); sprites,
// textures, materials and audio clips are blank placeholders; no asset bundle is ever loaded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        string mText;

        internal TextAsset(string text)
        {
            mText = text;
        }

        public string text
        {
            get { return mText; }
        }
    }

    public class Texture : Object
    {
        internal int mWidth = 1;
        internal int mHeight = 1;

        public int width
        {
            get { return mWidth; }
        }

        public int height
        {
            get { return mHeight; }
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            mWidth = width;
            mHeight = height;
        }

        // Nothing is drawn, so there are no pixels to encode.
        public byte[] EncodeToPNG()
        {
            return new byte[0];
        }
    }

    public sealed class Sprite : Object
    {
        /// <summary>
        /// Rect and pivot are ignored, and the sprite only takes the texture's name. Unity builds
        /// the sprite from that area of the texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.mName = texture.name;
            return sprite;
        }
    }

    public class Material : Object
    {
    }

    public class AssetBundle : Object
    {
        public T LoadAsset<T>(string name) where T : Object
        {
            return null;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> sPrefabs = new Dictionary<string, GameObject>();

        public static T Load<T>(string path) where T : Object
        {
            Type type = typeof(T);
            Object asset = null;
            if (type == typeof(TextAsset))
            {
                asset = LoadText(path);
            }
            else if (type == typeof(GameObject))
            {
                asset = LoadPrefab(path);
            }
            else if (type == typeof(Object))
            {
                asset = Load(path);
            }
            else if (type == typeof(Sprite))
            {
                // Sprite, texture, material and audio requests give a new blank object for any
                // path, even one with no asset. Unity returns null when nothing is found.
                asset = new Sprite();
            }
            else if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                asset = new Texture2D(1, 1);
            }
            else if (type == typeof(Material))
            {
                asset = new Material();
            }
            else if (type == typeof(AudioClip))
            {
                asset = new AudioClip();
            }
            if (asset != null && asset.mName == null)
            {
                asset.mName = path;
            }
            return (T)asset;
        }

        public static Object Load(string path)
        {
            return (Object)LoadText(path) ?? LoadPrefab(path);
        }

        static TextAsset LoadText(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string file = Directory.GetFiles(dir, name + ".*")
                .Where(f => Path.GetFileNameWithoutExtension(f) == name)
                .OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault();
            if (file == null)
            {
                return null;
            }
            TextAsset asset = new TextAsset(File.ReadAllText(file));
            asset.mName = name;
            return asset;
        }

        // A blank prefab: not in the scene, never woken, carrying a 1x1 box collider.
        static GameObject LoadPrefab(string path)
        {
            // Any path gets a prefab, made once and cached. Unity's Resources.Load gives null for
            // a path with no prefab.
            if (!sPrefabs.TryGetValue(path, out GameObject prefab))
            {
                Host.sMakingPrefab = true;
                prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
                prefab.AddComponent<BoxCollider2D>();
                Host.sMakingPrefab = false;
                prefab.mBlankPrefab = true;
                sPrefabs[path] = prefab;
            }
            return prefab;
        }
    }
}
