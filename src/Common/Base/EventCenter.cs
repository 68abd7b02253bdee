/*
 * Keeps one multicast EventHandler per event name. AddEventHandler combines a handler in,
 * RemoveEventHandler takes it out and drops the name once none are left, and SendEvent calls the
 * combined delegate.
 */
using System;
using System.Collections.Generic;

namespace Common.Base
{
    /// <summary>
    /// Named events with System.EventHandler handlers. A handler is removed by delegate equality,
    /// so a new delegate of the same method and target removes it.
    /// </summary>
    public class EventCenter : Singleton<EventCenter>
    {
        private Dictionary<string, EventHandler> mHandlers = new Dictionary<string, EventHandler>();

        public void AddEventHandler(string name, EventHandler handler)
        {
            EventHandler handlers;
            mHandlers.TryGetValue(name, out handlers);
            // For a new name TryGetValue leaves handlers null, and null plus handler gives just
            // handler, so the first add needs no special case.
            mHandlers[name] = handlers + handler;
        }

        public void RemoveEventHandler(string name, EventHandler handler)
        {
            EventHandler handlers;
            if (mHandlers.TryGetValue(name, out handlers))
            {
                handlers -= handler;
                if (handlers == null)
                {
                    mHandlers.Remove(name);
                }
                else
                {
                    mHandlers[name] = handlers;
                }
            }
        }

        public void SendEvent(string name, object sender = null, EventArgs args = null)
        {
            EventHandler handlers;
            if (mHandlers.TryGetValue(name, out handlers))
            {
                // A name with no handlers is ignored, and handlers get EventArgs.Empty when args
                // is null.
                handlers(sender, args ?? EventArgs.Empty);
            }
        }
    }
}
