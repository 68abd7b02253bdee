// Stand-in for the game's server: the two web endpoints the game fetches, the version check
// (GET /version?v=a.b.c.d&c=channel) and the remote config (POST /config).
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServer
{
    public class Web
    {
        private HttpListener mListener = new HttpListener();
        private string mMinVersion;
        private string mUpdateUrl;
        private bool mRedeem;
        private bool mIdle;

        public Web(int port, string minVersion, string updateUrl, bool redeem, bool idle)
        {
            mMinVersion = minVersion;
            mUpdateUrl = updateUrl;
            mRedeem = redeem;
            mIdle = idle;
            mListener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
        }

        public void Start()
        {
            mListener.Start();
            Thread thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Start();
        }

        private void Run()
        {
            while (true)
            {
                HttpListenerContext context = mListener.GetContext();
                try
                {
                    Serve(context);
                }
                catch (Exception e)
                {
                    Console.WriteLine("web error: " + e.Message);
                }
            }
        }

        private void Serve(HttpListenerContext context)
        {
            string form;
            using (StreamReader reader = new StreamReader(context.Request.InputStream))
            {
                form = reader.ReadToEnd();
            }
            string path = context.Request.Url.AbsolutePath;
            JsonData answer = new JsonData();
            if (path == "/version")
            {
                string version = context.Request.QueryString["v"];
                if (mMinVersion.Length > 0 && CompareVersion(version, mMinVersion) < 0)
                {
                    answer["e"] = -1;
                    answer["v"] = mMinVersion;
                    answer["url"] = mUpdateUrl;
                }
                else
                {
                    answer["e"] = 0;
                    answer["ab"] = new JsonData();
                    answer["ab"].SetJsonType(JsonType.Array);
                }
            }
            else if (path == "/config")
            {
                answer["redeem"] = mRedeem ? 1 : 0;
                answer["idle"] = mIdle ? 1 : 0;
            }
            else
            {
                context.Response.StatusCode = 404;
                answer["e"] = -1;
            }
            string text = answer.ToJson();
            byte[] data = Encoding.UTF8.GetBytes(text);
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
            Console.WriteLine("web {0} {1} {2}-> {3}", context.Request.HttpMethod, context.Request.Url.PathAndQuery,
                form.Length > 0 ? "[" + form + "] " : string.Empty, text);
        }

        // Compares dotted versions number by number; a missing or unreadable number counts as 0.
        private static int CompareVersion(string a, string b)
        {
            string[] left = (a ?? string.Empty).Split('.');
            string[] right = b.Split('.');
            for (int i = 0; i < Math.Max(left.Length, right.Length); i++)
            {
                int x = 0;
                int y = 0;
                if (i < left.Length)
                {
                    int.TryParse(left[i], out x);
                }
                if (i < right.Length)
                {
                    int.TryParse(right[i], out y);
                }
                if (x != y)
                {
                    return x.CompareTo(y);
                }
            }
            return 0;
        }
    }
}
