// Stand-in for Unity's 2D physics in its plainest form: gravity and forces, hinge joints that
// keep their length, and overlap events. Not Unity itself, and it gives no collision response.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePosition = 3
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float mass = 1;
        public RigidbodyConstraints2D constraints;
        internal Vector2 force;

        /// <summary>Applied at the next physics step, as force / mass over the step.</summary>
        public void AddForce(Vector2 force) { this.force += force; }

        internal bool frozen
        {
            get { return (constraints & RigidbodyConstraints2D.FreezePosition) == RigidbodyConstraints2D.FreezePosition; }
        }
    }

    public class HingeJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        internal Rigidbody2D joinedTo;
        internal float length;

        internal override Component Copy()
        {
            HingeJoint2D copy = (HingeJoint2D)base.Copy();
            copy.joinedTo = null;
            return copy;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Vector2 center { get { return transform.TransformPoint(offset); } }

        /// <summary>Half the box's size in world units, or the circle's radius in x.</summary>
        internal virtual Vector2 extents { get { return Vector2.zero; } }
        internal virtual bool round { get { return false; } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 extents
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Vector2(Mathf.Abs(size.x * scale.x) / 2, Mathf.Abs(size.y * scale.y) / 2);
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 extents
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                float r = radius * System.Math.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
                return new Vector2(r, r);
            }
        }
        internal override bool round { get { return true; } }
    }

    /// <summary>
    /// Carries no data in this stub, unlike Unity's Collision2D, which gives the other collider,
    /// the contact points and the relative velocity.
    /// </summary>
    public class Collision2D
    {
    }

    public class Collision
    {
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public static class Physics2D
    {
        /// <summary>
        /// Fixed here, whereas Unity's Physics2D.gravity is a property that can be set.
        /// </summary>
        static readonly Vector2 gravity = new Vector2(0, -9.81f);
        const int passes = 40;
        internal static readonly Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();

        internal class Contact
        {
            public Collider2D a;
            public Collider2D b;
            public bool trigger;
        }

        /// <summary>An enabled collider on the mask's layers that overlaps the circle, or null.</summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (Collider2D c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && Overlap(point, new Vector2(radius, radius), true, c.center, c.extents, c.round))
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// Gravity and forces move each body that is not frozen, the hinges pull their bodies
        /// back to their length, and overlaps that start or end are reported.
        /// </summary>
        internal static void Step(float dt)
        {
            List<Rigidbody2D> bodies = new List<Rigidbody2D>();
            List<Vector2> starts = new List<Vector2>();
            List<HingeJoint2D> joints = new List<HingeJoint2D>();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    Rigidbody2D body = c as Rigidbody2D;
                    HingeJoint2D joint = c as HingeJoint2D;
                    if (body != null)
                    {
                        bodies.Add(body);
                        starts.Add(body.transform.position);
                        if (body.frozen)
                        {
                            body.velocity = Vector2.zero;
                        }
                        else
                        {
                            body.velocity += gravity * body.gravityScale * dt + body.force / body.mass * dt;
                            Move(body, body.velocity * dt);
                        }
                        body.force = Vector2.zero;
                    }
                    else if (joint != null)
                    {
                        joints.Add(joint);
                    }
                }
            }
            foreach (HingeJoint2D joint in joints)
            {
                Rigidbody2D body = joint.GetComponent<Rigidbody2D>();
                // With no connected body the hinge does nothing here, while Unity's HingeJoint2D
                // then pins its body to a fixed point in the world; it also keeps the two bodies'
                // starting distance, where Unity's hinge holds its anchor points together.
                bool joined = joint.enabled && body != null && joint.connectedBody && joint.connectedBody.gameObject.activeInHierarchy;
                if (!joined)
                {
                    joint.joinedTo = null;
                }
                else if (joint.joinedTo != joint.connectedBody)
                {
                    joint.joinedTo = joint.connectedBody;
                    joint.length = Vector2.Distance(body.transform.position, joint.connectedBody.transform.position);
                }
            }
            for (int pass = 0; pass < passes; pass++)
            {
                // Alternate sweeps pass corrections both ways along a chain.
                joints.Reverse();
                foreach (HingeJoint2D joint in joints)
                {
                    if (joint.joinedTo != null)
                    {
                        Pull(joint.GetComponent<Rigidbody2D>(), joint.joinedTo, joint.length);
                    }
                }
            }
            for (int i = 0; i < bodies.Count; i++)
            {
                if (!bodies[i].frozen)
                {
                    bodies[i].velocity = ((Vector2)bodies[i].transform.position - starts[i]) / dt;
                }
            }
            ReportContacts();
        }

        static void Move(Rigidbody2D body, Vector2 by)
        {
            body.transform.position += (Vector3)by;
        }

        static void Pull(Rigidbody2D a, Rigidbody2D b, float length)
        {
            float wa = a.frozen ? 0 : 1, wb = b.frozen ? 0 : 1;
            Vector2 d = (Vector2)b.transform.position - (Vector2)a.transform.position;
            float distance = d.magnitude;
            if (wa + wb == 0 || distance < 1e-6f)
            {
                return;
            }
            Vector2 correction = d * ((distance - length) / distance / (wa + wb));
            Move(a, correction * wa);
            Move(b, -correction * wb);
        }

        static List<Collider2D> Colliders()
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (GameObject go in Engine.objects)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        Collider2D collider = c as Collider2D;
                        if (collider != null && collider.enabled)
                        {
                            colliders.Add(collider);
                        }
                    }
                }
            }
            return colliders;
        }

        static bool Overlap(Vector2 c1, Vector2 e1, bool round1, Vector2 c2, Vector2 e2, bool round2)
        {
            if (round1 && round2)
            {
                return Vector2.Distance(c1, c2) < e1.x + e2.x;
            }
            if (!round1 && !round2)
            {
                // Boxes are tested as axis-aligned and the objects' rotation is ignored, where
                // Unity turns the box with its transform.
                return Mathf.Abs(c1.x - c2.x) < e1.x + e2.x && Mathf.Abs(c1.y - c2.y) < e1.y + e2.y;
            }
            if (!round1)
            {
                return Overlap(c2, e2, true, c1, e1, false);
            }
            Vector2 nearest = new Vector2(System.Math.Clamp(c1.x, c2.x - e2.x, c2.x + e2.x), System.Math.Clamp(c1.y, c2.y - e2.y, c2.y + e2.y));
            return Vector2.Distance(c1, nearest) < e1.x;
        }

        /// <summary>
        /// Contacts between colliders where at least one has a Rigidbody2D: a trigger on either
        /// side gives OnTriggerEnter2D and OnTriggerExit2D, else OnCollisionEnter2D and
        /// OnCollisionExit2D, to the scripts of both objects.
        /// </summary>
        static void ReportContacts()
        {
            List<Collider2D> colliders = Colliders();
            HashSet<long> now = new HashSet<long>();
            List<Contact> started = new List<Contact>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || (!a.GetComponent<Rigidbody2D>() && !b.GetComponent<Rigidbody2D>())
                        || !Overlap(a.center, a.extents, a.round, b.center, b.extents, b.round))
                    {
                        continue;
                    }
                    long key = a.id < b.id ? (long)a.id << 32 | (uint)b.id : (long)b.id << 32 | (uint)a.id;
                    now.Add(key);
                    if (!contacts.ContainsKey(key))
                    {
                        Contact contact = new Contact { a = a, b = b, trigger = a.isTrigger || b.isTrigger };
                        contacts[key] = contact;
                        started.Add(contact);
                    }
                }
            }
            // Only starts and ends are reported; unlike Unity, no OnTriggerStay2D or
            // OnCollisionStay2D is sent while an overlap lasts.
            foreach (KeyValuePair<long, Contact> pair in new List<KeyValuePair<long, Contact>>(contacts))
            {
                if (!now.Contains(pair.Key))
                {
                    contacts.Remove(pair.Key);
                    Tell(pair.Value, "Exit");
                }
            }
            foreach (Contact contact in started)
            {
                Tell(contact, "Enter");
            }
        }

        static void Tell(Contact contact, string phase)
        {
            if (contact.trigger)
            {
                Engine.SendToAll(contact.a.gameObject, "OnTrigger" + phase + "2D", contact.b);
                Engine.SendToAll(contact.b.gameObject, "OnTrigger" + phase + "2D", contact.a);
            }
            else
            {
                Engine.SendToAll(contact.a.gameObject, "OnCollision" + phase + "2D", new Collision2D());
                Engine.SendToAll(contact.b.gameObject, "OnCollision" + phase + "2D", new Collision2D());
            }
        }
    }
}
