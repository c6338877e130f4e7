// Stand-in for the Unity engine's core loop (UnityEngine, internal): the live objects, messages found by name, the frame order,
// coroutines, Invoke, Destroy, Instantiate's copy and the building of registered scenes with placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal sealed class Invocation
        {
            internal readonly MonoBehaviour Owner;
            internal readonly string Method;
            internal readonly double Due;
            internal Invocation(MonoBehaviour owner, string method, double due) { Owner = owner; Method = method; Due = due; }
        }

        const double Eps = 1e-5;
        /// <summary>
        /// Placeholder nesting stops four levels down, while Unity's own serialization depth limit
        /// is ten.
        /// </summary>
        const int PlaceholderDepth = 4;
        static readonly object[] s_NoArgs = new object[0];
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<(Type, bool), List<FieldInfo>> s_Fields = new Dictionary<(Type, bool), List<FieldInfo>>();

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();   // in creation order
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_Invokes = new List<Invocation>();
        internal static readonly List<Object> s_PendingDestroys = new List<Object>();
        internal static readonly Dictionary<string, StandIn.Root[]> s_Scenes = new Dictionary<string, StandIn.Root[]>();
        internal static double s_Time, s_RealTime;   // scaled and real seconds since the start
        internal static int s_Frame;
        internal static string s_ActiveScene = "";
        static bool s_InFrame;
        static string s_PendingScene;
        static AsyncOperation s_PendingOp;

        // ---- Messages ----

        static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (s_Methods.TryGetValue((type, name, argc), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(Behaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argc) { found = m; break; }
            return s_Methods[(type, name, argc)] = found;
        }

        // Calls the method if the behaviour has one; an exception is logged. Returns whether there was a method.
        internal static bool Call(Behaviour b, string name, object[] args)
        {
            MethodInfo m = FindMethod(b.GetType(), name, args.Length);
            if (m == null) return false;
            try { m.Invoke(b, args); }
            catch (Exception e) { LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
            return true;
        }

        // The method that takes the arguments, else the one without any, as SendMessage and PUN's callbacks find it.
        internal static void Send(Behaviour b, string name, object[] args)
        {
            if (!Call(b, name, args) && args.Length > 0) Call(b, name, s_NoArgs);
        }

        static void Message(Behaviour b, string name) => Call(b, name, s_NoArgs);

        internal static void LogException(Exception e)
        {
            // Unity logs an exception from a message with its whole stack trace; here only the
            // first four lines follow the message.
            string[] lines = (e.StackTrace ?? "").Split('\n');
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + string.Join("\n", lines, 0, Math.Min(lines.Length, 4)));
        }

        // ---- Components and active state ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (c is Behaviour b)
            {
                s_Behaviours.Add(b);
                TurnOn(b);
            }
            return c;
        }

        // Awake (once), then OnEnable if enabled, for a behaviour whose object is active in the hierarchy.
        internal static void TurnOn(Behaviour b)
        {
            if (b.m_Destroyed || !b.m_GameObject.activeInHierarchy) return;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Message(b, "Awake");
            }
            if (b.m_Enabled && !b.m_On && !b.m_Destroyed && b.m_GameObject.activeInHierarchy)
            {
                b.m_On = true;
                Message(b, "OnEnable");
            }
        }

        internal static void TurnOff(Behaviour b)
        {
            if (!b.m_On) return;
            b.m_On = false;
            Message(b, "OnDisable");
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (now == was) return;
            if (now) ActivateTree(go); else DeactivateTree(go);
        }

        static void ActivateTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is Behaviour b) TurnOn(b);
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.gameObject.activeInHierarchy) ActivateTree(child.gameObject);
        }

        // OnDisable, and the coroutines of the object's behaviours stop.
        static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is Behaviour b)
                {
                    TurnOff(b);
                    StopCoroutines(b);
                }
            foreach (Transform child in go.transform.m_Children.ToArray())
                DeactivateTree(child.gameObject);
        }

        static void StopCoroutines(Behaviour b)
        {
            foreach (Coroutine co in s_Coroutines)
                if (co.m_Owner == (object)b) co.m_Done = true;
        }

        internal static GameObject GameObjectOf(Object o) => o as GameObject ?? ((Component)o).gameObject;

        internal static GameObject Root(GameObject go)
        {
            Transform t = go.transform;
            while (t.m_Parent != null) t = t.m_Parent;
            return t.gameObject;
        }

        // ---- Destroy ----

        static void DestroyNow(Object o)
        {
            // Unity refuses to destroy a Transform and logs an error; here the call simply does
            // nothing and logs nothing.
            if (o.m_Destroyed || o is Transform) return;
            if (o is GameObject go)
            {
                DeactivateTree(go);
                Transform t = go.transform;
                if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
                t.m_Parent = null;
                DestroyTree(go);
            }
            else if (o is Component c)
            {
                if (c is Behaviour b)
                {
                    TurnOff(b);
                    StopCoroutines(b);
                    if (b.m_Awoken) Message(b, "OnDestroy");
                }
                c.m_GameObject.m_Components.Remove(c);
                c.m_Destroyed = true;
            }
            else o.m_Destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is Behaviour b && b.m_Awoken) Message(b, "OnDestroy");
            foreach (Transform child in go.transform.m_Children.ToArray())
                DestroyTree(child.gameObject);
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components) c.m_Destroyed = true;
        }

        static void ProcessDestroys()
        {
            while (s_PendingDestroys.Count > 0)
            {
                Object[] list = s_PendingDestroys.ToArray();
                s_PendingDestroys.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            Sweep();
        }

        static void Sweep()
        {
            s_Objects.RemoveAll(go => go.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Invokes.RemoveAll(i => i.Owner.m_Destroyed);
            s_Coroutines.RemoveAll(co => co.m_Done);
        }

        // ---- The frame ----

        internal static void Step(float delta)
        {
            s_InFrame = true;
            s_Frame++;
            Time.unscaledDeltaTime = delta;
            // Unity caps deltaTime at Time.maximumDeltaTime, but here the whole step passes
            // through, so a single 2-second step at timeScale 1 adds 2 scaled seconds.
            Time.deltaTime = delta * Time.timeScale;
            s_Time += Time.deltaTime;
            s_RealTime += delta;
            Input.NextFrame();
            foreach (Behaviour b in s_Behaviours.ToArray()) EnsureStarted(b);
            // FixedUpdate runs exactly once per step with the frame's own delta, unlike Unity,
            // which runs it zero or more times per frame on a fixed timestep.
            EachMessage("FixedUpdate");
            // Behaviours get each message in creation order; in Unity the order between scripts
            // follows the script execution order settings and is otherwise not guaranteed.
            EachMessage("Update");
            ResumeCoroutines(false);
            foreach (Invocation inv in s_Invokes.ToArray())
            {
                if (inv.Due > s_Time + Eps || !s_Invokes.Remove(inv) || !inv.Owner) continue;
                // A method that isn't found is skipped silently here, whereas Unity logs an error
                // that the Invoke couldn't be called.
                Call(inv.Owner, inv.Method, s_NoArgs);
            }
            EachMessage("LateUpdate");
            ResumeCoroutines(true);
            ProcessDestroys();
            if (s_PendingScene != null)
            {
                string scene = s_PendingScene;
                AsyncOperation op = s_PendingOp;
                s_PendingScene = null;
                Load(scene);
                op.isDone = true;
                ProcessDestroys();
            }
            s_InFrame = false;
        }

        static void EnsureStarted(Behaviour b)
        {
            if (!b.m_On || b.m_Started) return;
            b.m_Started = true;
            Message(b, "Start");
        }

        static void EachMessage(string name)
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                EnsureStarted(b);
                if (b.m_On) Message(b, name);
            }
        }

        // ---- Coroutines ----

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (!co.m_Done && (co.m_Wait is WaitForEndOfFrame) == endOfFrame && Ready(co)) Advance(co);
        }

        static bool Ready(Coroutine co)
        {
            if (co.m_Wait is WaitForEndOfFrame) return true;
            if (co.m_Frame >= s_Frame) return false;
            switch (co.m_Wait)
            {
                case WaitForSeconds _: return s_Time + Eps >= co.m_Until;
                case WaitForSecondsRealtime _: return s_RealTime + Eps >= co.m_Until;
                case AsyncOperation op: return op.isDone;
                case Coroutine other: return other.m_Done;
                default: return true;
            }
        }

        // Runs the coroutine to its next yield; a yielded IEnumerator runs nested, at once.
        internal static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    LogException(e);
                    co.m_Done = true;
                    return;
                }
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) co.m_Done = true;
                    continue;
                }
                object wait = top.Current;
                if (wait is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Wait = wait;
                co.m_Frame = s_Frame;
                if (wait is WaitForSeconds ws) co.m_Until = s_Time + ws.m_Seconds;
                if (wait is WaitForSecondsRealtime wr) co.m_Until = s_RealTime + wr.m_Seconds;
                return;
            }
        }

        // ---- Scenes ----

        internal static AsyncOperation RequestLoad(string sceneName)
        {
            // Unity's LoadSceneAsync finishes over later frames. Here a load asked for inside a
            // frame happens at the end of that frame, and one asked for outside any frame happens
            // before this returns, with isDone already true.
            if (!s_Scenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
                return null;
            }
            var op = new AsyncOperation();
            if (s_InFrame)
            {
                s_PendingScene = sceneName;
                s_PendingOp = op;
            }
            else
            {
                Load(sceneName);
                op.isDone = true;
            }
            return op;
        }

        static void Load(string sceneName)
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_DontDestroy) DestroyNow(go);
            Sweep();
            var roots = new List<GameObject>();
            foreach (StandIn.Root r in s_Scenes[sceneName])
            {
                var go = new GameObject(r.Name) { tag = r.Tag };
                go.m_ActiveSelf = false;
                foreach (Type t in r.Components) AddComponent(go, t);
                roots.Add(go);
            }
            GameObject[] built = roots.ToArray();
            foreach (GameObject go in built)
                foreach (Component c in go.m_Components.ToArray())
                    Fill(c, go, built, 0);
            StandIn.RaiseSceneBuilt(sceneName, built);
            s_ActiveScene = sceneName;
            foreach (GameObject go in built) go.SetActive(true);
        }

        // The serialized fields still null get blank content, as a scene file would give them.
        static void Fill(object target, GameObject owner, GameObject[] scene, int depth)
        {
            foreach (FieldInfo f in Fields(target.GetType(), false))
            {
                if (f.GetValue(target) != null) continue;
                object value = Placeholder(f.FieldType, f.Name, owner, scene, depth);
                if (value != null) f.SetValue(target, value);
            }
        }

        /// <summary>
        /// Unlike Unity, where an unassigned GameObject, component or asset reference stays null,
        /// such fields get something here. GameObject and Transform fields get a new child object.
        /// A component comes from the owner first, then from a scene root, and otherwise from a new
        /// child. Assets with a parameterless constructor get a blank instance. Strings, arrays,
        /// lists and [Serializable] classes become empty, as Unity's deserializer leaves them.
        /// </summary>
        static object Placeholder(Type t, string name, GameObject owner, GameObject[] scene, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (IsList(t)) return Activator.CreateInstance(t);
            if (t.IsInterface || t.IsAbstract) return null;
            if (t == typeof(GameObject)) return NewChild(owner, name);
            if (typeof(Transform).IsAssignableFrom(t)) return NewChild(owner, name).transform;
            if (typeof(Component).IsAssignableFrom(t))
            {
                Component c = owner.GetComponent(t) ?? FindInScene(scene, t);
                if (c == null)
                {
                    GameObject child = NewChild(owner, name);
                    c = AddComponent(child, t);
                    if (depth < PlaceholderDepth) Fill(c, child, scene, depth + 1);
                }
                return c;
            }
            if (typeof(Object).IsAssignableFrom(t)) return t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : null;
            if (!IsSerializableClass(t) || depth >= PlaceholderDepth) return null;
            object o = Activator.CreateInstance(t, true);
            Fill(o, owner, scene, depth + 1);
            return o;
        }

        static GameObject NewChild(GameObject owner, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(owner.transform, false);
            return go;
        }

        // A component that the scene's roots hold (not another field's placeholder).
        static Component FindInScene(GameObject[] scene, Type t)
        {
            foreach (GameObject go in scene)
            {
                Component c = go.GetComponent(t);
                if (c != null) return c;
            }
            return null;
        }

        // ---- Serialized fields and Instantiate ----

        // The serialized fields (public or [SerializeField], not static, readonly or [NonSerialized], of a type Unity keeps)
        // through the base classes; with `all`, every field that a stand-in type (namespace UnityEngine...) declares.
        static List<FieldInfo> Fields(Type type, bool all)
        {
            if (s_Fields.TryGetValue((type, all), out List<FieldInfo> list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
            {
                bool standIn = all && (t.Namespace ?? "").StartsWith("UnityEngine");
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (standIn || f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        && Serializable(f.FieldType))
                        list.Add(f);
            }
            return s_Fields[(type, all)] = list;
        }

        static bool Serializable(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Only the element type is tested, so nested containers such as int[][] or List<int[]>
            // pass here, although Unity does not serialize a container inside a container.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (IsList(t)) return Serializable(t.GetGenericArguments()[0]);
            return IsSerializableClass(t);
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static bool IsSerializableClass(Type t) => t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
            && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");

        internal static Object Clone(Object original, Transform parent, bool placeWorld, Vector3 position, Quaternion rotation)
        {
            GameObject src = GameObjectOf(original);
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(src, null, map);
            copy.m_Name = src.m_Name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component c) CopyComponent(c, (Component)pair.Value, map);
            Transform t = copy.transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            if (placeWorld)
            {
                t.position = position;
                t.rotation = rotation;
            }
            copy.m_ActiveSelf = src.m_ActiveSelf;
            if (copy.activeInHierarchy) ActivateTree(copy);
            return map[original];
        }

        // The copy of the tree, its root inactive so that no message runs before the fields are copied.
        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.m_Name) { tag = src.tag, layer = src.layer };
            go.m_ActiveSelf = parent != null && src.m_ActiveSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            if (parent != null)
            {
                go.transform.m_Parent = parent;
                parent.m_Children.Add(go.transform);
            }
            foreach (Component c in src.m_Components)
                if (!(c is Transform)) map[c] = AddComponent(go, c.GetType());
            foreach (Transform child in src.transform.m_Children)
                CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyComponent(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Transform st)
            {
                var dt = (Transform)dst;
                dt.localPosition = st.localPosition;
                dt.localRotation = st.localRotation;
                dt.localScale = st.localScale;
            }
            if (src is Behaviour sb) ((Behaviour)dst).m_Enabled = sb.m_Enabled;
            CopyFields(src, dst, map);
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType(), true))
                f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        // References inside the original point at their copies; arrays, lists and [Serializable] classes are new copies.
        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object copy) ? copy : o;
                case string _: return value;
                case Array a:
                    Array array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case IList l when IsList(l.GetType()):
                    var list = (IList)Activator.CreateInstance(l.GetType());
                    foreach (object item in l) list.Add(CopyValue(item, map));
                    return list;
            }
            if (value.GetType().IsValueType) return value;
            object n = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, n, map);
            return n;
        }

        // ---- Fresh start ----

        internal static void Reset(string folder)
        {
            foreach (GameObject go in s_Objects) MarkDestroyed(go);
            foreach (Behaviour b in s_Behaviours) b.m_On = false;
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_PendingDestroys.Clear();
            s_PendingScene = null;
            s_PendingOp = null;
            Input.Clear();
            Time.timeScale = 1f;
            s_ActiveScene = "";
            Directory.CreateDirectory(folder);
            Application.persistentDataPath = Path.GetFullPath(folder);
            PlayerPrefs.Load();
        }
    }
}
