// Stand-in for the Unity engine's 2D physics, kept plain: bodies move by velocity under gravity, a body's
// non-trigger collider that comes down onto a static one (a non-trigger collider with no Rigidbody2D) rests
// on its top (no other contact solving), and colliders whose world bounds start or stop overlapping get the
// trigger / collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePosition = 3,
        FreezeRotation = 4
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }

        public RigidbodyConstraints2D constraints { get; set; }

        // Inspector linear drag: what stops a walker once nothing pushes it.
        public float drag { get; set; }

        public float mass { get; set; } = 1f;

        public float gravityScale { get; set; } = 1f;

        // The engine's default force mode: the force acts for one physics step, over the mass.
        public void AddForce(Vector2 force)
        {
            velocity = velocity + force * (Physics2D.StepTime / mass);
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        public bool isTrigger { get; set; }

        // World box around transform.position + offset.
        public Bounds bounds
        {
            get
            {
                Vector3 p = transform.position;
                Vector2 size = Size();
                return new Bounds(new Vector3(p.x + offset.x, p.y + offset.y, p.z), new Vector3(size.x, size.y, 0f));
            }
        }

        internal virtual Vector2 Size() => new Vector2(0f, 0f);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal override Vector2 Size()
        {
            Vector3 s = transform.LossyScale();
            return new Vector2(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y));
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override Vector2 Size()
        {
            Vector3 s = transform.LossyScale();
            float d = 2f * radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            return new Vector2(d, d);
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }

        public GameObject gameObject => collider.gameObject;
    }

    internal static class Physics2D
    {
        internal class Contact
        {
            internal Collider2D a;
            internal Collider2D b;
            internal bool trigger;
        }

        // the engine's fixed physics step, over which a force acts
        internal const float StepTime = 0.02f;

        // how far below a top a resting body's bottom may already be, for float rounding
        const float RestSlack = 1e-3f;

        static readonly Vector2 gravity = new Vector2(0f, -9.81f);

        internal static readonly Dictionary<(int, int), Contact> contacts = new Dictionary<(int, int), Contact>();

        static bool Live(Collider2D c) => !c.destroyed && c.isEnabled && c.gameObject.activeInHierarchy;

        internal static void Step()
        {
            List<Collider2D> colliders = new List<Collider2D>();
            List<Rigidbody2D> bodies = new List<Rigidbody2D>();
            foreach (GameObject go in EngineLoop.objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (c is Rigidbody2D rb)
                    {
                        bodies.Add(rb);
                    }
                    else if (c is Collider2D col && col.isEnabled)
                    {
                        colliders.Add(col);
                    }
                }
            }

            List<Collider2D> ground = colliders.FindAll(c => !c.isTrigger && c.gameObject.GetComponent<Rigidbody2D>() == null);
            foreach (Rigidbody2D rb in bodies)
            {
                GameObject go = rb.gameObject;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePosition) == RigidbodyConstraints2D.FreezePosition)
                {
                    rb.velocity = new Vector2(0f, 0f);
                    continue;
                }
                // Each body moves once per frame by the whole deltaTime. Unity instead steps
                // physics in fixed steps of Time.fixedDeltaTime, zero or more per frame.
                rb.velocity = (rb.velocity + gravity * (rb.gravityScale * Time.deltaTime)) * (1f / (1f + rb.drag * Time.deltaTime));
                List<Collider2D> own = colliders.FindAll(c => ReferenceEquals(c.gameObject, go) && !c.isTrigger);
                List<float> bottoms = own.ConvertAll(c => c.bounds.min.y);
                Vector3 p = go.transform.position;
                go.transform.position = new Vector3(p.x + rb.velocity.x * Time.deltaTime, p.y + rb.velocity.y * Time.deltaTime, p.z);
                for (int i = 0; i < own.Count && rb.velocity.y <= 0f; i++)
                {
                    foreach (Collider2D g in ground)
                    {
                        Bounds a = own[i].bounds, b = g.bounds;
                        // comes down onto the top of the static collider: it rests there
                        if (bottoms[i] >= b.max.y - RestSlack && a.min.y < b.max.y && a.min.x <= b.max.x && b.min.x <= a.max.x)
                        {
                            p = go.transform.position;
                            go.transform.position = new Vector3(p.x, p.y + b.max.y - a.min.y, p.z);
                            rb.velocity = new Vector2(rb.velocity.x, 0f);
                            break;
                        }
                    }
                }
            }

            HashSet<(int, int)> touching = new HashSet<(int, int)>();
            List<Contact> entered = new List<Contact>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    // Any two overlapping live colliders on different objects get messages here,
                    // even when neither object has a Rigidbody2D, unlike Unity, which needs a
                    // Rigidbody2D on at least one side.
                    if (ReferenceEquals(a.gameObject, b.gameObject) || !Overlap(a.bounds, b.bounds))
                    {
                        continue;
                    }
                    if (a.GetInstanceID() > b.GetInstanceID())
                    {
                        (a, b) = (b, a);
                    }
                    var key = (a.GetInstanceID(), b.GetInstanceID());
                    touching.Add(key);
                    if (!contacts.ContainsKey(key))
                    {
                        Contact contact = new Contact { a = a, b = b, trigger = a.isTrigger || b.isTrigger };
                        contacts[key] = contact;
                        entered.Add(contact);
                    }
                }
            }

            foreach (var pair in new List<KeyValuePair<(int, int), Contact>>(contacts))
            {
                if (touching.Contains(pair.Key))
                {
                    continue;
                }
                contacts.Remove(pair.Key);
                Contact c = pair.Value;
                // A non-trigger contact ends with no OnCollisionExit2D, and no Stay messages are
                // ever sent, unlike Unity, which sends both.
                if (c.trigger)
                {
                    Tell(c.a, "OnTriggerExit2D", c.b);
                    Tell(c.b, "OnTriggerExit2D", c.a);
                }
            }

            foreach (Contact c in entered)
            {
                if (c.trigger)
                {
                    Tell(c.a, "OnTriggerEnter2D", c.b);
                    Tell(c.b, "OnTriggerEnter2D", c.a);
                }
                else
                {
                    Tell(c.a, "OnCollisionEnter2D", new Collision2D { collider = c.b });
                    Tell(c.b, "OnCollisionEnter2D", new Collision2D { collider = c.a });
                }
            }
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y;
        }

        // Messages go only to a side whose collider is still live.
        static void Tell(Collider2D side, string message, object arg)
        {
            if (Live(side))
            {
                side.gameObject.Deliver(message, arg);
            }
        }
    }
}
