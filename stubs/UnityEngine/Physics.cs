// Stand-in for the Unity engine: 2D bodies, colliders and collision reports (mass 1, no friction).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float drag;
        internal Vector2 force;
        internal float torque;
        internal bool touching;

        // A force acts over the next physics step; an impulse changes the velocity at once.
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += force;
            else this.force += force;
        }

        public void AddTorque(float torque) => this.torque += torque;
        public bool IsTouchingLayers() => touching;
    }

    public class Collider2D : Behaviour { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public ContactPoint2D[] contacts;
    }

    public struct RaycastHit2D { }

    public static class Physics2D
    {
        const float skin = 0.02f, degrees = 180 / MathF.PI;
        static readonly Vector2 gravity = new Vector2(0, -9.81f);
        internal static Dictionary<(Collider2D, Collider2D), Vector2> contacts = new Dictionary<(Collider2D, Collider2D), Vector2>();

        /// <summary>
        /// Always gives an empty hit here, while Unity casts the ray against the scene's colliders.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => new RaycastHit2D();

        // Moves the bodies, parts the pairs that touch and reports the contacts that begin, go on and end.
        internal static void Step(float dt)
        {
            foreach (var body in GameObject.All<Rigidbody2D>())
            {
                body.velocity = (body.velocity + (gravity + body.force) * dt) * (1 / (1 + body.drag * dt));
                // The angular velocity is kept in degrees per second, but nothing here turns the
                // transform by it, while Unity rotates the body.
                body.angularVelocity += body.torque * dt * degrees;
                body.force = Vector2.zero;
                body.torque = 0;
                body.transform.position += (Vector3)(body.velocity * dt);
                body.touching = false;
            }
            var colliders = GameObject.All<Collider2D>();
            var touching = new Dictionary<(Collider2D, Collider2D), Vector2>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, b) = colliders[i] is BoxCollider2D ? (colliders[j], colliders[i]) : (colliders[i], colliders[j]);
                    Rigidbody2D ra = a.GetComponent<Rigidbody2D>(), rb = b.GetComponent<Rigidbody2D>();
                    // Only pairs that include a circle are handled: two boxes never collide here,
                    // though in Unity they would if either had a body.
                    if (a is not CircleCollider2D circle || !ra && !rb || !Touch(circle, b, out var normal, out var depth, out var point))
                        continue;
                    float closing = Vector2.Dot((rb ? rb.velocity : Vector2.zero) - (ra ? ra.velocity : Vector2.zero), normal);
                    foreach (var (body, side, share) in new[] { (ra, -1, rb ? 0.5f : 1), (rb, 1, ra ? 0.5f : 1) })
                        if (body)
                        {
                            body.transform.position += (Vector3)(normal * (side * share * MathF.Max(depth, 0)));
                            body.velocity -= normal * (side * share * MathF.Min(closing, 0));
                            body.touching = true;
                        }
                    // A circle resting on a box rolls along it.
                    if (ra && b is BoxCollider2D && normal.y < -0.5f)
                        ra.angularVelocity = -ra.velocity.x / circle.radius * degrees;
                    touching[(a, b)] = point;
                }
            foreach (var pair in touching)
                Report(pair.Key, contacts.ContainsKey(pair.Key) ? "OnCollisionStay2D" : "OnCollisionEnter2D", pair.Value);
            foreach (var pair in contacts)
                if (!touching.ContainsKey(pair.Key) && pair.Key.Item1 && pair.Key.Item2)
                    Report(pair.Key, "OnCollisionExit2D", pair.Value);
            contacts = touching;
        }

        // Whether a circle touches another collider (within the skin): the normal from the circle
        // toward it, how deep they overlap and the contact point.
        static bool Touch(CircleCollider2D circle, Collider2D other, out Vector2 normal, out float depth, out Vector2 point)
        {
            Vector2 p = circle.transform.position, centre = other.transform.position, d = p - centre;
            if (other is CircleCollider2D round)
            {
                normal = d.magnitude > 0 ? -d.normalized : Vector2.up;
                depth = circle.radius + round.radius - d.magnitude;
                point = p + normal * circle.radius;
                return depth > -skin;
            }
            if (other is not BoxCollider2D box) { normal = point = Vector2.zero; depth = 0; return false; }
            Vector2 half = box.size / 2;
            var nearest = new Vector2(Mathf.Clamp(d.x, -half.x, half.x), Mathf.Clamp(d.y, -half.y, half.y));
            point = centre + nearest;
            if (nearest.x != d.x || nearest.y != d.y)
            {
                normal = -(d - nearest).normalized;
                depth = circle.radius - (d - nearest).magnitude;
            }
            else if (half.x - MathF.Abs(d.x) < half.y - MathF.Abs(d.y))
            {
                normal = new Vector2(-MathF.Sign(d.x), 0);
                depth = circle.radius + half.x - MathF.Abs(d.x);
            }
            else
            {
                normal = new Vector2(0, -MathF.Sign(d.y));
                depth = circle.radius + half.y - MathF.Abs(d.y);
            }
            return depth > -skin;
        }

        // Every behaviour of both objects hears of the contact, each told the other object.
        static void Report((Collider2D, Collider2D) pair, string message, Vector2 point)
        {
            foreach (var (self, other) in new[] { pair, (pair.Item2, pair.Item1) })
            {
                var collision = new Collision2D { gameObject = other.gameObject, contacts = new[] { new ContactPoint2D { point = point } } };
                foreach (var behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                    Engine.Send(behaviour, message, collision);
            }
        }
    }
}
