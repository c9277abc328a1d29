// Stand-in for Unity: plain box physics on the x-y plane. Bodies fall, stand on static solid
// boxes (the ground), and pairs of boxes that begin or stop touching get OnTriggerEnter,
// OnTriggerExit or OnCollisionEnter.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public void MovePosition(Vector3 target) => transform.position = target;

        /// <summary>An impulse on a body of unit mass.</summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
    }

    /// <summary>An axis-aligned box around the object's position.</summary>
    public class Collider : Component
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        internal Rigidbody body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
                return null;
            }
        }

        internal Vector3 worldCenter => transform.TransformPoint(center);
        internal bool live => gameObject.activeInHierarchy;

        internal bool Touches(Collider o, float eps = 1e-4f)
        {
            Vector3 a = worldCenter, b = o.worldCenter;
            // Sizes are not multiplied by the transform's scale, rotation is ignored and z is
            // never compared, unlike Unity's box colliders, which scale and turn with their
            // object.
            return Mathf.Abs(a.x - b.x) <= (size.x + o.size.x) / 2 + eps && Mathf.Abs(a.y - b.y) <= (size.y + o.size.y) / 2 + eps;
        }

        internal bool Contains(Vector3 p) =>
            Mathf.Abs(p.x - worldCenter.x) <= size.x / 2 && Mathf.Abs(p.y - worldCenter.y) <= size.y / 2;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public static class Physics
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        const float friction = 0.6f;
        static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal static void Forget(Collider c) => contacts.RemoveWhere(p => p.Item1 == c || p.Item2 == c);

        internal static void Step(float dt)
        {
            var colliders = new List<Collider>();
            foreach (GameObject go in Engine.objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Collider col) colliders.Add(col);

            foreach (GameObject go in Engine.objects.ToArray())
            {
                Rigidbody rb = go.GetComponent<Rigidbody>();
                if (rb == null || !go.activeInHierarchy) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.position += rb.velocity * dt;
                Collider own = go.GetComponent<Collider>();
                if (own == null || own.isTrigger) continue;
                foreach (Collider ground in colliders)
                {
                    // Only boxes with no Rigidbody on themselves or a parent hold a body up, so
                    // two moving bodies pass through each other, where Unity would push them
                    // apart.
                    if (ground.isTrigger || ground.body != null || !own.Touches(ground, -1e-4f)) continue;
                    float top = ground.worldCenter.y + ground.size.y / 2;
                    float bottom = own.worldCenter.y - own.size.y / 2;
                    if (own.worldCenter.y > ground.worldCenter.y && rb.velocity.y <= 0)
                    {
                        rb.position += new Vector3(0, top - bottom, 0);
                        // Friction of a body resting on the ground, as Unity's default material gives.
                        float vx = Mathf.MoveTowards(rb.velocity.x, 0, friction * -gravity.y * dt);
                        rb.velocity = new Vector3(vx, 0, rb.velocity.z);
                    }
                }
            }

            foreach (var pair in new List<(Collider, Collider)>(contacts))
                if (!pair.Item1.live || !pair.Item2.live)
                    contacts.Remove(pair);

            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.body, rb = b.body;
                    if ((ra == null && rb == null) || ra == rb || !a.live || !b.live) continue;
                    var key = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    bool touching = a.Touches(b);
                    if (touching && contacts.Add(key)) Notify(a, b, a.isTrigger || b.isTrigger ? "OnTriggerEnter" : "OnCollisionEnter");
                    else if (!touching && contacts.Remove(key) && (a.isTrigger || b.isTrigger)) Notify(a, b, "OnTriggerExit");
                }
        }

        static void Notify(Collider a, Collider b, string message)
        {
            bool trigger = message != "OnCollisionEnter";
            Engine.SendMessage(a.gameObject, message, trigger ? b : (object)new Collision { gameObject = b.gameObject });
            if (b.live) Engine.SendMessage(b.gameObject, message, trigger ? a : (object)new Collision { gameObject = a.gameObject });
        }

        /// <summary>A press at a screen point, taken as a world point on the x-y plane, sends OnMouseDown to what it hits.</summary>
        internal static void MouseDown(Vector3 point)
        {
            foreach (GameObject go in Engine.objects.ToArray())
                if (go.activeInHierarchy && go.GetComponent<Collider>() is Collider c && c.Contains(point))
                    Engine.SendMessage(go, "OnMouseDown");
        }
    }
}
