// Stand-in for the Unity engine's player loop and Time: the host runs frames with EngineLoop.Step on a
// simulated clock; this file also holds the life cycle (Awake/OnEnable/Start/Update/OnDisable/OnDestroy),
// Invoke timers, pending destroys and the by-name message calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        internal static double real;
        internal static float delta;
        internal static float unscaledDelta;

        public static float deltaTime => delta;

        public static float unscaledDeltaTime => unscaledDelta;

        public static float time => (float)now;

        public static float realtimeSinceStartup => (float)real;

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; internal set; }
    }

    public static class EngineLoop
    {
        internal const double Epsilon = 1e-5;

        internal class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
            internal int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<(Object obj, double due)> pendingDestroys = new List<(Object, double)>();

        // Host handle: runs one frame of the given length.
        public static void Step(float seconds)
        {
            Time.unscaledDelta = seconds;
            // deltaTime is the step's seconds times timeScale with no upper cap, unlike Unity,
            // which clamps it to Time.maximumDeltaTime.
            Time.delta = seconds * Time.timeScale;
            Time.now += Time.delta;
            Time.real += seconds;
            Time.frameCount++;

            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb)
                    {
                        scripts.Add(mb);
                    }
                }
            }
            foreach (MonoBehaviour mb in scripts)
            {
                if (mb.running && !mb.started)
                {
                    mb.started = true;
                    Messages.Send(mb, "Start", null);
                }
            }
            foreach (MonoBehaviour mb in scripts)
            {
                if (mb.running && mb.started)
                {
                    Messages.Send(mb, "Update", null);
                }
            }

            // This runs after Update, and Step never sends FixedUpdate or LateUpdate. Unity's
            // player loop runs FixedUpdate and physics, with their trigger and collision messages,
            // before Update, and calls LateUpdate after it.
            Physics2D.Step();

            foreach (Invocation inv in invokes.ToArray())
            {
                if (inv.frame < Time.frameCount && Time.now + Epsilon >= inv.due && invokes.Remove(inv))
                {
                    Messages.Send(inv.owner, inv.method, null);
                }
            }

            Coroutines.Resume(false);
            DG.Tweening.TweenRunner.Tick();
            Coroutines.Resume(true);

            // Pending destroys are applied only here, after the WaitForEndOfFrame coroutines. So
            // an object destroyed during Update is still alive for them, unlike Unity, which
            // destroys it before rendering and so before end of frame.
            while (true)
            {
                int i = pendingDestroys.FindIndex(p => p.due <= Time.now + Epsilon);
                if (i < 0)
                {
                    break;
                }
                Object obj = pendingDestroys[i].obj;
                pendingDestroys.RemoveAt(i);
                DestroyNow(obj);
            }
        }

        // Host handle: removes every object, component, coroutine, invoke and pending destroy at once, without messages.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            invokes.Clear();
            pendingDestroys.Clear();
            Coroutines.all.Clear();
            Physics2D.contacts.Clear();
            Time.now = 0;
            Time.real = 0;
            Time.delta = 0f;
            Time.unscaledDelta = 0f;
            Time.timeScale = 1f;
            Time.frameCount = 0;
            DG.Tweening.TweenRunner.Clear();
            Resources.Clear();
            PlayerPrefs.Reload();
        }

        // Host handle: calls the message (with arg when it takes one) on every script of the active objects.
        public static void Broadcast(string method, object arg)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    go.Deliver(method, arg);
                }
            }
        }

        // Brings the scripts of go and its children in line with their activity: Awake on first activity, then OnEnable / OnDisable.
        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    if (!mb.awoken && go.activeInHierarchy)
                    {
                        mb.awoken = true;
                        Messages.Send(mb, "Awake", null);
                    }
                    mb.Sync();
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> tree = new List<GameObject>();
                Gather(go, tree);
                foreach (GameObject g in tree)
                {
                    g.dying = true;
                }
                List<MonoBehaviour> scripts = new List<MonoBehaviour>();
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components)
                    {
                        if (c is MonoBehaviour mb)
                        {
                            scripts.Add(mb);
                        }
                    }
                }
                scripts.ForEach(mb => mb.Sync());
                scripts.ForEach(mb => EndScript(mb));
                go.transform.parentT?.children.Remove(go.transform);
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                    objects.Remove(g);
                }
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    mb.dying = true;
                    mb.Sync();
                    EndScript(mb);
                }
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void Gather(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.children)
            {
                Gather(child.gameObject, tree);
            }
        }

        static void EndScript(MonoBehaviour mb)
        {
            if (mb.awoken)
            {
                Messages.Send(mb, "OnDestroy", null);
            }
            Coroutines.StopAll(mb);
            invokes.RemoveAll(i => ReferenceEquals(i.owner, mb));
        }
    }

    // Finds script messages by name (private or public instance methods, cached per type) and calls them,
    // logging any exception as the engine does.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                    {
                        found = m;
                        break;
                    }
                }
            }
            cache[(type, name)] = found;
            return found;
        }

        // Calls the message on the script (with arg when the method takes one); false when it has none.
        internal static bool Send(MonoBehaviour target, string name, object arg)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null)
            {
                return false;
            }
            // The method's return value is dropped. A message written as an IEnumerator, such as
            // an IEnumerator Start, never runs its body here, unlike Unity, which starts it as a
            // coroutine.
            Run(target, m, m.GetParameters().Length == 0 ? null : new[] { arg });
            return true;
        }

        internal static object Run(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
            return null;
        }
    }
}
