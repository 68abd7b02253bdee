using UnityEngine;

namespace Common.Base
{
    /// <summary>
    /// A component with one instance: the scene's one, or else a new object named after the type
    /// holding it, which lives across scenes. Unity calls only the most derived Awake and OnDestroy,
    /// so GetInstance does not rely on them: it looks the instance up again whenever the stored one
    /// is missing or destroyed.
    /// </summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T sInstance;

        public static T GetInstance()
        {
            if (sInstance == null)
            {
                sInstance = FindObjectOfType<T>();
                if (sInstance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    sInstance = go.AddComponent<T>();
                }
            }
            return sInstance;
        }

        public virtual void OnUninitSingleton()
        {
        }

        void Awake()
        {
            if (sInstance == null)
            {
                sInstance = this as T;
            }
        }

        void OnDestroy()
        {
            if (ReferenceEquals(sInstance, this))
            {
                OnUninitSingleton();
                sInstance = null;
            }
        }
    }
}
