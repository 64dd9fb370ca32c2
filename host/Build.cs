// Helpers for the host's scene builders: objects, components, and filling a script's plain fields with
// child objects named after the fields (what the scene files held), with blank placeholders for art.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PathologicalGames;
using UnityEngine;

namespace Host
{
    public static class Build
    {
        public static GameObject Obj(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent);
            go.SetActive(active);
            return go;
        }

        public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
        {
            GameObject go = Obj(name, parent, active);
            return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
        }

        public static void Hide(IEnumerable<GameObject> objects)
        {
            foreach (GameObject go in objects) go.SetActive(false);
        }

        public static void Hide(params GameObject[] objects) { Hide((IEnumerable<GameObject>)objects); }

        /// <summary>Moves objects (or components' objects) under a parent, as the scene's hierarchy has them.</summary>
        public static void Under(GameObject parent, IEnumerable<Component> items)
        {
            foreach (Component c in items) c.transform.SetParent(parent.transform);
        }

        public static void Under(GameObject parent, params GameObject[] items)
        {
            Under(parent, items.Select(g => (Component)g.transform));
        }

        public static SpawnPool Pool(string name, string poolName, Transform parent)
        {
            SpawnPool pool = Build.Add<SpawnPool>(name, parent);
            pool.poolName = poolName;
            return pool;
        }

        public static T Get<T>(GameObject go) where T : Component { return go.GetComponent<T>() ?? go.AddComponent<T>(); }

        /// <summary>
        /// Fills each public field of c that is still empty: an object or component becomes a child named
        /// after the field, art a blank placeholder, a list of objects gets sizes[field] children (named
        /// field1, field2, ...). Game scripts made this way are filled too, down to depth levels. Fields named in
        /// skip keep what they hold: references the scripts set themselves.
        /// </summary>
        public static T Fill<T>(T c, Dictionary<string, int> sizes = null, int depth = 2, params string[] skip) where T : Component
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (Array.IndexOf(skip, f.Name) >= 0) continue;
                    object value = f.GetValue(c);
                    Type ft = f.FieldType;
                    if (IsList(ft, out Type element) && (value == null || ((IList)value).Count == 0))
                    {
                        IList list = (IList)Activator.CreateInstance(ft.IsArray ? typeof(List<>).MakeGenericType(element) : ft);
                        int n = sizes != null && sizes.TryGetValue(f.Name, out int size) ? size : 0;
                        for (int i = 1; i <= n; i++) list.Add(Make(element, f.Name + i, c.transform, depth));
                        if (ft.IsArray)
                        {
                            Array array = Array.CreateInstance(element, list.Count);
                            list.CopyTo(array, 0);
                            f.SetValue(c, array);
                        }
                        else f.SetValue(c, list);
                    }
                    else if (value == null || (value is UnityEngine.Object o && !o))
                    {
                        object made = Make(ft, f.Name, c.transform, depth);
                        if (made != null) f.SetValue(c, made);
                    }
                }
            return c;
        }

        static bool IsList(Type t, out Type element)
        {
            element = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            return element != null && element != typeof(char);
        }

        static object Make(Type t, string name, Transform parent, int depth)
        {
            if (t == typeof(GameObject)) return Obj(name, parent);
            if (t == typeof(Transform)) return Obj(name, parent).transform;
            if (typeof(Texture).IsAssignableFrom(t) || t == typeof(Material)) return Activator.CreateInstance(t);
            if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
            {
                if (t.Assembly == typeof(GameController).Assembly && depth <= 0) return null;
                Component made = Obj(name, parent).AddComponent(t);
                if (t.Assembly == typeof(GameController).Assembly) Fill(made, null, depth - 1);
                return made;
            }
            return null;
        }
    }
}
