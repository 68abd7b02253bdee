/*
 * Lets code attach click, drag and end-drag handlers to any object at run time. Each Set method
 * fetches or adds the object's listener and overwrites one handler field, so a second Set of the
 * same kind replaces the first handler instead of adding to it, and passing null clears it.
 * Unity's event system then calls the listener's interface methods.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Common.Base
{
    public delegate void PointerHandler(GameObject go, PointerEventData data);

    /// <summary>
    /// Pointer handlers set on an object in code: each object gets one EventTriggerListener that
    /// receives the pointer events and passes them on.
    /// </summary>
    public static class EventTriggerManager
    {
        public static void SetClickHandler(GameObject go, PointerHandler handler)
        {
            GetListener(go).onClick = handler;
        }

        public static void SetDragHandler(GameObject go, PointerHandler handler)
        {
            GetListener(go).onDrag = handler;
        }

        public static void SetEndDragHandler(GameObject go, PointerHandler handler)
        {
            GetListener(go).onEndDrag = handler;
        }

        /// <summary>
        /// Reusing the existing listener keeps handlers of the other kinds that were set earlier on
        /// the same object.
        /// </summary>
        static EventTriggerListener GetListener(GameObject go)
        {
            EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
            if (listener == null)
            {
                listener = go.AddComponent<EventTriggerListener>();
            }
            return listener;
        }
    }

    public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, IDragHandler, IEndDragHandler
    {
        public PointerHandler onClick;
        public PointerHandler onDrag;
        public PointerHandler onEndDrag;

        public void OnPointerClick(PointerEventData eventData)
        {
            // An event whose handler is unset is ignored, so an object can take drags without a
            // click handler.
            if (onClick != null)
            {
                onClick(gameObject, eventData);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (onDrag != null)
            {
                onDrag(gameObject, eventData);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (onEndDrag != null)
            {
                onEndDrag(gameObject, eventData);
            }
        }
    }
}
