// Stand-in for the Unity engine: WWW and WWWForm, doing real http GET and POST (form-urlencoded)
// and file:// reads on a background task; a coroutine's `yield return www` waits until it is done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> mFields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            mFields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient sClient = new HttpClient();

        volatile bool mDone;
        byte[] mBytes;
        string mError;

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            Task.Run(() => Fetch(url, form));
        }

        /// <summary>
        /// Ignores the version and caches nothing in this stub, so each call downloads again; Unity
        /// reuses a cached copy of that version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url);
        }

        async Task Fetch(string url, WWWForm form)
        {
            try
            {
                if (url != null && url.StartsWith("file://"))
                {
                    mBytes = File.ReadAllBytes(new Uri(url).LocalPath);
                }
                else if (url != null && (url.StartsWith("http://") || url.StartsWith("https://")))
                {
                    HttpResponseMessage response = form == null
                        ? await sClient.GetAsync(url)
                        : await sClient.PostAsync(url, new FormUrlEncodedContent(form.mFields));
                    mBytes = await response.Content.ReadAsByteArrayAsync();
                    if ((int)response.StatusCode >= 400)
                    {
                        mError = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                else
                {
                    mError = "unsupported URL: " + url;
                }
            }
            catch (Exception e)
            {
                mError = e.Message;
            }
            mDone = true;
        }

        public bool isDone
        {
            get { return mDone; }
        }

        public float progress
        {
            // Only 0 or 1 here; Unity reports fractional progress while the download runs.
            get { return mDone ? 1 : 0; }
        }

        public string error
        {
            get { return mDone ? mError : null; }
        }

        public byte[] bytes
        {
            get { return mDone && mBytes != null ? mBytes : new byte[0]; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        // Nothing is drawn: a downloaded image is a blank texture.
        public Texture2D texture
        {
            get { return new Texture2D(1, 1); }
        }

        public AssetBundle assetBundle
        {
            // Null in this stub; Unity gives the bundle loaded from the downloaded data.
            get { return null; }
        }

        /// <summary>
        /// Empty here; Unity's Dispose stops the download and frees its data.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
