/*
 * Loads a Unity asset by path, optionally through CacheManager, from a downloaded asset bundle on
 * Android and iOS and from Resources elsewhere.
 */
using Common.Base;
using UnityEngine;

namespace Common.Project
{
    public class ResourceLoader
    {
        public static T LoadResource<T>(string path, bool cached = false, string cacheTag = null) where T : UnityEngine.Object
        {
            T t = null;
            if (cached == true)
            {
                // A hit under this path and cacheTag returns at once, without touching bundles or
                // Resources.
                t = CacheManager.GetInstance().GetObject<T>(path, cacheTag);
                if (t != null)
                {
                    return t;
                }
            }
            if (Application.platform == RuntimePlatform.Android
                || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                string abName = ResourcePathManager.PathToABName(path);
                // An empty bundle name means the path is not packed in a bundle, so it loads from
                // Resources. Otherwise the path "ui/icon" is loaded as asset "Assets/Res/ui/icon".
                if (abName.Length > 0)
                {
                    AssetBundle ab = VersionManager.GetInstance().GetAssetBundle(abName);
                    if (ab != null)
                    {
                        t = ab.LoadAsset<T>("Assets/Res/" + path);
                    }
                    else
                    {
                        GLogger.LogError("asset", "asset bundle not find:" + abName);
                    }
                }
                else
                {
                    t = Resources.Load<T>(path);
                }
            }
            else
            {
                t = Resources.Load<T>(path);
            }
            // Only successful loads are cached, so a failed path is tried again on the next call.
            if (t == null)
            {
                GLogger.LogError("asset", "asset load failed:" + path);
            }
            else if (cached == true)
            {
                CacheManager.GetInstance().AddObject<T>(path, t, cacheTag);
            }
            return t;
        }
    }
}
