// Stand-in for the game engine's (UnityEngine) physics, plain: axis-aligned boxes and circles
// (rotation and scale ignored), falling Dynamic bodies, trigger and collision messages on
// first overlap, and a raycast against 3D boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual Vector2 HalfSize => default;
        internal Vector2 Center { get { Vector3 p = transform.position; return new Vector2(p.x + offset.x, p.y + offset.y); } }
        internal Rigidbody2D Body => GetComponent<Rigidbody2D>();
        internal bool Dynamic => Body != null && Body.bodyType == RigidbodyType2D.Dynamic;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 HalfSize => new Vector2(size.x / 2, size.y / 2);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 HalfSize => new Vector2(radius, radius);
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        const float Gravity = 9.81f;

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 ca = a.Center, cb = b.Center, ha = a.HalfSize, hb = b.HalfSize;
            return Math.Abs(ca.x - cb.x) <= ha.x + hb.x + 1e-4f && Math.Abs(ca.y - cb.y) <= ha.y + hb.y + 1e-4f;
        }

        static bool Related(Transform a, Transform b)
        {
            for (Transform t = a; t != null; t = t.parent) if (t == b) return true;
            for (Transform t = b; t != null; t = t.parent) if (t == a) return true;
            return false;
        }

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            List<Collider2D> colliders = Engine.Active().SelectMany(go => go.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            // Only Dynamic bodies are moved; Unity also moves a Kinematic body by its velocity,
            // without gravity.
            foreach (Rigidbody2D body in Engine.Active().Select(go => go.GetComponent<Rigidbody2D>()).Where(b => b != null && b.bodyType == RigidbodyType2D.Dynamic).ToList())
            {
                body.velocity = new Vector2(body.velocity.x, body.velocity.y - Gravity * body.gravityScale * dt);
                body.transform.position += new Vector3(body.velocity.x * dt, body.velocity.y * dt, 0);
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!Overlap(a, b) || Related(a.transform, b.transform)) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) entered.Add((a, b));
                    if (!a.isTrigger && !b.isTrigger) { PushOut(a, b); PushOut(b, a); }
                }
            touching = now;
            // No Stay or Exit messages are ever sent; Unity sends both.
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                // A trigger message is sent even when neither object has a Rigidbody2D; Unity
                // needs a body on at least one side.
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, "OnTriggerEnter2D", b);
                    Send(b, "OnTriggerEnter2D", a);
                }
                else if (a.Dynamic || b.Dynamic)
                {
                    Send(a, "OnCollisionEnter2D", new Collision2D { collider = b });
                    Send(b, "OnCollisionEnter2D", new Collision2D { collider = a });
                }
            }
        }

        // A Dynamic body standing in a collider that has no Dynamic body lands on top of it.
        static void PushOut(Collider2D mover, Collider2D other)
        {
            if (!mover.Dynamic || other.Dynamic) return;
            Rigidbody2D body = mover.Body;
            float top = other.Center.y + other.HalfSize.y;
            float bottom = mover.Center.y - mover.HalfSize.y;
            if (bottom >= top || body.velocity.y > 0) return;
            mover.transform.position += new Vector3(0, top - bottom, 0);
            body.velocity = new Vector2(body.velocity.x, 0);
        }

        static void Send(Collider2D to, string message, object argument)
        {
            if (!to.gameObject.activeInHierarchy) return;
            foreach (MonoBehaviour mb in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (mb.enabled) Engine.Call(mb, message, argument);
        }
    }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            // The ray's direction and z are ignored: of the enabled boxes whose x and y span
            // contains the origin, the one with the lowest z wins; Unity casts along the
            // direction.
            BoxCollider hit = Engine.Active().SelectMany(go => go.components.OfType<BoxCollider>())
                .Where(b => b.enabled && Math.Abs(ray.origin.x - b.transform.position.x) <= b.size.x / 2
                                      && Math.Abs(ray.origin.y - b.transform.position.y) <= b.size.y / 2)
                .OrderBy(b => b.transform.position.z).FirstOrDefault();
            if (hit == null) return false;
            hitInfo.transform = hit.transform;
            return true;
        }
    }
}
