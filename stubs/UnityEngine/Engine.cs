// Stand-in for Unity's player loop: lifecycle messages by method name, coroutines, Invoke, Time, Input,
// Instantiate's copying and Destroy. Engine is not a Unity type: it is the static loop the host and the
// tests drive, one call of Frame() per frame of a fixed 1/60 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Time
    {
        internal const float k_Frame = 1f / 60f;
        static float s_TimeScale = 1f;
        public static float timeScale { get => s_TimeScale; set => s_TimeScale = Math.Max(0f, value); }
        public static float deltaTime { get; internal set; } = k_Frame;
        public static float unscaledDeltaTime { get; internal set; } = k_Frame;
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        /// <summary>
        /// This advances only when Frame runs, by 1/60 s each time, so it always equals
        /// unscaledTime. In Unity it follows the wall clock, even while the game is paused.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// Only these key codes exist here. Unity's KeyCode has far more.
    /// </summary>
    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_Pending = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        // Not Unity: the host and the tests press a key; GetKeyDown reports it during the next frame.
        public static void SimulateKeyDown(KeyCode key) => s_Pending.Add(key);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal int m_ResumeFrame;
        internal float m_ResumeTime = -1f;
        internal Coroutine m_WaitFor;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_WaitUntil = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntil < 0f) m_WaitUntil = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < m_WaitUntil;
                if (!wait) m_WaitUntil = -1f;
                return wait;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => !m_Predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => m_Predicate();
    }

    public static class Engine
    {
        internal class PendingInvoke { public MonoBehaviour owner; public string method; public float time; }
        class PendingDestroy { public Object target; public float time; }

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<PendingInvoke> s_Invokes = new List<PendingInvoke>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<PendingDestroy> s_Destroys = new List<PendingDestroy>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Exceptions thrown by the scripts during lifecycle calls and coroutines: Unity logs them and goes on.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Forgets every object and all engine state, as on a fresh start of the program.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
            }
            s_Objects.Clear(); s_Behaviours.Clear(); s_Invokes.Clear(); s_Coroutines.Clear(); s_Destroys.Clear();
            Exceptions.Clear();
            Time.timeScale = 1f; Time.time = 0f; Time.unscaledTime = 0f; Time.frameCount = 0;
            Time.deltaTime = Time.unscaledDeltaTime = Time.k_Frame;
            Input.s_Pending.Clear(); Input.s_Down.Clear();
            PlatformState.ResetAll();
        }

        /// <summary>What loading a scene does: every root becomes active at once, then each wakes in the given order.</summary>
        public static void LoadScene(params GameObject[] roots)
        {
            foreach (GameObject root in roots) root.m_ActiveSelf = true;
            foreach (GameObject root in roots) ActivationChanged(root, true);
        }

        /// <summary>Runs one frame: input, Start, physics, Update, coroutines and Invoke, LateUpdate, destroys.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = Time.k_Frame;
            Time.deltaTime = Time.k_Frame * Time.timeScale;
            Time.unscaledTime += Time.unscaledDeltaTime;
            Time.time += Time.deltaTime;
            Input.s_Down.Clear();
            Input.s_Down.UnionWith(Input.s_Pending);
            Input.s_Pending.Clear();

            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started || !mb.m_OnEnableCalled || !mb.isActiveAndEnabled) continue;
                mb.m_Started = true;
                if (Call(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine);
            }
            // Physics steps once per frame by the scaled frame time, and FixedUpdate is never
            // called. Unity instead runs zero or more fixed steps of fixedDeltaTime per frame and
            // calls FixedUpdate before each one. For example, at timeScale 2, physics here
            // advances one step of 1/30 s.
            Physics.Simulate(Time.deltaTime);
            CallAll("Update");

            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                bool ready = co.m_WaitFor != null ? co.m_WaitFor.m_Done
                    : co.m_ResumeTime >= 0f ? Time.time >= co.m_ResumeTime
                    : Time.frameCount >= co.m_ResumeFrame;
                if (ready) Step(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);

            foreach (PendingInvoke inv in s_Invokes.ToArray())
            {
                if (inv.time > Time.time || !s_Invokes.Remove(inv)) continue;
                if (inv.owner) Call(inv.owner, inv.method);
            }
            CallAll("LateUpdate");

            foreach (PendingDestroy d in s_Destroys.ToArray())
            {
                if (d.time > Time.time) continue;
                s_Destroys.Remove(d);
                DestroyNow(d.target);
            }
        }

        static void CallAll(string method)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.m_Started && mb.isActiveAndEnabled && !mb.m_Destroyed) Call(mb, method);
        }

        static MethodInfo Find(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(flags))
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
            return s_Methods[(type, name)] = found;
        }

        internal static object Call(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        // ---- lifecycle -------------------------------------------------------------------------

        internal static void Awaken(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
            }
            if (!mb.m_OnEnableCalled && mb.enabled && mb.gameObject.activeInHierarchy && !mb.m_Destroyed)
            {
                mb.m_OnEnableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_OnEnableCalled) return;
            mb.m_OnEnableCalled = false;
            Call(mb, "OnDisable");
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.m_Awoken || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled) Awaken(mb); else Disable(mb);
        }

        internal static void ActivationChanged(GameObject go, bool becameActive)
        {
            if (becameActive != go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed || becameActive != go.activeInHierarchy) continue;
                if (becameActive) Awaken(mb);
                else { StopCoroutines(mb); Disable(mb); }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf) ActivationChanged(child.gameObject, becameActive);
        }

        // ---- coroutines ------------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Coroutines)
                if (co.m_Owner == (object)owner) co.m_Done = true;
        }

        static void Step(Coroutine co)
        {
            co.m_WaitFor = null;
            co.m_ResumeTime = -1f;
            while (!co.m_Done)
            {
                if (!co.m_Owner || !co.m_Owner.gameObject.activeInHierarchy) { co.m_Done = true; return; }
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { co.m_Done = true; Report(e); return; }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) co.m_Done = true;
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w: co.m_ResumeTime = Time.time + w.m_Seconds; return;
                    case Coroutine c when c.m_Done: continue;
                    case Coroutine c: co.m_WaitFor = c; return;
                    case IEnumerator nested: co.m_Stack.Push(nested); continue;
                    default: co.m_ResumeFrame = Time.frameCount + 1; return;
                }
            }
        }

        // ---- Instantiate ---------------------------------------------------------------------

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object asset = original.ShallowCopy();
                asset.name = original.name + "(Clone)";
                return asset;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyHierarchy(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);

            if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (source.m_ActiveSelf) copy.SetActive(true);
            return (Object)map[original];
        }

        static GameObject CopyHierarchy(GameObject source, Dictionary<object, object> map)
        {
            Transform st = source.transform;
            var go = st is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            (go.layer, go.tag, go.m_ActiveSelf) = (source.layer, source.tag, false);
            map[source] = go;
            Transform t = go.transform;
            t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
            map[st] = t;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(nc);
                map[c] = nc;
            }
            foreach (Transform child in st.m_Children)
            {
                GameObject cc = CopyHierarchy(child.gameObject, map);
                cc.transform.m_Parent = t;
                t.m_Children.Add(cc.transform);
                cc.m_ActiveSelf = child.gameObject.m_ActiveSelf;
            }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type type = from.GetType(); type != null && type != typeof(Component) && type != typeof(object); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
            && IsSerializableType(f.FieldType);

        static bool IsSerializableType(Type t)
        {
            // Any struct counts as serializable here, so its fields are copied into a clone. Unity
            // copies only its built-in structs and those marked [Serializable]; other struct
            // fields start at their defaults in the clone.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializableType(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializableType(t.GetGenericArguments()[0]);
            return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface;
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                // A null field of a plain serializable class stays null in the clone. Unity's
                // serializer does not keep null for such fields and fills them with a new
                // instance.
                case null: return null;
                case Object o: return map.TryGetValue(o, out object mapped) ? mapped : o;
                case string _: return value;
                case ValueType _: return value;
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    return newArray;
                case IList list:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(CopyValue(item, map));
                    return newList;
                default:
                    // Through map, an object reached from several fields, or through a cycle, is
                    // copied once and stays shared in the clone. Unity's serializer instead gives
                    // each field its own inline copy and does not preserve shared references.
                    if (map.TryGetValue(value, out object done)) return done;
                    Type type = value.GetType();
                    object copy = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
                    map[value] = copy;
                    CopyFields(value, copy, map);
                    return copy;
            }
        }

        // ---- Destroy ---------------------------------------------------------------------------

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj == null) return;
            s_Destroys.Add(new PendingDestroy { target = obj, time = Time.time + Math.Max(0f, t) });
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.activeInHierarchy)
                    {
                        go.m_ActiveSelf = false;
                        ActivationChanged(go, false);
                    }
                    var all = new List<GameObject>();
                    Gather(go, all);
                    foreach (GameObject g in all)
                        foreach (Component c in g.m_Components.ToArray())
                            if (c is MonoBehaviour mb && mb.m_Awoken) Call(mb, "OnDestroy");
                    go.transform.m_Parent?.m_Children.Remove(go.transform);
                    foreach (GameObject g in all)
                    {
                        g.m_Destroyed = true;
                        foreach (Component c in g.m_Components) Forget(c);
                        s_Objects.RemoveAll(o => ReferenceEquals(o, g));
                    }
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component comp:
                    if (comp is MonoBehaviour b)
                    {
                        StopCoroutines(b);
                        Disable(b);
                        if (b.m_Awoken) Call(b, "OnDestroy");
                    }
                    comp.gameObject.m_Components.RemoveAll(c => ReferenceEquals(c, comp));
                    Forget(comp);
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        static void Gather(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform.m_Children) Gather(child.gameObject, all);
        }

        static void Forget(Component c)
        {
            c.m_Destroyed = true;
            if (c is MonoBehaviour mb) { s_Behaviours.RemoveAll(b => ReferenceEquals(b, mb)); StopCoroutines(mb); }
        }
    }
}
