using System;
using System.Collections.Generic;
using Common.Event;
using UnityEngine;

namespace Common.Base
{
    /// <summary>
    /// Timers on game time, and the server's clock. The timers are driven by a TimerRunner object
    /// made on first use; when a reset of the scene destroyed it, the next AddTimer makes a new one,
    /// and the timers of the old scene are dropped with it.
    /// </summary>
    public static class TimerManager
    {
        class Timer
        {
            public float remaining;
            public float interval;
            public Callback callback;
        }

        private static Dictionary<uint, Timer> sTimers = new Dictionary<uint, Timer>();
        private static uint sNextId = 1;
        private static TimerRunner sRunner;

        private static bool sHasServerTime = false;
        private static long sServerTime;
        private static DateTime sServerTimeAt;

        private static readonly DateTime kEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Calls callback after delay seconds, then every interval seconds when interval > 0.
        /// Returns the id for DelTimer; ids start at 1.
        /// </summary>
        public static uint AddTimer(float delay, float interval, Callback callback)
        {
            if (sRunner == null)
            {
                sTimers.Clear();
                GameObject go = new GameObject("TimerManager");
                UnityEngine.Object.DontDestroyOnLoad(go);
                sRunner = go.AddComponent<TimerRunner>();
            }

            Timer timer = new Timer();
            timer.remaining = delay;
            timer.interval = interval;
            timer.callback = callback;
            uint id = sNextId++;
            sTimers[id] = timer;
            return id;
        }

        public static void DelTimer(uint timerId)
        {
            sTimers.Remove(timerId);
        }

        // A timer is called at most once a frame. Callbacks may add and delete timers.
        internal static void Update(float deltaTime)
        {
            List<uint> ids = new List<uint>(sTimers.Keys);
            foreach (uint id in ids)
            {
                Timer timer;
                if (!sTimers.TryGetValue(id, out timer))
                {
                    continue;
                }
                timer.remaining -= deltaTime;
                if (timer.remaining > 0)
                {
                    continue;
                }
                if (timer.interval > 0)
                {
                    timer.remaining += timer.interval;
                }
                else
                {
                    sTimers.Remove(id);
                }
                timer.callback();
            }
        }

        /// <summary>
        /// Called by the login with the server's time in milliseconds.
        /// </summary>
        public static void SetServerTime(long ms)
        {
            sServerTime = ms;
            sServerTimeAt = DateTime.UtcNow;
            sHasServerTime = true;
        }

        /// <summary>
        /// The server's time in milliseconds: the login's server time plus the real time passed
        /// since. Before any login, the local UTC time.
        /// </summary>
        public static double GetServerTime()
        {
            if (!sHasServerTime)
            {
                return (DateTime.UtcNow - kEpoch).TotalMilliseconds;
            }
            return sServerTime + (DateTime.UtcNow - sServerTimeAt).TotalMilliseconds;
        }

        /// <summary>
        /// "hh:mm:ss"; the hours may pass 24.
        /// </summary>
        public static string GetTimeFmt(uint seconds)
        {
            return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
        }
    }

    internal class TimerRunner : MonoBehaviour
    {
        void Update()
        {
            TimerManager.Update(Time.deltaTime);
        }
    }
}
