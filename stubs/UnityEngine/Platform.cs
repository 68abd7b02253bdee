// Stand-in for the Unity engine: application, device, time, screen, input and the debug console.
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        French = 14,
        German = 15,
        Japanese = 22,
        Korean = 23,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
    }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            // Always Android in this stub, unlike Unity, which reports the platform the player
            // actually runs on.
            get { return RuntimePlatform.Android; }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                if (Host.sLanguage.HasValue)
                {
                    return Host.sLanguage.Value;
                }
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                // Only a LANG starting with zh maps to Chinese, and everything else to English.
                // Unity reports the device's language from its full list.
                return lang.StartsWith("zh") ? SystemLanguage.ChineseSimplified : SystemLanguage.English;
            }
        }

        public static string persistentDataPath
        {
            get { return Host.sDataPath; }
        }

        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }

        public static void OpenURL(string url)
        {
            // Only prints the address, while Unity opens it in the system browser.
            Console.WriteLine("[OpenURL] " + url);
        }

        public static void Quit()
        {
            // Only prints and lets the program go on, while a Unity player build exits.
            Console.WriteLine("[Quit]");
        }
    }

    public static class SystemInfo
    {
        // Derived from the save folder, so two save folders are two devices.
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(Path.GetFullPath(Host.sDataPath)));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public static class Time
    {
        static readonly Stopwatch sClock = Stopwatch.StartNew();

        public static float deltaTime
        {
            get { return Host.sDeltaTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return Host.sDeltaTime; }
        }

        public static float time
        {
            get { return (float)Host.sTime; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)sClock.Elapsed.TotalSeconds; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("[warning] " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("[error] " + message);
        }
    }

    public static class Screen
    {
        public static int width
        {
            // A fixed 1280 by 720, unlike Unity, where width and height give the current screen or
            // window size.
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4,
    }

    public struct Touch
    {
        internal int mFingerId;
        internal TouchPhase mPhase;
        internal Vector2 mPosition;
        internal Vector2 mDeltaPosition;

        public int fingerId
        {
            get { return mFingerId; }
        }

        public TouchPhase phase
        {
            get { return mPhase; }
        }

        public Vector2 position
        {
            get { return mPosition; }
        }

        public Vector2 deltaPosition
        {
            get { return mDeltaPosition; }
        }
    }

    // Driven by Host.SetTouches and Host.SetMouse; button presses and releases are seen per frame.
    public static class Input
    {
        static Touch[] sTouches = new Touch[0];
        internal static Vector3 sMousePosition;
        internal static bool sMouse;
        static bool sMouseBefore;
        static bool sMouseDown;
        static bool sMouseUp;

        public static int touchCount
        {
            get { return sTouches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return sTouches[index];
        }

        public static Vector3 mousePosition
        {
            get { return sMousePosition; }
        }

        public static bool GetMouseButton(int button)
        {
            // Only button 0 can be pressed here, while Unity also reports buttons 1 and 2.
            return button == 0 && sMouse;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && sMouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && sMouseUp;
        }

        internal static void SetTouches(TouchPhase phase, Vector2[] positions)
        {
            Touch[] touches = new Touch[positions.Length];
            for (int i = 0; i < positions.Length; i++)
            {
                touches[i].mFingerId = i;
                touches[i].mPhase = phase;
                touches[i].mPosition = positions[i];
                touches[i].mDeltaPosition = i < sTouches.Length ? positions[i] - sTouches[i].mPosition : Vector2.zero;
            }
            sTouches = touches;
        }

        internal static void BeginFrame()
        {
            sMouseDown = sMouse && !sMouseBefore;
            sMouseUp = !sMouse && sMouseBefore;
        }

        internal static void EndFrame()
        {
            sMouseBefore = sMouse;
        }

        internal static void Clear()
        {
            sTouches = new Touch[0];
            sMousePosition = Vector3.zero;
            sMouse = false;
            sMouseBefore = false;
            sMouseDown = false;
            sMouseUp = false;
        }
    }
}
