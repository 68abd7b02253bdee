using System.Net;
using UnityEngine;

namespace Common
{
    public static class Util
    {
        /// <summary>
        /// A distance on the screen in pixels as a distance in the world of an orthographic camera,
        /// whose view is 2 * orthographicSize high.
        /// </summary>
        public static Vector2 ScreenToWorld(Vector2 screenDelta, Camera camera)
        {
            return screenDelta * (2 * camera.orthographicSize / Screen.height);
        }

        public static Vector2 ScreenToWorldForPos(Vector2 screenPos, Camera camera)
        {
            return camera.ScreenToWorldPoint(screenPos);
        }

        public static bool IsIP(string host)
        {
            IPAddress address;
            return IPAddress.TryParse(host, out address);
        }

        // No UI is ray cast in this world: the host sends taps on the UI to their widgets itself,
        // so the pointer is never taken by the UI here.
        public static bool IsPointerOverUIObject()
        {
            return false;
        }

        public static bool IsPointerOverUIObject(Vector2 screenPos)
        {
            return false;
        }

        // The phones take touches; the editor takes the mouse.
        public static bool IsTouchDevice()
        {
            return Application.platform == RuntimePlatform.Android
                || Application.platform == RuntimePlatform.IPhonePlayer;
        }

        /// <summary>
        /// Destroys every child of parent (at the end of the frame, as Destroy does).
        /// </summary>
        public static void RemoveAllChildren(GameObject parent)
        {
            for (int i = parent.transform.childCount - 1; i >= 0; --i)
            {
                UnityEngine.Object.Destroy(parent.transform.GetChild(i).gameObject);
            }
        }
    }
}
