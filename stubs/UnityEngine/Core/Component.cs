// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour: the parts attached to a GameObject,
// the enabled switch, and the script base with coroutines, Invoke and print.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;

        public Transform transform => go.transform;

        /// <summary>
        /// Read-only in this stub; Unity's Component.tag can also be set, which changes the
        /// GameObject's tag.
        /// </summary>
        public string tag => go.tag;

        public bool CompareTag(string tag) => go.CompareTag(tag);

        public T GetComponent<T>() => go.GetComponent<T>();

        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();

        public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);

        public void SendMessageUpwards(string methodName, object value = null) => go.SendMessageUpwards(methodName, value);
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        // Switching a script runs OnEnable / OnDisable while its object is active.
        public bool enabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                (this as MonoBehaviour)?.Sync();
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool running;
        internal bool started;
        internal bool dying;

        // Sends OnEnable / OnDisable when the script's running state changed; an inactive script loses its coroutines.
        internal void Sync()
        {
            bool act = go.activeInHierarchy && !dying && !destroyed;
            bool run = act && awoken && isEnabled;
            if (run && !running)
            {
                running = true;
                Messages.Send(this, "OnEnable", null);
            }
            else if (!run && running)
            {
                running = false;
                Messages.Send(this, "OnDisable", null);
            }
            if (!act)
            {
                Coroutines.StopAll(this);
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            if (!Coroutines.CanStart(this))
            {
                return null;
            }
            var m = Messages.Find(GetType(), methodName);
            IEnumerator routine = m == null ? null : Messages.Run(this, m, m.GetParameters().Length == 0 ? null : new object[1]) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) => Coroutines.StopByName(this, methodName);

        public void Invoke(string methodName, float time)
        {
            if (Messages.Find(GetType(), methodName) == null)
            {
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            EngineLoop.invokes.Add(new EngineLoop.Invocation { owner = this, method = methodName, due = Time.now + time, frame = Time.frameCount });
        }

        public void CancelInvoke() => EngineLoop.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));

        public static void print(object message) => Debug.Log(message);
    }
}
