// Stand-in for Unity's engine (not Unity): 2D physics with bodies, boxes and circles, contacts and joints held as data.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public float mass = 1f;
        public Vector2 velocity;
        public float angularVelocity;
        internal Vector2 force;
        internal float torque;

        public Vector2 position => transform.position;

        public void AddForce(Vector2 force) => this.force += force;

        public void AddTorque(float torque) => this.torque += torque;
    }

    public class Collider2D : Behaviour
    {
        internal virtual Vector2 halfSize => Vector2.zero;
        internal virtual float round => 0f;

        /// <summary>
        /// Whether this collider overlaps or touches a box of half size h, rounded by r, at p.
        /// </summary>
        internal bool Touches(Vector2 p, Vector2 h, float r)
        {
            Vector2 c = transform.position;
            // Boxes stay axis-aligned here whatever the transform's rotation, unlike Unity, where
            // a BoxCollider2D turns with its object.
            float dx = Math.Max(0f, Math.Abs(c.x - p.x) - halfSize.x - h.x);
            float dy = Math.Max(0f, Math.Abs(c.y - p.y) - halfSize.y - h.y);
            return Math.Sqrt(dx * dx + dy * dy) <= round + r + 0.001f;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 halfSize => size / 2;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float round => radius;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Vector2 relativeVelocity;
        public Rigidbody2D otherRigidbody;
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1)
        {
            // Disabled colliders are matched here too, unlike Unity, whose queries leave them out.
            return Object.FindObjectsOfType<Collider2D>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Touches(point, Vector2.zero, radius)).ToArray();
        }

        /// <summary>
        /// Moves the bodies that are not kinematic, then tells both sides of each contact that begins or ends.
        /// </summary>
        public static void Simulate(float step)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (!body.isKinematic)
                {
                    // Unlike Unity, colliders never stop or push bodies apart here and joints do
                    // nothing, so only gravity and added forces move bodies; torque is divided by
                    // mass where Unity uses the body's inertia.
                    body.velocity += (new Vector2(0, -9.81f) + body.force / body.mass) * step;
                    body.angularVelocity += body.torque / body.mass * step * 180 / (float)Math.PI;
                    body.transform.position += (Vector3)(body.velocity * step);
                    body.transform.rotation *= Quaternion.Euler(0, 0, body.angularVelocity * step);
                }
                body.force = Vector2.zero;
                body.torque = 0;
            }
            Collider2D[] all = Object.FindObjectsOfType<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                    if ((Moving(all[i]) || Moving(all[j])) && all[i].Touches(all[j].transform.position, all[j].halfSize, all[j].round))
                        now.Add((all[i], all[j]));
            foreach (var (a, b) in now.Except(contacts))
                Collide(a, b, "OnCollisionEnter2D");
            foreach (var (a, b) in contacts.Except(now))
                Collide(a, b, "OnCollisionExit2D");
            contacts = now;
        }

        static bool Moving(Collider2D c) => c.GetComponent<Rigidbody2D>() is { isKinematic: false };

        static void Collide(Collider2D a, Collider2D b, string message)
        {
            Send(a, b, message);
            Send(b, a, message);
        }

        static void Send(Collider2D self, Collider2D other, string message)
        {
            if (!self)
                return;
            Rigidbody2D own = self.GetComponent<Rigidbody2D>();
            Vector2 theirs = other.GetComponent<Rigidbody2D>()?.velocity ?? Vector2.zero;
            var collision = new Collision2D { gameObject = other.gameObject, otherRigidbody = own, relativeVelocity = theirs - (own?.velocity ?? Vector2.zero) };
            Host.SendMessage(self.gameObject, message, collision);
        }
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public Vector2 anchor;
        public Vector2 connectedAnchor;
        public bool autoConfigureConnectedAnchor = true;
        public bool enableCollision;
        public float breakForce = Mathf.Infinity;
        public float breakTorque = Mathf.Infinity;
    }

    public class FixedJoint2D : Joint2D
    {
        public float dampingRatio;
        public float frequency;
    }

    public class WheelJoint2D : Joint2D
    {
        public bool useMotor;
        public JointMotor2D motor;
    }

    public struct JointMotor2D
    {
        public float motorSpeed;
        public float maxMotorTorque;
    }
}
