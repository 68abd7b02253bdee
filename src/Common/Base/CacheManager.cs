using System.Collections.Generic;

namespace Common.Base
{
    /// <summary>
    /// Loaded resources kept by path, each with the tag it was cached under (the tag may be null).
    /// </summary>
    public class CacheManager : Singleton<CacheManager>
    {
        class CacheEntry
        {
            public object obj;
            public string tag;
        }

        private Dictionary<string, CacheEntry> mEntries = new Dictionary<string, CacheEntry>();

        public T GetObject<T>(string path, string tag) where T : class
        {
            CacheEntry entry;
            if (mEntries.TryGetValue(path, out entry))
            {
                return entry.obj as T;
            }
            return null;
        }

        public void AddObject<T>(string path, T obj, string tag) where T : class
        {
            CacheEntry entry = new CacheEntry();
            entry.obj = obj;
            entry.tag = tag;
            mEntries[path] = entry;
        }
    }
}
