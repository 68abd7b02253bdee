/*
 * Handles client versioning and asset-bundle updates at startup. VersionInfo keeps a four-part
 * dotted version in local data, and VersionManager.Start reconciles it with the version built into
 * the package. CheckVersion then asks the version server, or LocalVersionFile when that fails,
 * whether an update is required and which asset bundles to fetch. Bundles are fetched one after
 * another, each finished download starting the next, while UpdateProgress drives the text and
 * slider. Once no bundles are listed or the last one loads, "ASSETBUNDLE_DOWNLOAD_COMPLETE" is
 * broadcast, and loaded bundles can then be read by name through GetAssetBundle.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Base;
using Common.Event;
using Common.Project;
using Common.UI;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class VersionInfo
{
    const string kClientVersionKey = "client_version";

    /// <summary>
    /// The four parts of "Channel.Client.Update.Count"; only Client, Update and Count take part in
    /// the comparison in VersionManager.Start.
    /// </summary>
    public short Channel;
    public short Client;
    public short Update;
    public short Count;

    /// <summary>
    /// Returns false when nothing is stored or the stored string does not split into four parts.
    /// </summary>
    public bool Load()
    {
        if (LocalDataManager.HasKey(kClientVersionKey))
        {
            return SetByString(LocalDataManager.GetString(kClientVersionKey));
        }
        return false;
    }
    public bool SetByString(string version)
    {
        string[] number = version.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
        if (number == null || number.Length != 4)
        {
            return false;
        }
        Channel = short.Parse(number[0]);
        Client = short.Parse(number[1]);
        Update = short.Parse(number[2]);
        Count = short.Parse(number[3]);
        return true;
    }
    public string GetString()
    {
        return Channel.ToString() + '.' + Client.ToString() + '.' + Update.ToString() + '.' + Count.ToString();
    }
    public void Save()
    {
        LocalDataManager.SetString(kClientVersionKey, this.GetString());
    }
}
/// <summary>
/// One entry of the server's bundle list, filled in CheckVersion. AB is set once the bundle has
/// loaded, and Size holds the listed "s" value.
/// </summary>
public class AssetBundleInfo
{
    public string Name;
    public int Version;
    public string URL;
    public AssetBundle AB;
    public bool Local;
    public float Size;
}

namespace Common.Project
{
    public class VersionManager : MonoSingleton<VersionManager>
    {
        public Text ProcessText;
        public Slider ProcessSlider;
        public EChannelType Channel;
        public string PackageVersionString;
        public Text VersionText;
        public Text TipText;
        public EPublishType PublishType;
        public TextAsset LocalVersionFile;
        public string VersionURL;
        /// <summary>
        /// The effective client version: the stored one, or the packaged one when it is newer or
        /// nothing valid is stored.
        /// </summary>
        private VersionInfo mVersion = new VersionInfo();
        private Dictionary<string, AssetBundleInfo> mAbDict = new Dictionary<string, AssetBundleInfo>();
        /// <summary>
        /// Bundles still waiting to be fetched; CheckVersion fills it and each finished
        /// CheckAssetBundles takes the next one.
        /// </summary>
        private Queue<AssetBundleInfo> mCheckList = new Queue<AssetBundleInfo>();
        private WWW mCurrentDownloader = null;
        /// <summary>
        /// Total bundles in this update, fixed when the list is read and used as the denominator
        /// for progress.
        /// </summary>
        private int mAssetBundleCount = 1;
        private string mUpdateURL = string.Empty;
        void Start()
        {
            if (mVersion.Load())
            {
                VersionInfo info = new VersionInfo();
                info.SetByString(PackageVersionString);
                if (info.Client > mVersion.Client || (info.Client == mVersion.Client && (info.Update > mVersion.Update || (info.Update == mVersion.Update && info.Count > mVersion.Count))))
                {
                    mVersion = info;
                    mVersion.Save();
                }
            }
            else
            {
                mVersion.SetByString(PackageVersionString);
                mVersion.Save();
            }
            if (VersionText != null)
            {
                VersionText.text = "v" + mVersion.GetString();
            }
            // Other code can release every bundle by broadcasting this event; see OnUnloadAsset.
            Messenger.AddListener("UNLOAD_ASSETBUNDLE", OnUnloadAsset);
            this.StartCheckVersion();

            if (PublishType == EPublishType.PublishDebug)
            {
                GLoggerCanvasController.GetInstance().SetEnable(true);
            }
        }
        public void StartCheckVersion()
        {
            if (Application.platform == RuntimePlatform.WindowsEditor
                || Application.platform == RuntimePlatform.OSXEditor)
            {
                StartCoroutine(CheckVersion());
            }
            else
            {
                StartCoroutine(CheckVersion());
            }
        }
        void OnUnloadAsset()
        {
            // Unload(false) releases the bundle data but keeps assets already loaded from it.
            // After the clear, GetAssetBundle returns null for every name until bundles load
            // again.
            foreach (KeyValuePair<string, AssetBundleInfo> kv in mAbDict)
            {
                AssetBundleInfo info = kv.Value;
                if (info.AB != null)
                {
                    info.AB.Unload(false);
                }
                info.Name = null;
                info.URL = null;
            }
            mAbDict.Clear();
        }
        IEnumerator CheckVersion()
        {
            // The query carries the current dotted version as v and GetChannelName() as c.
            WWW www = new WWW(string.Format("{0}?v={1}&c={2}", VersionURL, mVersion.GetString(), GetChannelName()));
            yield return www;
            string responsText = www.text;
            www.Dispose();
            www = null;
            JsonData versionObject = null;
            // An empty reply, or text that is not valid JSON, falls back to the version data
            // shipped in LocalVersionFile.
            if (!string.IsNullOrEmpty(responsText))
            {
                try
                {
                    versionObject = JsonMapper.ToObject(responsText);
                }
                catch (Exception e)
                {
                    versionObject = null;
                }
            }
            if (versionObject == null)
            {
                versionObject = JsonMapper.ToObject(LocalVersionFile.text);
            }
            GLogger.LogInformation(1, "asset", versionObject);
            if (versionObject != null)
            {
                // Field "e" selects the outcome: -1 asks the player to update, any other nonzero
                // value shows a version error in TipText and stops, and 0 goes on to the bundle
                // list.
                int errorCode = (int)versionObject["e"];
                if (errorCode == -1)
                {
                    string version = versionObject["v"].ToString();
                    mUpdateURL = versionObject["url"].ToString();
                    // The check ends here; the update URL from the reply is opened only if the
                    // player accepts, in OnMessageUpdate.
                    MessageBoxController.ShowMessage(string.Format("Please update to new version:{0}", version), OnMessageUpdate);
                    yield break;
                }
                else if (errorCode != 0)
                {
                    if (TipText != null)
                    {
                        TipText.text = "版本号错误" + mVersion.GetString();
                    }
                    yield break;
                }
                float _totalBundleSize = 0;
                // Each entry of "ab" supplies the bundle name, version v, url, a flag l whose
                // value 1 marks the bundle Local, and size s.
                JsonData assetBundles = versionObject["ab"];
                for (int i = 0; i < assetBundles.Count; ++i)
                {
                    JsonData assetBundle = assetBundles[i];
                    string name = assetBundle["name"].ToString();
                    int version = (int)assetBundle["v"];
                    string url = assetBundle["url"].ToString();
                    int local = (int)assetBundle["l"];
                    int size = (int)assetBundle["s"];
                    AssetBundleInfo info = new AssetBundleInfo();
                    info.Version = version;
                    info.URL = url;
                    info.Name = name;
                    info.Local = local == 1;
                    info.Size = size;
                    mCheckList.Enqueue(info);

                    _totalBundleSize += size;
                }
                if (mCheckList.Count > 0)
                {
                    // Stored before the first dequeue so that progress divides by the full count.
                    mAssetBundleCount = mCheckList.Count;
                    AssetBundleInfo newInfo = mCheckList.Dequeue();
                    // Only the first bundle is started here; CheckAssetBundles starts each next
                    // one, so downloads run one after another.
                    StartCoroutine(CheckAssetBundles(newInfo));
                    if (_totalBundleSize > 0)
                    {
                        if (TipText != null)
                        {
                            TipText.text = string.Format("资源加载中，更新包大小为{0}k", _totalBundleSize);
                        }
                    }
                    else
                    {
                        if (TipText != null)
                        {
                            TipText.text = "资源加载中，不会消耗流量";
                        }
                    }
                }
                else
                {
                    GLogger.LogInformation(1, "asset", "No Asset Need To Update");
                    // With an empty list the completion event is sent at once, so listeners also
                    // run when nothing needs updating.
                    Messenger.Broadcast("ASSETBUNDLE_DOWNLOAD_COMPLETE");
                }
            }
            else
            {
                GLogger.LogError("elsavel", "版本文件加载错误");
                TipText.text = "版本文件加载错误, 请检查网络";
                yield return null;
            }
        }

        void OnMessageUpdate(bool ok)
        {
            if (ok)
            {
                Application.OpenURL(mUpdateURL);
            }
        }
        public VersionInfo GetVersion()
        {
            return mVersion;
        }
        IEnumerator CheckAssetBundles(AssetBundleInfo info)
        {
            if (mCheckList.Count <= 0)
            {
                yield return null;
            }
            // Local bundles ignore the listed url and load from the app's streaming assets, at the
            // platform's path for that name.
            string url = info.URL;
            if (info.Local == true)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    url = "jar:file://" + Application.dataPath + "!/assets/" + info.Name;
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    url = "file://" + Application.dataPath + "/Raw/" + info.Name;
                }
                else
                {
                    url = "file://" + Application.dataPath + "/StreamingAssets/" + info.Name;
                }
            }
            GLogger.LogInformation(1, "asset", "assetBundle url:" + url);
            // Unity's cache is keyed by URL and info.Version, so a raised version forces a fresh
            // download while an unchanged one reuses the cached bundle.
            using (WWW www = WWW.LoadFromCacheOrDownload(url, info.Version))
            {
                mCurrentDownloader = www;
                yield return www;
                // Progress is updated while mCurrentDownloader is still set, because
                // UpdateProgress does nothing once it is cleared.
                UpdateProgress(www.progress);
                mCurrentDownloader = null;
                if (www.error != null)
                {
                    GLogger.LogError("asset", "download ab error:" + www.error);
                    // A failed download ends the chain: the remaining bundles are not fetched and
                    // the completion event is not broadcast.
                    yield break;
                }
                info.AB = www.assetBundle;
                // Dictionary.Add throws if two bundles share a name, which would end this
                // coroutine before the next bundle starts.
                mAbDict.Add(info.Name, info);
                GLogger.LogInformation(1, "asset", "AssetBundle " + info.Name + " Load Complete");
                if (mCheckList.Count > 0)
                {
                    AssetBundleInfo newInfo = mCheckList.Dequeue();
                    StartCoroutine(this.CheckAssetBundles(newInfo));
                }
                else
                {
                    GLogger.LogInformation(1, "asset", "AssetBundle Update Complete");
                    Messenger.Broadcast("ASSETBUNDLE_DOWNLOAD_COMPLETE");
                    if (TipText != null)
                    {
                        TipText.text = string.Empty;
                    }
                }
            }
        }
        void UpdateProgress(float f)
        {
            if (mCurrentDownloader != null)
            {
                // Completed bundles plus the fraction of the current one. With 4 bundles, while
                // the second loads 2 remain queued, so p = (4-2-1)/4 + f/4, which is 0.5 at f = 1.
                float p = (float)(mAssetBundleCount - mCheckList.Count - 1) / mAssetBundleCount + f / mAssetBundleCount;
                if (ProcessText != null)
                {
                    // The format {0:00} rounds to whole percent with at least two digits, so 0.5
                    // shows as "50%".
                    ProcessText.text = string.Format("{0:00}%", p * 100f);
                }
                if (ProcessSlider != null)
                {
                    ProcessSlider.value = p;
                }
            }
        }
        /// <summary>
        /// Returns null for names not loaded by the current update, including every name after
        /// OnUnloadAsset.
        /// </summary>
        public AssetBundle GetAssetBundle(string assetBundleName)
        {
            if (mAbDict.ContainsKey(assetBundleName))
            {
                return mAbDict[assetBundleName].AB;
            }
            return null;
        }

        /// <summary>
        /// Changes only the in-memory version; it reaches local data through a later Save.
        /// </summary>
        public void SetChannel(short channel)
        {
            mVersion.Channel = channel;
        }

        /// <summary>
        /// Maps the Channel setting to the name sent as c in the version query; any value not
        /// listed gives "none".
        /// </summary>
        public string GetChannelName()
        {
            switch (Channel)
            {
                case EChannelType.AppStore:
                    return "appstore";
                case EChannelType.TEST:
                    return "test";
                case EChannelType.AndroidWelsario:
                    return "android_welsario";
                case EChannelType.GooglePlay:
                    return "googleplay";
                case EChannelType.AndroidQQ:
                    return "android_qq";
                case EChannelType.AndroidTapTap:
                    return "android_taptap";
                case EChannelType.AndroidMi:
                    return "xiaomi";
				case EChannelType.AndroidMiGlobal:
					return "xiaomi_global";
				case EChannelType.AndroidHuawei:
                    return "huawei";
                case EChannelType.Other:
                    return "other";
            }
            return "none";
        }
        public override void OnUninitSingleton()
        {
        }
    }
}
