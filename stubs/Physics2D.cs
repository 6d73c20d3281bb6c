// Stand-in for the Unity engine: plain 2D physics. Dynamic bodies fall under gravity and move by their velocity;
// circles and axis-aligned boxes (a polygon is its sprite's bounds) push out, bounce and send the trigger and collision messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public Vector2 velocity;
        /// <summary>
        /// This is never applied here, unlike Unity, which rotates the body by it.
        /// </summary>
        public float angularVelocity;
    }

    public class PhysicsMaterial2D : Object
    {
        public float bounciness;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public PhysicsMaterial2D sharedMaterial;

        internal Vector2 Center => transform.position;
        internal abstract Vector2 HalfSize { get; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 HalfSize => new Vector2(radius, radius);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        internal override Vector2 HalfSize => size * 0.5f;
    }

    public class PolygonCollider2D : Collider2D
    {
        internal override Vector2 HalfSize
        {
            get
            {
                SpriteRenderer renderer = GetComponent<SpriteRenderer>();
                return renderer != null && renderer.sprite != null ? (Vector2)renderer.sprite.bounds.extents : Vector2.zero;
            }
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider.transform;
        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        static HashSet<(Collider2D, Collider2D, bool)> sContacts = new HashSet<(Collider2D, Collider2D, bool)>();

        internal static void Step(float dt)
        {
            List<GameObject> active = Engine.mObjects.Where(o => o.activeInHierarchy).ToList();
            // The other colliders' shapes as the frame starts
            var shapes = active.SelectMany(o => o.mComponents.OfType<Collider2D>())
                .Where(c => c.enabled).Select(c => (collider: c, center: c.Center, half: c.HalfSize)).ToList();
            var contacts = new HashSet<(Collider2D, Collider2D, bool)>();
            // Kinematic bodies stay put here, while Unity moves them by their velocity too.
            foreach (Rigidbody2D body in active.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null && b.bodyType == RigidbodyType2D.Dynamic).ToList())
            {
                body.velocity = body.velocity + gravity * dt;
                body.transform.position = body.transform.position + (Vector3)(body.velocity * dt);
                foreach (Collider2D own in body.gameObject.mComponents.OfType<Collider2D>().ToList())
                {
                    Vector2 ownCenter = own.Center, ownHalf = own.HalfSize;
                    foreach (var other in shapes)
                    {
                        if (other.collider.gameObject == body.gameObject || !Overlap(own, ownCenter, ownHalf, other.collider, other.center, other.half, out Vector2 normal, out float depth))
                            continue;
                        if (!own.enabled || !other.collider.enabled || !own.gameObject.activeInHierarchy || !other.collider.gameObject.activeInHierarchy || body.bodyType != RigidbodyType2D.Dynamic)
                            continue;
                        Collider2D hit = other.collider;
                        bool isTrigger = own.isTrigger || hit.isTrigger, isNew = !sContacts.Contains((own, hit, isTrigger));
                        contacts.Add((own, hit, isTrigger));
                        // Triggers only send enter messages, and neither kind sends exit messages,
                        // unlike Unity, which also sends OnTriggerStay2D, OnTriggerExit2D and
                        // OnCollisionExit2D.
                        if (isTrigger)
                        {
                            if (isNew)
                            {
                                own.gameObject.SendMessage("OnTriggerEnter2D", hit);
                                hit.gameObject.SendMessage("OnTriggerEnter2D", own);
                            }
                            continue;
                        }
                        Bounce(body, own, hit, normal, depth);
                        ownCenter = own.Center;
                        string message = isNew ? "OnCollisionEnter2D" : "OnCollisionStay2D";
                        own.gameObject.SendMessage(message, new Collision2D { collider = hit });
                        hit.gameObject.SendMessage(message, new Collision2D { collider = own });
                    }
                }
            }
            sContacts = contacts;
        }

        // Pushes the body out along the normal, reflects the velocity into the other collider times the bounciness,
        // and slows the sliding part by a plain friction.
        static void Bounce(Rigidbody2D body, Collider2D own, Collider2D other, Vector2 normal, float depth)
        {
            body.transform.position = body.transform.position + (Vector3)(normal * depth);
            float into = Vector2.Dot(body.velocity, normal);
            if (into >= 0f)
                return;
            float bounciness = Mathf.Clamp01(System.Math.Max(own.sharedMaterial?.bounciness ?? 0f, other.sharedMaterial?.bounciness ?? 0f));
            // The friction is fixed here, unlike Unity, where each PhysicsMaterial2D carries its
            // own friction.
            const float friction = 0.4f;
            Vector2 slide = body.velocity - normal * into;
            float slideSpeed = System.Math.Max(0f, slide.magnitude + friction * (1f + bounciness) * into);
            body.velocity = slide.normalized * slideSpeed - normal * (into * bounciness);
        }

        // Whether a overlaps b; the normal points from b to a, the depth is how far a must move along it to part.
        static bool Overlap(Collider2D a, Vector2 ca, Vector2 ha, Collider2D b, Vector2 cb, Vector2 hb, out Vector2 normal, out float depth)
        {
            Vector2 d = ca - cb;
            normal = Vector2.zero;
            depth = 0f;
            if (a is CircleCollider2D && b is CircleCollider2D)
            {
                depth = ha.x + hb.x - d.magnitude;
                normal = d.magnitude > 0f ? d.normalized : new Vector2(0f, 1f);
                return depth > 0f;
            }
            if (a is CircleCollider2D || b is CircleCollider2D)
            {
                Vector2 half = a is CircleCollider2D ? hb : ha, centre = a is CircleCollider2D ? d : -d;
                Vector2 outside = centre - new Vector2(Mathf.Clamp(centre.x, -half.x, half.x), Mathf.Clamp(centre.y, -half.y, half.y));
                if (outside.magnitude > 0f)
                {
                    float radius = a is CircleCollider2D ? ha.x : hb.x;
                    depth = radius - outside.magnitude;
                    normal = a is CircleCollider2D ? outside.normalized : -outside.normalized;
                    return depth > 0f;
                }
            }
            float ox = ha.x + hb.x - System.Math.Abs(d.x), oy = ha.y + hb.y - System.Math.Abs(d.y);
            if (ox <= 0f || oy <= 0f)
                return false;
            if (ox < oy)
            {
                normal = new Vector2(d.x >= 0f ? 1f : -1f, 0f);
                depth = ox;
            }
            else
            {
                normal = new Vector2(0f, d.y >= 0f ? 1f : -1f);
                depth = oy;
            }
            return true;
        }
    }
}
