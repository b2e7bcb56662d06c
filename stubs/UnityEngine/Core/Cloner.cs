// Stand-in for the Unity engine's Instantiate: copies a GameObject with its children and components;
// references into the copied hierarchy are re-pointed to the copies, plain [Serializable] objects and
// collections are copied the same way, every other reference is kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> scripts = new List<Component>();
            GameObject root = CloneTree(source, map, scripts);
            root.name = source.name + "(Clone)";
            foreach (Component c in scripts)
            {
                CopyFields(c, map[c], map);
            }
            if (parent != null)
            {
                root.transform.Reparent(parent, false);
            }
            EngineLoop.Refresh(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<Component> scripts)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, hideFlags = source.hideFlags, active = source.active };
            map[source] = copy;
            foreach (Component c in source.components)
            {
                if (c is Transform t)
                {
                    if (t is RectTransform rt)
                    {
                        copy.UseRectTransform();
                        ((RectTransform)copy.transform).sizeDelta = rt.sizeDelta;
                    }
                    // Only local position and scale, plus sizeDelta for a RectTransform, are
                    // carried over in this stub; Unity's Instantiate copies the whole transform,
                    // including rotation, anchors and pivot.
                    copy.transform.localPosition = t.localPosition;
                    copy.transform.localScale = t.localScale;
                    map[c] = copy.transform;
                    continue;
                }
                Component d = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b)
                {
                    ((Behaviour)d).isEnabled = b.isEnabled;
                }
                copy.Attach(d);
                map[c] = d;
                scripts.Add(c);
            }
            foreach (Transform child in source.transform.children)
            {
                Transform ct = CloneTree(child.gameObject, map, scripts).transform;
                ct.parentT = copy.transform;
                copy.transform.children.Add(ct);
            }
            return copy;
        }

        // Every instance field declared below the engine's own component classes (or in a plain class).
        static void CopyFields(object source, object copy, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != typeof(object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                // This stub copies every instance field, including private unserialized ones and
                // dictionaries; Unity's Instantiate copies only serialized fields, so the other
                // fields of a Unity clone start as in a new instance.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(copy, Map(f.GetValue(source), map));
                }
            }
        }

        static object Map(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value is Delegate || value.GetType().IsValueType)
            {
                return value;
            }
            if (map.TryGetValue(value, out object done))
            {
                return done;
            }
            Type type = value.GetType();
            if (value is Array array)
            {
                Type element = type.GetElementType();
                if (array.Rank > 1 || element.IsValueType || element == typeof(string))
                {
                    return map[value] = array.Clone();
                }
                Array newArray = Array.CreateInstance(element, array.Length);
                map[value] = newArray;
                for (int i = 0; i < array.Length; i++)
                {
                    newArray.SetValue(Map(array.GetValue(i), map), i);
                }
                return newArray;
            }
            if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(List<>) || type.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
            {
                object collection = Activator.CreateInstance(type);
                map[value] = collection;
                if (value is IDictionary dictionary)
                {
                    foreach (DictionaryEntry e in dictionary)
                    {
                        ((IDictionary)collection).Add(Map(e.Key, map), Map(e.Value, map));
                    }
                }
                else
                {
                    foreach (object item in (IList)value)
                    {
                        ((IList)collection).Add(Map(item, map));
                    }
                }
                return collection;
            }
            if (!(value is Object) && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
