// Stand-in for Unity's engine: Physics, plain motion plus overlap tests that send the trigger and collision messages.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        sealed class Contact
        {
            internal Collider a, b;
            internal bool trigger;
            internal Vector3 point;
        }

        struct Shape
        {
            internal Collider collider;
            internal Bounds box;
            internal Rigidbody body;
        }

        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        // The shapes of one step, by whether a rigidbody carries them (kept to spare the per-step lists).
        static readonly List<Shape> moving = new List<Shape>();
        static readonly List<Shape> still = new List<Shape>();
        static readonly HashSet<long> ignored = new HashSet<long>();
        static Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        static long Key(Collider a, Collider b)
        {
            long x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x << 32) | (uint)y : (y << 32) | (uint)x;
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (ignore)
                ignored.Add(Key(collider1, collider2));
            else
                ignored.Remove(Key(collider1, collider2));
        }

        static bool Usable(Collider c)
        {
            return !c.destroyed && c.enabled && c.owner.activeInHierarchy;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> found = new List<Collider>();
            // Distance is measured to each collider's bounding box. Unity measures it to the
            // collider's real shape.
            foreach (Collider c in colliders)
                if (Usable(c) && c.bounds.SqrDistance(position) <= radius * radius)
                    found.Add(c);
            return found.ToArray();
        }

        // One fixed step: move the bodies, then compare this step's overlapping pairs with the last step's.
        internal static void Step(float dt)
        {
            // Only the bodies move here, and nothing pushes overlapping solid colliders apart.
            // Unity keeps non-trigger colliders from passing through each other.
            foreach (Rigidbody body in bodies)
                if (!body.destroyed && body.owner.activeInHierarchy)
                    body.Integrate(dt);

            moving.Clear();
            still.Clear();
            foreach (Collider c in colliders)
            {
                if (!Usable(c))
                    continue;
                Shape shape = new Shape { collider = c, box = c.bounds, body = c.attachedRigidbody };
                ((object)shape.body != null ? moving : still).Add(shape);
            }

            // The still shapes sorted by their left edge, so each moving one only looks at those that can reach it.
            still.Sort((p, q) => p.box.min.x.CompareTo(q.box.min.x));
            float widest = 0f;
            foreach (Shape shape in still)
                widest = System.Math.Max(widest, shape.box.size.x);
            Dictionary<long, Contact> current = new Dictionary<long, Contact>();
            for (int i = 0; i < moving.Count; i++)
            {
                for (int j = i + 1; j < moving.Count; j++)
                    if ((object)moving[i].body != moving[j].body)
                        Test(moving[i], moving[j], current);
                float left = moving[i].box.min.x - widest, right = moving[i].box.max.x;
                int low = 0, high = still.Count;
                while (low < high)
                {
                    int middle = (low + high) / 2;
                    if (still[middle].box.min.x < left)
                        low = middle + 1;
                    else
                        high = middle;
                }
                for (int j = low; j < still.Count && still[j].box.min.x <= right; j++)
                    Test(moving[i], still[j], current);
            }

            Dictionary<long, Contact> previous = contacts;
            contacts = current;
            foreach (KeyValuePair<long, Contact> pair in current)
            {
                Contact before;
                bool stay = previous.TryGetValue(pair.Key, out before);
                pair.Value.trigger = stay ? before.trigger : pair.Value.a.isTrigger || pair.Value.b.isTrigger;
                if (stay)
                    Report(pair.Value, "OnTriggerStay", "OnCollisionStay");
                else
                    Report(pair.Value, "OnTriggerEnter", "OnCollisionEnter");
            }
            foreach (KeyValuePair<long, Contact> pair in previous)
                if (!current.ContainsKey(pair.Key))
                    Report(pair.Value, "OnTriggerExit", "OnCollisionExit");
        }

        static void Test(Shape first, Shape second, Dictionary<long, Contact> current)
        {
            Bounds ba = first.box, bb = second.box;
            // Pairs are tested by their bounding boxes alone, unlike Unity, which tests the
            // colliders' real shapes.
            if (!ba.Intersects(bb))
                return;
            Collider a = first.collider, b = second.collider;
            long key = Key(a, b);
            if (ignored.Contains(key))
                return;
            Vector3 low = new Vector3(System.Math.Max(ba.min.x, bb.min.x), System.Math.Max(ba.min.y, bb.min.y), System.Math.Max(ba.min.z, bb.min.z));
            Vector3 high = new Vector3(System.Math.Min(ba.max.x, bb.max.x), System.Math.Min(ba.max.y, bb.max.y), System.Math.Min(ba.max.z, bb.max.z));
            bool ordered = a.GetInstanceID() < b.GetInstanceID();
            // A collision carries one contact point, the centre of the two boxes' overlap. Unity
            // reports the points where the shapes actually touch.
            current[key] = new Contact { a = ordered ? a : b, b = ordered ? b : a, point = (low + high) * 0.5f };
        }

        static void Report(Contact contact, string triggerMessage, string collisionMessage)
        {
            if (contact.trigger)
            {
                Deliver(contact.a, triggerMessage, contact.b);
                Deliver(contact.b, triggerMessage, contact.a);
            }
            else
            {
                Deliver(contact.a, collisionMessage, MakeCollision(contact, contact.b));
                Deliver(contact.b, collisionMessage, MakeCollision(contact, contact.a));
            }
        }

        static Collision MakeCollision(Contact contact, Collider other)
        {
            ContactPoint point = new ContactPoint { point = contact.point };
            return new Collision { collider = other, rigidbody = other.attachedRigidbody, contacts = new ContactPoint[] { point } };
        }

        // To the collider's object, and to its rigidbody's object when that is another one.
        static void Deliver(Collider self, string message, object argument)
        {
            if (self.destroyed)
                return;
            GameObject go = self.owner;
            // Messages.Send skips scripts that are disabled, unlike Unity, which also sends
            // trigger and collision messages to disabled scripts.
            Messages.Send(go, message, argument);
            Rigidbody body = self.attachedRigidbody;
            if ((object)body != null && (object)body.owner != go)
                Messages.Send(body.owner, message, argument);
        }

        internal static void Compact()
        {
            colliders.RemoveAll(c => c.destroyed);
            bodies.RemoveAll(b => b.destroyed);
        }

        internal static void Reset()
        {
            colliders.Clear();
            bodies.Clear();
            ignored.Clear();
            contacts.Clear();
            gravity = new Vector3(0f, -9.81f, 0f);
        }
    }
}
