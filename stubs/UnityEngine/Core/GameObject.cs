// Stand-in for the Unity engine's GameObject: a named, tagged holder of components in a Transform hierarchy,
// with activation (which drives the life cycle), component look-ups, SendMessage and Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool isAsset;
        internal bool dying;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            EngineLoop.objects.Add(this);
        }

        public Transform transform { get; private set; }

        public GameObject gameObject => this;

        /// <summary>
        /// Any string is taken as a tag here, and CompareTag is plain string equality. Unity throws
        /// when an undefined tag is set, and logs an error when CompareTag is given one.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool CompareTag(string tag) => this.tag == tag;

        public bool activeSelf => active;

        public bool activeInHierarchy => !isAsset && InActiveChain;

        // Active along the parent chain, ignoring the asset mark.
        internal bool InActiveChain => active && !dying && !destroyed && (transform.parent == null || transform.parent.gameObject.InActiveChain);

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
            {
                EngineLoop.Refresh(this);
            }
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is Transform t)
            {
                transform = t;
            }
        }

        public T AddComponent<T>() where T : Component
        {
            if (typeof(T) == typeof(RectTransform))
            {
                UseRectTransform();
                return (T)(Component)transform;
            }
            T c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c);
            if (c is MonoBehaviour mb && activeInHierarchy)
            {
                mb.awoken = true;
                Messages.Send(mb, "Awake", null);
                mb.Sync();
            }
            return c;
        }

        // Puts a RectTransform in the Transform's place, keeping its parent, children and values.
        internal void UseRectTransform()
        {
            Transform old = transform;
            if (old is RectTransform)
            {
                return;
            }
            RectTransform rt = new RectTransform { go = this, localPosition = old.localPosition, localScale = old.localScale, parentT = old.parentT };
            if (old.parentT != null)
            {
                old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            }
            rt.children.AddRange(old.children);
            foreach (Transform child in rt.children)
            {
                child.parentT = rt;
            }
            components[components.IndexOf(old)] = rt;
            transform = rt;
            old.destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        // the host's: every component of type T on this object
        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            if (!InActiveChain)
            {
                return default;
            }
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.children.Count; i++)
            {
                found = transform.children[i].gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !InActiveChain)
            {
                return;
            }
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Collect(list, includeInactive);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                // No activity check is made, so inactive parents are searched too, unlike Unity's
                // default GetComponentInParent, which skips inactive objects.
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        public void SendMessage(string methodName, object value = null)
        {
            if (!Deliver(methodName, value))
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void SendMessageUpwards(string methodName, object value = null)
        {
            bool any = false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                any |= t.gameObject.Deliver(methodName, value);
            }
            if (!any)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // Calls the method on every MonoBehaviour here; false when none has it.
        internal bool Deliver(string methodName, object value)
        {
            bool any = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    any |= Messages.Send(mb, methodName, value);
                }
            }
            return any;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineLoop.objects)
            {
                // Only an exact name match is found, unlike Unity, where a name containing '/' is
                // followed as a path through the hierarchy.
                if (go.activeInHierarchy && go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        // The object and its children become an asset (a prefab): active, but outside the scene.
        internal void MarkAsAsset()
        {
            isAsset = true;
            active = true;
            foreach (Transform child in transform.children)
            {
                child.gameObject.MarkAsAsset();
            }
        }
    }
}
