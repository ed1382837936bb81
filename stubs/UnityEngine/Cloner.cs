// Stand-in for the Unity engine, which can't run here: Instantiate's copy of a game object tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Copies a game object tree with its components. As Unity serializes them, a script's public
    /// and [SerializeField] fields are copied (the engine's own components keep all their state
    /// but what is marked [NonSerialized]); arrays and lists are copied; references to objects
    /// inside the tree point at their copies. The copies wake once the whole tree stands.
    /// </summary>
    internal static class Cloner
    {
        public static Object Clone(Object original, Transform parent)
        {
            GameObject root = original as GameObject ?? ((Component)original).gameObject;
            List<GameObject> tree = new List<GameObject>();
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
            {
                tree.Add(t.gameObject);
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<GameObject> copies = new List<GameObject>();
            bool wasLoading = PlayerLoop.loading;
            PlayerLoop.loading = true;
            try
            {
                foreach (GameObject go in tree)
                {
                    GameObject copy = go.transform is RectTransform ? new GameObject(go.name, typeof(RectTransform)) : new GameObject(go.name);
                    copy.active = go.active;
                    copy.tag = go.tag;
                    copy.layer = go.layer;
                    map[go] = copy;
                    map[go.transform] = copy.transform;
                    copies.Add(copy);
                    foreach (Component c in go.components)
                    {
                        if (c != go.transform)
                        {
                            Component component = (Component)Activator.CreateInstance(c.GetType(), true);
                            component.gameObject = copy;
                            copy.components.Add(component);
                            map[c] = component;
                        }
                    }
                }
                copies[0].name = root.name + "(Clone)";
                foreach (GameObject go in tree)
                {
                    Transform copyParent = go == root ? parent : (Transform)map[go.transform.parent];
                    if (copyParent != null)
                    {
                        ((GameObject)map[go]).transform.SetParent(copyParent, false);
                    }
                    foreach (Component c in go.components)
                    {
                        CopyFields(c, (Component)map[c], map);
                    }
                }
            }
            finally
            {
                PlayerLoop.loading = wasLoading;
            }
            if (!wasLoading)
            {
                PlayerLoop.Wake(copies);
            }
            return map[original];
        }

        private static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = field.IsPublic || engine || field.IsDefined(typeof(SerializeField), false);
                    if (serialized && (field.Attributes & FieldAttributes.NotSerialized) == 0 && !field.IsInitOnly)
                    {
                        field.SetValue(target, Copy(field.GetValue(source), map));
                    }
                }
            }
        }

        private static object Copy(object value, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            Array array = value as Array;
            IList list = value as IList;
            if (!ReferenceEquals(obj, null))
            {
                Object copy;
                return map.TryGetValue(obj, out copy) ? copy : obj;
            }
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Copy(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (list != null)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Copy(item, map));
                }
                return copy;
            }
            // Listeners added at run time are not copied.
            if (value is UnityEventBase)
            {
                return Activator.CreateInstance(value.GetType());
            }
            // Any other value is returned as it is, so an instance of a plain class held in a
            // field is shared by the original and its copy. Unity serializes such a [Serializable]
            // object, so its copy gets an instance of its own.
            return value;
        }
    }
}
