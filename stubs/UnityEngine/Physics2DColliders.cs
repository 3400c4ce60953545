// Stand-in for Unity's 2D physics components: Collider2D (BoxCollider2D, CircleCollider2D) and Rigidbody2D.
// No forces are simulated. A collider's shape is taken in world space from its transform: the centre is
// transform.TransformPoint(offset), the size is scaled by lossyScale; rotation does not turn the shape
// (the game swaps prefabs to rotate objects). Contacts come from the last physics step (Physics2D.cs).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public abstract class Collider2D : Behaviour
    {
        static int nextId;
        [NonSerialized] internal readonly int id = ++nextId;
        // Bumped when the collider is (re)enabled or its trigger flag changes: Unity then rebuilds the
        // collider, so a trigger overlap that was going on ends and begins anew.
        [NonSerialized] internal int generation;
        bool trigger;

        public Vector2 offset;

        public bool isTrigger
        {
            get { return trigger; }
            set { if (trigger != value) { trigger = value; generation++; } }
        }

        void OnEnable()
        {
            generation++;
            Physics2D.EnsureHooked();
        }

        /// <summary>Fills the array with the colliders touching this one at the last physics step; returns the count.</summary>
        public int GetContacts(Collider2D[] colliders)
        {
            int n = 0;
            foreach (Collider2D other in Physics2D.Partners(this))
            {
                if (n >= colliders.Length) break;
                colliders[n++] = other;
            }
            return n;
        }

        /// <summary>
        /// Fills the array with one contact per touching collider that passes the filter; returns the count.
        /// As with a new ContactFilter2D in Unity (useTriggers false), contacts where either side is a trigger
        /// are left out. The point is the centre of the overlap of the two shapes' bounds.
        /// </summary>
        public int GetContacts(ContactFilter2D contactFilter, ContactPoint2D[] contacts)
        {
            int n = 0;
            foreach (Collider2D other in Physics2D.Partners(this))
            {
                if (n >= contacts.Length) break;
                if (isTrigger || other.isTrigger) continue;
                if (contactFilter.useLayerMask && !Physics2D.InMask(other, contactFilter.mask)) continue;
                contacts[n++] = new ContactPoint2D(other, Physics2D.ContactPoint(WorldShape(), other.WorldShape()));
            }
            return n;
        }

        public bool IsTouchingLayers(int layerMask) { return Physics2D.IsTouchingLayers(this, layerMask); }

        /// <summary>The Rigidbody2D on this object or its nearest parent (Unity's attachedRigidbody).</summary>
        internal Rigidbody2D Body()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                Rigidbody2D rb = t.gameObject.GetComponent<Rigidbody2D>();
                if (rb != null) return rb;
            }
            return null;
        }

        internal abstract Shape2D WorldShape();

        internal Vector2 WorldCenter() { return transform.TransformPoint(offset); }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Shape2D WorldShape()
        {
            Vector3 s = transform.lossyScale;
            return Shape2D.Box(WorldCenter(), new Vector2(Math.Abs(size.x * s.x) / 2f, Math.Abs(size.y * s.y) / 2f));
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Shape2D WorldShape()
        {
            Vector3 s = transform.lossyScale;
            return Shape2D.Circle(WorldCenter(), Math.Abs(radius) * Math.Max(Math.Abs(s.x), Math.Abs(s.y)));
        }
    }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;

        /// <summary>The body's angle in degrees about z; setting it turns the transform at once.</summary>
        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set { transform.rotation = Quaternion.Euler(0f, 0f, value); }
        }

        /// <summary>Whether any collider attached to this body touched a collider on the layers at the last step.</summary>
        public bool IsTouchingLayers(int layerMask)
        {
            foreach (Collider2D c in gameObject.GetComponentsInChildren<Collider2D>())
                if (c.Body() == this && Physics2D.IsTouchingLayers(c, layerMask)) return true;
            return false;
        }
    }

    /// <summary>A collider's shape in world space: an axis-aligned box or a circle.</summary>
    internal struct Shape2D
    {
        public bool circle;
        public Vector2 center;
        public float radius;
        public float minX, minY, maxX, maxY;

        public static Shape2D Box(Vector2 center, Vector2 half)
        {
            return new Shape2D { center = center, minX = center.x - half.x, maxX = center.x + half.x, minY = center.y - half.y, maxY = center.y + half.y };
        }
        public static Shape2D Circle(Vector2 center, float r)
        {
            return new Shape2D { circle = true, center = center, radius = r, minX = center.x - r, maxX = center.x + r, minY = center.y - r, maxY = center.y + r };
        }

        /// <summary>Overlapping or with edges touching.</summary>
        public static bool Touch(Shape2D a, Shape2D b)
        {
            if (a.minX > b.maxX || b.minX > a.maxX || a.minY > b.maxY || b.minY > a.maxY) return false;
            if (!a.circle && !b.circle) return true;
            if (a.circle && b.circle)
            {
                float rr = a.radius + b.radius;
                return (a.center - b.center).sqrMagnitude <= rr * rr;
            }
            Shape2D c = a.circle ? a : b, box = a.circle ? b : a;
            Vector2 q = new Vector2(Mathf.Clamp(c.center.x, box.minX, box.maxX), Mathf.Clamp(c.center.y, box.minY, box.maxY));
            return (q - c.center).sqrMagnitude <= c.radius * c.radius;
        }

        public bool Contains(Vector2 p)
        {
            if (circle) return (p - center).sqrMagnitude <= radius * radius;
            return p.x >= minX && p.x <= maxX && p.y >= minY && p.y <= maxY;
        }
    }
}
