using UnityEngine;

namespace Common.Base
{
    /// <summary>
    /// A component that its scene holds once. It registers in Awake and then calls
    /// OnSingletonAwake; GetInstance also finds it in the scene when Awake has not run yet, or when
    /// the stored one was destroyed (a subclass with its own OnDestroy hides the one here).
    /// </summary>
    public class MonoSceneSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T sInstance;

        public static T GetInstance()
        {
            if (sInstance == null)
            {
                sInstance = FindObjectOfType<T>();
            }
            return sInstance;
        }

        void Awake()
        {
            sInstance = this as T;
            OnSingletonAwake();
        }

        protected virtual void OnSingletonAwake()
        {
        }

        void OnDestroy()
        {
            if (ReferenceEquals(sInstance, this))
            {
                sInstance = null;
            }
        }
    }
}
