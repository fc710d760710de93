// Helpers for the scene set-ups: they play the part of Unity's scene files, making objects by path
// with the components and inspector values the game's code reads. Art is a blank placeholder.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    public static class Kit
    {
        public static readonly Type Txt = typeof(Text), Img = typeof(Image), Btn = typeof(Button), Inp = typeof(InputField);

        // The roots made by the set-up that runs now (objects kept from an earlier scene are not reused).
        static readonly Dictionary<string, GameObject> roots = new Dictionary<string, GameObject>();

        /// Starts a scene's set-up: paths name this scene's own objects from here on.
        public static void Begin() { roots.Clear(); }

        /// Makes (or finds) the object at "A/B/C", creating the missing parents, and adds the
        /// components it lacks.
        public static GameObject O(string path, params Type[] components)
        {
            int cut = path.IndexOf('/');
            string root = cut < 0 ? path : path.Substring(0, cut);
            if (!roots.TryGetValue(root, out GameObject go) || go == null) roots[root] = go = new GameObject(root);
            return cut < 0 ? Add(go, components) : In(go, path.Substring(cut + 1), components);
        }

        /// The same under a given object (a prefab's children): "B/C" below it.
        public static GameObject In(GameObject parent, string path, params Type[] components)
        {
            GameObject go = parent;
            foreach (string part in path.Split('/'))
            {
                Transform t = go.transform.Find(part);
                if (t == null)
                {
                    GameObject child = new GameObject(part);
                    child.transform.SetParent(go.transform, false);
                    t = child.transform;
                }
                go = t.gameObject;
            }
            return Add(go, components);
        }

        static GameObject Add(GameObject go, Type[] components)
        {
            foreach (Type t in components)
                if (go.GetComponent(t) == null) go.AddComponent(t);
            return go;
        }

        /// A prefab: kept out of the scene (never active, never found), copied by Instantiate.
        public static GameObject Prefab(string name, params Type[] components)
        {
            return Add(EngineHost.Prefab(name), components);
        }

        /// The component T of the object at path, made if missing.
        public static T C<T>(string path) where T : Component
        {
            return O(path, typeof(T)).GetComponent<T>();
        }

        /// The component T of the object at path below parent, made if missing.
        public static T C<T>(GameObject parent, string path) where T : Component
        {
            return In(parent, path, typeof(T)).GetComponent<T>();
        }

        /// An object made hidden, as a page that the code opens later.
        public static GameObject Hidden(string path, params Type[] components)
        {
            GameObject go = O(path, components);
            go.SetActive(false);
            return go;
        }

        public static Sprite Blank(string name)
        {
            Sprite s = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
            s.name = name;
            return s;
        }

        public static Sprite[] Blanks(string name, int count)
        {
            Sprite[] s = new Sprite[count];
            for (int i = 0; i < count; i++) s[i] = Blank(name + i);
            return s;
        }
    }
}
