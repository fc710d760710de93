// Part of the Unity engine stand-in: GameObject (components, active state, tags, lookups).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool dontDestroy;
        internal bool isPrefab;
        Transform m_transform;

        /// <summary>
        /// Any string is accepted as a tag here, while Unity's tag setter throws for a tag not
        /// defined in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, typeof(Transform)) { }
        internal GameObject(string name, Type transformType)
        {
            this.name = name;
            m_transform = (Transform)Engine.NewComponent(transformType);
            m_transform.gameObject = this;
            components.Add(m_transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get { return m_transform; } internal set { m_transform = value; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.parentValue)
                    if (!t.gameObject.activeSelfValue || t.gameObject.isPrefab) return false;
                return !destroyed;
            }
        }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public bool GetActive() { return activeInHierarchy; }
        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            Engine.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) && !(transform is RectTransform)) Engine.UseRectTransform(this);
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            Component c = Engine.NewComponent(type);
            c.gameObject = this;
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }
        Component[] GetComponents(Type type)
        {
            List<Component> r = new List<Component>();
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) r.Add(c);
            return r.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            Component[] all = GetComponentsInChildren(typeof(T), includeInactive);
            return all.Length > 0 ? (T)(object)all[0] : default(T);
        }
        Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> r = new List<Component>();
            Collect(this, type, includeInactive, r);
            return r.ToArray();
        }
        static void Collect(GameObject go, Type type, bool includeInactive, List<Component> r)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components)
                if (!c.destroyed && type.IsInstanceOfType(c)) r.Add(c);
            foreach (Transform ch in go.transform.children) Collect(ch.gameObject, type, includeInactive, r);
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        Component GetComponentInParent(Type type)
        {
            for (Transform t = transform; t != null; t = t.parentValue)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                Component c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        internal static T[] Cast<T>(Component[] a)
        {
            T[] r = new T[a.Length];
            for (int i = 0; i < a.Length; i++) r[i] = (T)(object)a[i];
            return r;
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !c.destroyed) Engine.CallByName(mb, methodName, value, value != null);
        }

        // Active objects only; "A/B" matches an object B whose parent is named A ("/A/B": A is a root).
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            bool rooted = name.StartsWith("/");
            List<string> segs = new List<string>();
            foreach (string p in parts) if (p.Length > 0) segs.Add(p);
            if (segs.Count == 0) return null;
            foreach (GameObject go in Engine.objects)
            {
                if (go.destroyed || go.name != segs[segs.Count - 1] || !go.activeInHierarchy) continue;
                Transform t = go.transform;
                bool ok = true;
                for (int i = segs.Count - 2; i >= 0 && ok; i--)
                {
                    t = t.parentValue;
                    ok = t != null && t.gameObject.name == segs[i];
                }
                if (ok && rooted && t.parentValue != null) ok = false;
                if (ok) return go;
            }
            return null;
        }
        /// <summary>
        /// A tag that was never defined gives null here, while Unity throws.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in Engine.objects)
                if (!go.destroyed && go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
    }
}
