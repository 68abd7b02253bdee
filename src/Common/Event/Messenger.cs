/*
 * Keeps one combined delegate per event name in a static table. AddListener and RemoveListener
 * wrap the shared Add and Remove, and each Broadcast casts the stored delegate to the callback
 * type it was called with.
 */
using System;
using System.Collections.Generic;

namespace Common.Event
{
    public delegate void Callback();
    public delegate void Callback<T>(T arg1);

    /// <summary>
    /// Named broadcasts with no argument or one typed argument. An event's listeners all take the
    /// same argument type. A broadcast calls the listeners there were when it started, so a
    /// listener may add or remove listeners while it runs.
    /// </summary>
    public static class Messenger
    {
        /// <summary>
        /// Values are Callback or Callback&lt;T&gt; delegates stored as Delegate, so one table
        /// holds events of every argument type.
        /// </summary>
        private static Dictionary<string, Delegate> sEventTable = new Dictionary<string, Delegate>();

        public static void AddListener(string eventType, Callback handler)
        {
            Add(eventType, handler);
        }

        public static void AddListener<T>(string eventType, Callback<T> handler)
        {
            Add(eventType, handler);
        }

        public static void RemoveListener(string eventType, Callback handler)
        {
            Remove(eventType, handler);
        }

        public static void RemoveListener<T>(string eventType, Callback<T> handler)
        {
            Remove(eventType, handler);
        }

        public static void Broadcast(string eventType)
        {
            Delegate d;
            // The cast throws InvalidCastException if the listeners were added with an argument
            // type, and an event with no listeners is skipped.
            if (sEventTable.TryGetValue(eventType, out d))
            {
                ((Callback)d)();
            }
        }

        public static void Broadcast<T>(string eventType, T arg1)
        {
            Delegate d;
            if (sEventTable.TryGetValue(eventType, out d))
            {
                ((Callback<T>)d)(arg1);
            }
        }

        static void Add(string eventType, Delegate handler)
        {
            Delegate d;
            sEventTable.TryGetValue(eventType, out d);
            // Delegate.Combine throws ArgumentException when the handler's type differs from the
            // stored one, which keeps one argument type per event.
            sEventTable[eventType] = Delegate.Combine(d, handler);
        }

        static void Remove(string eventType, Delegate handler)
        {
            Delegate d;
            if (sEventTable.TryGetValue(eventType, out d))
            {
                d = Delegate.Remove(d, handler);
                // Removing the last listener leaves null, so the name is dropped and a later
                // Broadcast finds nothing.
                if (d == null)
                {
                    sEventTable.Remove(eventType);
                }
                else
                {
                    sEventTable[eventType] = d;
                }
            }
        }
    }
}
