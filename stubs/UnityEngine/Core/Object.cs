// Stand-in for the Unity engine's Object: name, instance id, hide flags, the "destroyed equals null" rule,
// and the static Instantiate / Destroy / DontDestroyOnLoad / FindObjectOfType.
using System;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideAndDontSave = 61
    }

    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        string objectName;
        internal bool destroyed;
        internal bool dontDestroyOnLoad;

        public HideFlags hideFlags { get; set; }

        // A component shares its GameObject's name.
        public string name
        {
            get { return this is Component c && !ReferenceEquals(c.go, null) ? c.go.name : objectName; }
            set
            {
                if (this is Component c && !ReferenceEquals(c.go, null))
                {
                    c.go.name = value;
                }
                else
                {
                    objectName = value;
                }
            }
        }

        public int GetInstanceID() => id;

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static implicit operator bool(Object o) => Alive(o);

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !Alive(a);
            bool bNull = !Alive(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);

        public override int GetHashCode() => id;

        public static Object Instantiate(Object original) => Cloner.Clone(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent);

        // Goes at the end of the frame, or once t seconds of scaled time have passed.
        public static void Destroy(Object obj, float t = 0f)
        {
            if (!Alive(obj))
            {
                return;
            }
            GameObject go = obj as GameObject ?? (obj as Component)?.go;
            if (go != null && go.isAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            // A Transform is queued like any other component and later removed from its object,
            // unlike Unity, which refuses to destroy a Transform and logs an error.
            EngineLoop.pendingDestroys.Add((obj, Time.now + t));
        }

        // No scene is ever loaded here, so this only marks the object.
        public static void DontDestroyOnLoad(Object target)
        {
            target.dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in EngineLoop.objects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    return go;
                }
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        return c;
                    }
                }
            }
            return null;
        }
    }
}
