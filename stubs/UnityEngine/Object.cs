// Stand-in for the Unity engine: objects, game objects, components, behaviours and transforms.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal string mName;
        internal bool mDestroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return mName;
        }

        internal virtual void SetName(string value)
        {
            mName = value;
        }

        public static Object Instantiate(Object original)
        {
            return Host.Instantiate(original);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Host.Instantiate(original);
        }

        public static void Destroy(Object obj)
        {
            Host.Destroy(obj);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)Host.FindObjectOfType(typeof(T));
        }

        /// <summary>
        /// Does nothing in this stub; Unity keeps the target alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.mDestroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (other != null && ReferenceEquals(o, null))
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActiveSelf = true;
        // False for the blank prefabs of Resources: they are not in the scene and never wake.
        internal bool mInScene;
        internal bool mBlankPrefab;
        // An instance of a blank prefab adds a script it is asked for (GetComponent<T>).
        internal bool mBlankInstance;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            mName = name;
            mInScene = !Host.sMakingPrefab;
            // Every object here starts with a RectTransform as its first component and so as its
            // transform, where Unity gives a plain GameObject an ordinary Transform.
            AddRaw(typeof(RectTransform));
            if (mInScene)
            {
                Host.sObjects.Add(this);
            }
        }

        public Transform transform
        {
            get { return (Transform)mComponents[0]; }
        }

        public bool activeSelf
        {
            get { return mActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.mParent;
                return mActiveSelf && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value)
            {
                return;
            }
            mActiveSelf = value;
            Host.Sync(this);
        }

        internal Component AddRaw(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.mGameObject = this;
            mComponents.Add(c);
            if (mInScene)
            {
                Host.sComponents.Add(c);
            }
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component c = AddRaw(componentType);
            // A script added to a prefab instance has its widgets at once, as the prefab held them.
            if (mBlankInstance && c is MonoBehaviour mb)
            {
                Host.Fill(mb);
            }
            Host.Sync(c);
            return c;
        }

        internal T FindComponent<T>()
        {
            foreach (Component c in mComponents)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public T GetComponent<T>()
        {
            T found = FindComponent<T>();
            // For an instance of a blank prefab a missing non-abstract script is added and
            // returned here, where Unity's GetComponent returns null.
            if (found == null && mBlankInstance && typeof(MonoBehaviour).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract)
            {
                return (T)(object)AddComponent(typeof(T));
            }
            return found;
        }

        public T GetComponentInChildren<T>()
        {
            if (activeInHierarchy)
            {
                T found = FindComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            foreach (Transform child in transform.mChildren)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in mComponents)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public void SendMessage(string methodName, object value = null)
        {
            if (!Host.SendMessage(this, methodName, value))
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void SendMessageUpwards(string methodName, object value = null)
        {
            bool received = false;
            for (Transform t = transform; t != null; t = t.mParent)
            {
                received |= Host.SendMessage(t.gameObject, methodName, value);
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name)
        {
            return Host.Find(name);
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject
        {
            get { return mGameObject; }
        }

        public Transform transform
        {
            get { return mGameObject.transform; }
        }

        internal override string GetName()
        {
            return mGameObject.mName;
        }

        internal override void SetName(string value)
        {
            mGameObject.mName = value;
        }

        public T GetComponent<T>()
        {
            return mGameObject.GetComponent<T>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            mGameObject.SendMessage(methodName, value);
        }

        public void SendMessageUpwards(string methodName, object value = null)
        {
            mGameObject.SendMessageUpwards(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        internal bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled != value)
                {
                    mEnabled = value;
                    Host.Sync(this);
                }
            }
        }

        internal bool IsActiveAndEnabled()
        {
            return mEnabled && mGameObject.activeInHierarchy;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken;
        // OnEnable was called and OnDisable not since.
        internal bool mOn;
        internal bool mStarted;

        public void Invoke(string methodName, float time)
        {
            Host.AddInvoke(this, methodName, time);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Host.StopCoroutines(this);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float mSeconds;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal IEnumerator mRoutine;
        internal object mWait;
        internal int mFrame;
        internal double mUntil;
        internal bool mDone;
    }

    public class Transform : Component
    {
        internal Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();
        internal Vector3 mLocalPosition;
        internal Vector3 mLocalScale = Vector3.one;
        internal Quaternion mRotation = Quaternion.identity;

        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value); }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 position = this.position;
            Vector3 scale = lossyScale;
            if (mParent != null)
            {
                mParent.mChildren.Remove(this);
            }
            mParent = parent;
            if (parent != null)
            {
                parent.mChildren.Add(this);
            }
            if (worldPositionStays)
            {
                this.position = position;
                mLocalScale = parent == null ? scale : Divide(scale, parent.lossyScale);
            }
            Host.Sync(gameObject);
        }

        public int childCount
        {
            get { return mChildren.Count; }
        }

        public Transform GetChild(int index)
        {
            return mChildren[index];
        }

        public Transform Find(string name)
        {
            return Host.FindPath(this, name.Split('/'), 0, false);
        }

        public Vector3 localPosition
        {
            get { return mLocalPosition; }
            set { mLocalPosition = value; }
        }

        public Vector3 localScale
        {
            get { return mLocalScale; }
            set { mLocalScale = value; }
        }

        public Vector3 lossyScale
        {
            get { return mParent == null ? mLocalScale : Scale(mParent.lossyScale, mLocalScale); }
        }

        public Vector3 position
        {
            get { return mParent == null ? mLocalPosition : mParent.position + Scale(mParent.lossyScale, mLocalPosition); }
            set { mLocalPosition = mParent == null ? value : Divide(value - mParent.position, mParent.lossyScale); }
        }

        // Rotation is kept, not applied to the children's positions (nothing rotates a parent).
        public Quaternion rotation
        {
            get { return mRotation; }
            set { mRotation = value; }
        }

        static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1,
        }

        internal float mWidth = 100;
        internal float mHeight = 100;

        public Rect rect
        {
            // The pivot is fixed at the centre in this stub, so the rect always runs from minus
            // half to plus half the size, e.g. 100 by 100 gives x = -50 and y = -50; Unity places
            // the rect by the pivot, which only matches this for the centre pivot.
            get { return new Rect(-mWidth / 2, -mHeight / 2, mWidth, mHeight); }
        }

        /// <summary>
        /// Anchors play no part here: the size is stored straight as the rect's width or height,
        /// whereas Unity derives it from the anchors and sizeDelta.
        /// </summary>
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal)
            {
                mWidth = size;
            }
            else
            {
                mHeight = size;
            }
        }
    }
}
