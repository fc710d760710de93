// Part of the Unity engine stand-in: the internal engine (object registry, lifecycle, frame loop, Instantiate copies, scenes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<WWW> requests = new List<WWW>();
        internal static readonly List<AsyncOperation> asyncOps = new List<AsyncOperation>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<string> sceneOrder = new List<string>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        internal static string pendingScene;
        internal static int buildDepth;
        internal static int touchFrames;
        static double fixedTime;

        // ---------- components and lifecycle ----------
        internal static Component NewComponent(Type t)
        {
            if (t.IsAbstract || !typeof(Component).IsAssignableFrom(t)) throw new ArgumentException("Can't add component of type " + t);
            return (Component)Activator.CreateInstance(t, true);
        }

        internal static void ComponentAdded(Component c)
        {
            GameObject go = c.gameObject;
            if ((c.GetType().Namespace == "UnityEngine.UI" || c is Canvas) && !(go.transform is RectTransform)) UseRectTransform(go);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            behaviours.Add(mb);
            if (buildDepth == 0 && go.activeInHierarchy) Wake(mb);
        }

        // Unity's UI objects sit on a RectTransform; a plain Transform is swapped for one, keeping its place.
        internal static void UseRectTransform(GameObject go)
        {
            Transform old = go.transform;
            RectTransform rt = new RectTransform();
            rt.gameObject = go;
            rt.CopyLocal(old);
            rt.parentValue = old.parentValue;
            if (old.parentValue != null) old.parentValue.children[old.parentValue.children.IndexOf(old)] = rt;
            foreach (Transform ch in old.children) { ch.parentValue = rt; rt.children.Add(ch); }
            old.children.Clear();
            go.components[go.components.IndexOf(old)] = rt;
            go.transform = rt;
            old.destroyed = true;
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabledValue && !mb.enableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void Activate(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb) { if (!go.activeInHierarchy) return; Wake(mb); }
            foreach (Transform ch in go.transform.children.ToArray()) Activate(ch.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null) continue;
                StopAll(mb);
                if (mb.enableCalled) { mb.enableCalled = false; Call(mb, "OnDisable"); }
            }
            foreach (Transform ch in go.transform.children.ToArray())
                if (ch.gameObject.activeSelfValue) Deactivate(ch.gameObject);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (buildDepth > 0 || go.destroyed) return;
            bool now = go.activeInHierarchy;
            if (!was && now) Activate(go);
            else if (was && !now) Deactivate(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (buildDepth > 0 || mb == null || mb.destroyed || !mb.awoken || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabledValue && !mb.enableCalled) { mb.enableCalled = true; Call(mb, "OnEnable"); }
            else if (!mb.enabledValue && mb.enableCalled) { mb.enableCalled = false; Call(mb, "OnDisable"); }
        }

        static void StopAll(MonoBehaviour mb)
        {
            foreach (Coroutine c in mb.coroutines.ToArray()) StopCoroutine(c);
        }

        // ---------- calling methods by name ----------
        static readonly Dictionary<(Type, string), MethodInfo> lifecycle = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo FindLifecycle(Type t, string name)
        {
            if (lifecycle.TryGetValue((t, name), out MethodInfo m)) return m;
            m = null;
            for (Type x = t; x != null && x != typeof(MonoBehaviour) && m == null; x = x.BaseType)
                m = x.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            lifecycle[(t, name)] = m;
            return m;
        }

        internal static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindLifecycle(mb.GetType(), name);
            if (m == null) return;
            object r = Invoke(mb, m, null);
            // Any lifecycle method that returns IEnumerator runs as a coroutine here, while in
            // Unity only some, such as Start, do.
            if (r is IEnumerator e && !mb.destroyed) StartCoroutine(mb, e, null);
        }

        static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); return null; }
        }

        // SendMessage / StartCoroutine(string) / Invoke: a method of that name, any visibility.
        internal static object CallByName(MonoBehaviour mb, string name, object arg, bool hasArg)
        {
            MethodInfo zero = null, one = null;
            for (Type x = mb.GetType(); x != null && x != typeof(object); x = x.BaseType)
                foreach (MethodInfo m in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0 && zero == null) zero = m;
                    if (n == 1 && one == null) one = m;
                }
            if (one != null && (hasArg || zero == null))
            {
                Type pt = one.GetParameters()[0].ParameterType;
                object a = arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null);
                return Invoke(mb, one, new[] { a });
            }
            if (zero != null) return Invoke(mb, zero, null);
            return null;
        }

        // ---------- coroutines ----------
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator e, string methodName)
        {
            if (e == null) return null;
            if (mb.destroyed || !mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = mb, methodName = methodName };
            c.stack.Push(e);
            mb.coroutines.Add(c);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutine(Coroutine c)
        {
            if (c.done) return;
            c.done = true;
            c.owner.coroutines.Remove(c);
            coroutines.Remove(c);
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); StopCoroutine(c); return; }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        StopCoroutine(c);
                        foreach (Coroutine p in coroutines.ToArray()) if (p.wait == c && !p.done) Step(p);   // a parent goes on in the same frame
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = y;
                c.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.resumeTime = Time.time + w.seconds;
                return;
            }
        }

        enum Phase { Normal, End }

        static void Resume(Phase phase)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                object w = c.wait;
                bool ready;
                if (w is WaitForEndOfFrame) ready = phase == Phase.End;
                else if (phase != Phase.Normal || Time.frameCount <= c.yieldFrame) ready = false;
                else if (w is WaitForSeconds) ready = Time.time >= c.resumeTime - 1e-5f;
                else if (w is Coroutine other) ready = other.done;
                else if (w is WWW www) ready = www.isDone;
                else if (w is AsyncOperation op) ready = op.isDone;
                else ready = true;
                if (ready) Step(c);
            }
        }

        // ---------- Instantiate ----------
        internal static Object Instantiate(Object original, Transform parent, bool place, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object o = original.ShallowClone();
                o.name = original.name + "(Clone)";
                return o;
            }
            buildDepth++;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy;
            try
            {
                copy = CloneTree(src, map);
                copy.name = src.name + "(Clone)";
                foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
                    if (kv.Key is Component oc && !(kv.Key is Transform && !(kv.Key is RectTransform))) CopyFields(oc, kv.Value, oc.GetType(), map);
                if (parent != null) copy.transform.SetParent(parent, false);
                if (place) { copy.transform.position = position; copy.transform.rotation = rotation; }
            }
            finally { buildDepth--; }
            if (buildDepth == 0) Activate(copy);
            return original is Component ? (Object)map[original] : copy;
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.name, src.transform.GetType());
            go.tag = src.tag; go.activeSelfValue = src.activeSelfValue;
            go.transform.CopyLocal(src.transform);
            map[src] = go; map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = NewComponent(c.GetType());
                n.gameObject = go;
                if (c is Behaviour b) ((Behaviour)n).enabledValue = b.enabledValue;
                go.components.Add(n);
                if (n is MonoBehaviour mb) behaviours.Add(mb);
                map[c] = n;
            }
            foreach (Transform ch in src.transform.children)
            {
                if (ch.gameObject.destroyed) continue;
                GameObject cc = CloneTree(ch.gameObject, map);
                cc.transform.parentValue = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static readonly Assembly stubAssembly = typeof(Object).Assembly;
        static readonly HashSet<Type> coreTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(object) && !coreTypes.Contains(t); t = t.BaseType)
            {
                bool stub = t.Assembly == stubAssembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!stub && !Serialized(f)) continue;
                    object v = f.GetValue(from);
                    if (TryCopy(v, map, stub, out object nv)) f.SetValue(to, nv);
                }
            }
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        // false: leave the copy's own (initializer) value, as Unity does for what it doesn't serialize
        static bool TryCopy(object v, Dictionary<object, object> map, bool stub, out object result)
        {
            result = v;
            if (v == null) return true;
            if (v is Object o) { if (map.TryGetValue(o, out object m)) result = m; return true; }
            Type t = v.GetType();
            // Delegates are copied by reference here, while Unity does not serialize them, so its
            // clone keeps the field's initializer value.
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal || v is Delegate || v is Type) return true;
            // An object reached twice maps to one shared copy, while Unity's serializer, without
            // SerializeReference, gives each field its own copy.
            if (map.TryGetValue(v, out object seen)) { result = seen; return true; }
            bool own = t.Assembly == stubAssembly || t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace != "System";
            if (t.IsValueType)
            {
                if (t.Namespace == "UnityEngine" || !own) return true;
                object box = RuntimeHelpers.GetUninitializedObject(t);
                CopyAllFields(v, box, t, map, stub);
                result = box;
                return true;
            }
            // Nested arrays and lists are copied here as well, while Unity's serializer skips
            // jagged arrays and nested containers.
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                Array a = (Array)v;
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) { TryCopy(a.GetValue(i), map, stub, out object e); na.SetValue(e, i); }
                result = na;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)v, nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (object item in l) { TryCopy(item, map, stub, out object e); nl.Add(e); }
                result = nl;
                return true;
            }
            if (!own) return stub;
            object n = RuntimeHelpers.GetUninitializedObject(t);
            map[v] = n;
            CopyAllFields(v, n, t, map, t.Assembly == stubAssembly);
            result = n;
            return true;
        }

        static void CopyAllFields(object from, object to, Type type, Dictionary<object, object> map, bool stub)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(from);
                    if ((stub || !f.IsDefined(typeof(NonSerializedAttribute), false)) && TryCopy(v, map, stub, out object nv)) f.SetValue(to, nv);
                    else f.SetValue(to, f.FieldType.IsValueType ? v : null);
                }
        }

        // ---------- Destroy ----------
        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, t > 0f ? Time.time + t : float.NegativeInfinity));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                Transform p = go.transform.parentValue;
                if (p != null) { p.children.Remove(go.transform); go.transform.parentValue = null; }
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("A Transform can't be destroyed (" + obj.name + "); destroy its game object instead.");
                return;
            }
            if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    StopAll(mb);
                    if (mb.enableCalled) { mb.enableCalled = false; Call(mb, "OnDisable"); }
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform ch in go.transform.children.ToArray()) DestroyTree(ch.gameObject);
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    StopAll(mb);
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
        }

        static void ProcessDestroys()
        {
            if (pendingDestroys.Count == 0) return;
            List<KeyValuePair<Object, float>> due = new List<KeyValuePair<Object, float>>();
            pendingDestroys.RemoveAll(kv => { if (kv.Value <= Time.time + 1e-5f) { due.Add(kv); return true; } return false; });
            foreach (KeyValuePair<Object, float> kv in due) DestroyNow(kv.Key);
        }

        static void Compact()
        {
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        // ---------- frame loop ----------
        static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabledValue && mb.awoken && mb.gameObject.activeInHierarchy; }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.started && Live(mb)) { mb.started = true; Call(mb, "Start"); }
        }

        static void RunAll(string method)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && Live(mb)) Call(mb, method);
        }

        internal static void Frame()
        {
            Time.Advance();
            foreach (WWW w in requests.ToArray()) w.Complete();
            requests.Clear();
            foreach (AsyncOperation op in asyncOps) op.Advance();
            RunStarts();
            fixedTime += Time.deltaTime;
            // FixedUpdate steps by Time.FrameLength here, while Unity uses its own
            // Time.fixedDeltaTime, set apart from the frame length.
            for (; fixedTime >= Time.FrameLength - 1e-6; fixedTime -= Time.FrameLength) RunAll("FixedUpdate");   // none while paused
            RunStarts();
            RunAll("Update");
            Resume(Phase.Normal);
            EngineHost.RaiseFrame();
            RunAll("LateUpdate");
            Resume(Phase.End);
            ProcessDestroys();
            Compact();
            if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadScene(s); }
            else
            {
                AsyncOperation ready = asyncOps.Find(op => op.progress >= 0.9f && op.allowSceneActivation);
                if (ready != null) LoadScene(ready.sceneName);
            }
            if (touchFrames > 0 && --touchFrames == 0) EngineHost.EndTouch();
        }

        // ---------- scenes ----------
        internal static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action setup))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parentValue == null && !go.dontDestroy) DestroyNow(go);  // prefabs too: each set-up makes its own
            Compact();
            Application.loadedLevelName = name;
            Time.levelLoadTime = Time.time;
            buildDepth++;
            try { setup(); }
            finally { buildDepth--; }
            foreach (AsyncOperation op in asyncOps.ToArray())
                if (op.sceneName == name && op.progress >= 0.9f) { op.isDone = true; op.progress = 1f; asyncOps.Remove(op); }
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parentValue == null) Activate(go);
        }

        internal static void ResetAll()
        {
            pendingDestroys.Clear();
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parentValue == null) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); coroutines.Clear();
            requests.Clear(); asyncOps.Clear();
            pendingScene = null;
            buildDepth = 0;
            fixedTime = 0;
            if (touchFrames > 0) { touchFrames = 0; EngineHost.EndTouch(); }
        }
    }
}
