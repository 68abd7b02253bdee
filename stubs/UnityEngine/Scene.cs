// Stand-in for the Unity engine: the player loop (Awake, OnEnable, Start, Update, Invoke, coroutines,
// OnDisable, OnDestroy), Instantiate and Destroy, plus the host-side API (not Unity's) with which the
// host program and the tests build scenes, run frames and give input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        // How deep blank children are made for unset public fields (a child's script fills its own).
        const int kFillDepth = 3;
        const BindingFlags kDeclared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        class PendingInvoke
        {
            public MonoBehaviour Owner;
            public MethodInfo Method;
            public double Due;
            public long Seq;
        }

        // Live scene objects and components, in creation order.
        internal static readonly List<GameObject> sObjects = new List<GameObject>();
        internal static readonly List<Component> sComponents = new List<Component>();
        internal static bool sMakingPrefab;
        internal static bool sRunning;
        internal static int sFrame;
        internal static double sTime;
        internal static float sDeltaTime;
        internal static string sDataPath = Path.Combine(Directory.GetCurrentDirectory(), "saves");
        internal static SystemLanguage? sLanguage;

        static readonly List<Object> sPendingDestroy = new List<Object>();
        static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        static readonly List<PendingInvoke> sInvokes = new List<PendingInvoke>();
        static readonly List<KeyValuePair<int, Action>> sLater = new List<KeyValuePair<int, Action>>();
        static readonly HashSet<GameObject> sDragging = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
        static readonly Dictionary<(Type, string), MethodInfo> sMessages = new Dictionary<(Type, string), MethodInfo>();
        static int sFillDepth;
        static long sInvokeSeq;

        /// <summary>The billing stand-in answers paid only while this is set (by a test).</summary>
        public static bool BillingAnswersPaid { get; set; }

        public static void RunFrame(float deltaTime)
        {
            sRunning = true;
            sFrame++;
            sDeltaTime = deltaTime;
            sTime += deltaTime;
            Input.BeginFrame();
            foreach (Component c in sComponents.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.mAwoken && !mb.mDestroyed && mb.mGameObject.activeInHierarchy)
                {
                    Wake(mb);
                }
            }
            foreach (Component c in sComponents.ToArray())
            {
                if (c is MonoBehaviour mb && mb.mOn && !mb.mStarted && !mb.mDestroyed)
                {
                    mb.mStarted = true;
                    Call(mb, "Start");
                }
            }
            foreach (Component c in sComponents.ToArray())
            {
                if (c is MonoBehaviour mb && mb.mOn && mb.mStarted && !mb.mDestroyed)
                {
                    Call(mb, "Update");
                }
            }
            // No FixedUpdate or LateUpdate is ever called, while in Unity's loop LateUpdate
            // follows Update each frame.
            RunInvokes();
            foreach (Coroutine co in sCoroutines.ToArray())
            {
                if (!co.mDone && IsReady(co))
                {
                    Step(co);
                }
            }
            ProcessDestroy();
            Input.EndFrame();
        }

        public static void Reset()
        {
            for (int i = 0; i < 10 && sObjects.Count > 0; i++)
            {
                foreach (GameObject root in Roots().ToList())
                {
                    DestroyNow(root);
                }
                RemoveDestroyed();
            }
            sObjects.Clear();
            sComponents.Clear();
            sPendingDestroy.Clear();
            sCoroutines.Clear();
            sInvokes.Clear();
            sLater.Clear();
            sDragging.Clear();
            Resources.sPrefabs.Clear();
            Input.Clear();
            BillingAnswersPaid = false;
            sTime = 0;
            sDeltaTime = 0;
            sFrame = 0;
            sRunning = false;
        }

        /// <summary>
        /// Makes a tree the host built (before it woke) the prefab that Resources.Load gives for
        /// path, as a prefab asset would hold it; its scripts' unset fields are still filled blank.
        /// </summary>
        public static void SetPrefab(string path, GameObject root)
        {
            TakeOutOfScene(root);
            root.mBlankPrefab = true;
            Resources.sPrefabs[path] = root;
        }

        static void TakeOutOfScene(GameObject go)
        {
            go.mInScene = false;
            sObjects.Remove(go);
            sComponents.RemoveAll(c => c.mGameObject == go);
            foreach (Transform child in go.transform.mChildren)
            {
                TakeOutOfScene(child.gameObject);
            }
        }

        public static void SetDataPath(string path)
        {
            sDataPath = Path.GetFullPath(path);
            PlayerPrefs.Reload();
        }

        public static void SetLanguage(SystemLanguage lang)
        {
            sLanguage = lang;
        }

        public static void SetTouches(TouchPhase phase, params Vector2[] positions)
        {
            Input.SetTouches(phase, positions);
        }

        public static void SetMouse(Vector2 position, bool buttonDown)
        {
            Input.sMousePosition = position;
            Input.sMouse = buttonDown;
        }

        public static List<GameObject> GetRootObjects()
        {
            return Roots().ToList();
        }

        /// <summary>One line per active object: its path, then text, value and interactable=false.</summary>
        public static string ListScene(GameObject root)
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject go in root == null ? Roots().ToList() : new List<GameObject> { root })
            {
                ListObject(go, sb);
            }
            return sb.ToString();
        }

        public static void PointerClick(GameObject target, Vector2 screenPos)
        {
            PointerEventData data = new PointerEventData();
            data.position = screenPos;
            foreach (IPointerClickHandler h in Handlers<IPointerClickHandler>(target))
            {
                Guard(() => h.OnPointerClick(data));
            }
        }

        public static void Drag(GameObject target, Vector2 screenPos, Vector2 delta)
        {
            PointerEventData data = new PointerEventData();
            data.position = screenPos;
            data.delta = delta;
            if (sDragging.Add(target))
            {
                foreach (IBeginDragHandler h in Handlers<IBeginDragHandler>(target))
                {
                    Guard(() => h.OnBeginDrag(data));
                }
            }
            foreach (IDragHandler h in Handlers<IDragHandler>(target))
            {
                Guard(() => h.OnDrag(data));
            }
        }

        public static void EndDrag(GameObject target, Vector2 screenPos)
        {
            PointerEventData data = new PointerEventData();
            data.position = screenPos;
            sDragging.Remove(target);
            foreach (IEndDragHandler h in Handlers<IEndDragHandler>(target))
            {
                Guard(() => h.OnEndDrag(data));
            }
        }

        // ---- engine internals ----

        static List<T> Handlers<T>(GameObject target)
        {
            List<T> list = new List<T>();
            if (target.activeInHierarchy)
            {
                foreach (Component c in target.mComponents.ToArray())
                {
                    if (c is T h && (!(c is Behaviour b) || b.mEnabled))
                    {
                        list.Add(h);
                    }
                }
            }
            return list;
        }

        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        internal static void LogException(Exception e)
        {
            string stack = e.StackTrace ?? "";
            int end = stack.IndexOf('\n');
            string first = (end < 0 ? stack : stack.Substring(0, end)).Trim();
            // Only the exception's first stack frame is logged, while Unity's console shows the
            // whole trace.
            Debug.LogError(e.GetType().Name + ": " + e.Message + (first.Length > 0 ? "\n  " + first : ""));
        }

        /// <summary>Runs an action at the next frame (the billing stand-in's answers).</summary>
        internal static void Later(Action action)
        {
            sLater.Add(new KeyValuePair<int, Action>(sFrame, action));
        }

        static IEnumerable<GameObject> Roots()
        {
            return sObjects.Where(go => !go.mDestroyed && go.transform.mParent == null);
        }

        static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            AddSubtree(root, list);
            return list;
        }

        static void AddSubtree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.mChildren)
            {
                AddSubtree(child.gameObject, list);
            }
        }

        static string PathOf(GameObject go)
        {
            Transform parent = go.transform.mParent;
            return parent == null ? go.mName : PathOf(parent.gameObject) + "/" + go.mName;
        }

        static void ListObject(GameObject go, StringBuilder sb)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            sb.Append(PathOf(go));
            foreach (Component c in go.mComponents)
            {
                string text = c is Text t ? t.text : c is InputField i ? i.text : c is TextMesh m ? m.text : null;
                if (text != null)
                {
                    sb.Append(" text=\"").Append(text.Replace("\n", "\\n")).Append('"');
                }
                if (c is Slider s)
                {
                    sb.Append(" value=").Append(s.value.ToString("0.###", CultureInfo.InvariantCulture));
                }
                if (c is Selectable sel && !sel.interactable)
                {
                    sb.Append(" interactable=false");
                }
            }
            sb.Append('\n');
            foreach (Transform child in go.transform.mChildren.ToArray())
            {
                ListObject(child.gameObject, sb);
            }
        }

        internal static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string[] parts = name.TrimStart('/').Split('/');
                foreach (GameObject root in Roots().ToList())
                {
                    if (root.mName == parts[0] && root.mActiveSelf)
                    {
                        Transform found = parts.Length == 1 ? root.transform : FindPath(root.transform, parts, 1, true);
                        if (found != null)
                        {
                            return found.gameObject;
                        }
                    }
                }
                return null;
            }
            return sObjects.FirstOrDefault(go => !go.mDestroyed && go.mName == name && go.activeInHierarchy);
        }

        internal static Transform FindPath(Transform from, string[] parts, int index, bool activeOnly)
        {
            foreach (Transform child in from.mChildren)
            {
                if (child.gameObject.mName == parts[index] && (!activeOnly || child.gameObject.mActiveSelf))
                {
                    if (index == parts.Length - 1)
                    {
                        return child;
                    }
                    Transform found = FindPath(child, parts, index + 1, activeOnly);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        internal static Object FindObjectOfType(Type type)
        {
            if (type == typeof(GameObject))
            {
                return sObjects.FirstOrDefault(go => !go.mDestroyed && go.activeInHierarchy);
            }
            return sComponents.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.mDestroyed && c.mGameObject.activeInHierarchy);
        }

        // ---- lifecycle ----

        static MethodInfo Message(Type type, string name)
        {
            if (!sMessages.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(name, kDeclared, null, Type.EmptyTypes, null);
                }
                sMessages[(type, name)] = method;
            }
            return method;
        }

        static void Call(MonoBehaviour mb, string message)
        {
            MethodInfo method = Message(mb.GetType(), message);
            if (method != null)
            {
                Call(mb, method, null);
            }
        }

        static void Call(MonoBehaviour mb, MethodInfo method, object[] args)
        {
            try
            {
                object result = method.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (result is IEnumerator routine)
                {
                    StartCoroutine(mb, routine);
                }
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        /// <summary>Brings a game object's subtree up to date: wakes, enables or disables its scripts.</summary>
        internal static void Sync(GameObject go)
        {
            // Before the first RunFrame sets sRunning this does nothing, so scripts get no Awake,
            // OnEnable or OnDisable until that frame's wake pass. Unity calls these at once.
            if (!sRunning || !go.mInScene || go.mDestroyed)
            {
                return;
            }
            foreach (GameObject o in Subtree(go))
            {
                foreach (Component c in o.mComponents.ToArray())
                {
                    Sync(c);
                }
            }
        }

        internal static void Sync(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || !sRunning || mb.mDestroyed || !mb.mGameObject.mInScene)
            {
                return;
            }
            bool active = mb.mGameObject.activeInHierarchy;
            if (!mb.mAwoken)
            {
                if (active)
                {
                    Wake(mb);
                }
                return;
            }
            bool on = active && mb.mEnabled;
            if (on && !mb.mOn)
            {
                mb.mOn = true;
                Call(mb, "OnEnable");
            }
            else if (!on && mb.mOn)
            {
                mb.mOn = false;
                if (!active)
                {
                    StopCoroutines(mb);
                }
                Call(mb, "OnDisable");
            }
        }

        static void Wake(MonoBehaviour mb)
        {
            mb.mAwoken = true;
            Fill(mb);
            Call(mb, "Awake");
            if (!mb.mDestroyed && !mb.mOn && mb.mEnabled && mb.mGameObject.activeInHierarchy)
            {
                mb.mOn = true;
                Call(mb, "OnEnable");
            }
        }

        // Each unset public scene-object field gets a blank child named after it, as a scene would
        // have wired a widget there. Asset fields (Sprite, TextAsset, ...) stay unset.
        internal static void Fill(MonoBehaviour mb)
        {
            // Unity leaves an unassigned reference field null rather than making an object for it.
            if (sFillDepth >= kFillDepth)
            {
                return;
            }
            sFillDepth++;
            try
            {
                foreach (FieldInfo field in mb.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    Type type = field.FieldType;
                    bool sceneType = type == typeof(GameObject)
                        || (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters);
                    if (!sceneType || !ReferenceEquals(field.GetValue(mb), null))
                    {
                        continue;
                    }
                    GameObject child = new GameObject(field.Name);
                    child.transform.SetParent(mb.transform, false);
                    object value = child;
                    if (typeof(Transform).IsAssignableFrom(type))
                    {
                        value = child.transform;
                    }
                    else if (type != typeof(GameObject))
                    {
                        value = child.AddComponent(type);
                    }
                    field.SetValue(mb, value);
                }
            }
            finally
            {
                sFillDepth--;
            }
        }

        // ---- Invoke, coroutines, SendMessage ----

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time)
        {
            MethodInfo method = Message(owner.GetType(), methodName);
            if (method == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            PendingInvoke invoke = new PendingInvoke();
            invoke.Owner = owner;
            invoke.Method = method;
            invoke.Due = sTime + time;
            invoke.Seq = ++sInvokeSeq;
            sInvokes.Add(invoke);
        }

        static void RunInvokes()
        {
            List<PendingInvoke> due = sInvokes.Where(i => i.Due <= sTime).OrderBy(i => i.Due).ThenBy(i => i.Seq).ToList();
            sInvokes.RemoveAll(i => due.Contains(i));
            foreach (PendingInvoke invoke in due)
            {
                if (!invoke.Owner.mDestroyed)
                {
                    Call(invoke.Owner, invoke.Method, null);
                }
            }
            List<KeyValuePair<int, Action>> later = sLater.Where(l => l.Key < sFrame).ToList();
            sLater.RemoveAll(l => l.Key < sFrame);
            foreach (KeyValuePair<int, Action> l in later)
            {
                Guard(l.Value);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.mGameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.mOwner = owner;
            co.mRoutine = routine;
            sCoroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in sCoroutines)
            {
                if (ReferenceEquals(co.mOwner, owner))
                {
                    co.mDone = true;
                }
            }
            sCoroutines.RemoveAll(co => co.mDone);
        }

        static bool IsReady(Coroutine co)
        {
            if (co.mFrame >= sFrame)
            {
                return false;
            }
            if (co.mWait is WaitForSeconds)
            {
                return sTime >= co.mUntil;
            }
            if (co.mWait is WWW www)
            {
                return www.isDone;
            }
            if (co.mWait is Coroutine inner)
            {
                return inner.mDone;
            }
            // Any other yielded value, null or an IEnumerator alike, resumes on the next frame.
            // Unity runs a yielded IEnumerator as a nested coroutine and waits for it to finish.
            return true;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try
            {
                more = co.mRoutine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }
            if (!more || co.mDone)
            {
                co.mDone = true;
                sCoroutines.Remove(co);
                return;
            }
            co.mWait = co.mRoutine.Current;
            co.mFrame = sFrame;
            if (co.mWait is WaitForSeconds wait)
            {
                co.mUntil = sTime + wait.mSeconds;
            }
        }

        /// <summary>Calls methodName on each script of go (not when go is inactive); false when none has it.</summary>
        internal static bool SendMessage(GameObject go, string methodName, object value)
        {
            bool received = false;
            if (!go.activeInHierarchy)
            {
                return false;
            }
            foreach (Component c in go.mComponents.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.mDestroyed)
                {
                    continue;
                }
                for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo method = t.GetMethods(kDeclared).FirstOrDefault(m => m.Name == methodName && Accepts(m, value));
                    if (method != null)
                    {
                        received = true;
                        Call(mb, method, method.GetParameters().Length == 0 ? null : new object[] { value });
                        break;
                    }
                }
            }
            // Nothing is logged when no script received the message. Unity's default
            // RequireReceiver option logs an error.
            return received;
        }

        static bool Accepts(MethodInfo method, object value)
        {
            ParameterInfo[] ps = method.GetParameters();
            if (ps.Length == 0)
            {
                return true;
            }
            return ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value));
        }

        // ---- Instantiate and Destroy ----

        internal static Object Instantiate(Object original)
        {
            GameObject root = original is Component comp ? comp.mGameObject : original as GameObject;
            // Anything but a game object or component throws here. Unity's Instantiate also copies
            // other objects, such as materials.
            if (ReferenceEquals(root, null))
            {
                throw new NotSupportedException("Instantiate copies game objects and components only");
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<GameObject> tree = Subtree(root);
            foreach (GameObject go in tree)
            {
                GameObject copy = new GameObject(go.mName);
                copy.mActiveSelf = go.mActiveSelf;
                copy.mBlankInstance = go.mBlankPrefab || go.mBlankInstance;
                map[go] = copy;
                map[go.transform] = copy.transform;
                for (int i = 1; i < go.mComponents.Count; i++)
                {
                    map[go.mComponents[i]] = copy.AddRaw(go.mComponents[i].GetType());
                }
            }
            foreach (GameObject go in tree)
            {
                RectTransform from = (RectTransform)go.transform;
                RectTransform to = (RectTransform)((GameObject)map[go]).transform;
                if (go == root)
                {
                    to.mLocalPosition = from.position;
                }
                else
                {
                    to.mParent = (Transform)map[from.mParent];
                    to.mParent.mChildren.Add(to);
                    to.mLocalPosition = from.mLocalPosition;
                }
                to.mLocalScale = from.mLocalScale;
                to.mRotation = from.mRotation;
                to.mWidth = from.mWidth;
                to.mHeight = from.mHeight;
                for (int i = 1; i < go.mComponents.Count; i++)
                {
                    CopyFields(go.mComponents[i], (Component)map[go.mComponents[i]], map);
                }
            }
            GameObject cloneRoot = (GameObject)map[root];
            cloneRoot.mName = root.mName + "(Clone)";
            Sync(cloneRoot);
            return (Object)map[original];
        }

        // Copies the fields of the component's own types (the engine's base classes hold lifecycle state).
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            // All declared fields are copied, private and non-serialized ones too. Unity copies
            // only serialized fields and leaves the rest as a fresh instance has them.
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(kDeclared))
                {
                    field.SetValue(to, Remap(field.GetValue(from), map));
                }
            }
            if (from is Behaviour b)
            {
                ((Behaviour)to).mEnabled = b.mEnabled;
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out object copy) ? copy : value;
            }
            if (value is UnityEventBase e)
            {
                return e.Copy(d => d.Target is Object t && map.TryGetValue(t, out object c)
                    ? Delegate.CreateDelegate(d.GetType(), c, d.Method) : d);
            }
            if (value is Object[] array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Remap(array[i], map), i);
                }
                return copy;
            }
            return value;
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null)
            {
                sPendingDestroy.Add(obj);
            }
        }

        static void ProcessDestroy()
        {
            while (sPendingDestroy.Count > 0)
            {
                Object[] list = sPendingDestroy.ToArray();
                sPendingDestroy.Clear();
                foreach (Object obj in list)
                {
                    DestroyNow(obj);
                }
            }
            RemoveDestroyed();
        }

        static void RemoveDestroyed()
        {
            sObjects.RemoveAll(go => go.mDestroyed);
            sComponents.RemoveAll(c => c.mDestroyed);
            sCoroutines.RemoveAll(co => co.mOwner.mDestroyed);
            sInvokes.RemoveAll(i => i.Owner.mDestroyed);
        }

        static void DestroyNow(Object obj)
        {
            // A Transform is skipped silently, while Unity refuses it with an error that
            // destroying the transform component is not allowed.
            if (obj.mDestroyed || obj is Transform)
            {
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> tree = Subtree(go);
                List<MonoBehaviour> scripts = tree.SelectMany(o => o.mComponents).OfType<MonoBehaviour>().ToList();
                foreach (MonoBehaviour mb in scripts)
                {
                    Disable(mb);
                }
                foreach (MonoBehaviour mb in scripts)
                {
                    if (mb.mAwoken)
                    {
                        Call(mb, "OnDestroy");
                    }
                }
                Transform parent = go.transform.mParent;
                if (parent != null)
                {
                    parent.mChildren.RemoveAll(t => ReferenceEquals(t, go.transform));
                }
                foreach (GameObject o in tree)
                {
                    o.mDestroyed = true;
                    foreach (Component c in o.mComponents)
                    {
                        c.mDestroyed = true;
                    }
                }
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                    if (mb.mAwoken)
                    {
                        Call(mb, "OnDestroy");
                    }
                }
                c.mGameObject.mComponents.RemoveAll(x => ReferenceEquals(x, c));
                c.mDestroyed = true;
            }
            else
            {
                obj.mDestroyed = true;
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (mb.mOn)
            {
                mb.mOn = false;
                Call(mb, "OnDisable");
            }
        }
    }
}
