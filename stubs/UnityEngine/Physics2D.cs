// Stand-in for Unity's 2D physics queries and trigger messages (Physics2D, LayerMask, RaycastHit2D,
// ContactPoint2D, ContactFilter2D). No forces are simulated. At the physics point of each frame
// (EngineHost.PhysicsStep) the step finds which active, enabled colliders touch (overlap or edges meet)
// where at least one side has a Rigidbody2D and the two are not on the same body, as Unity pairs them.
// Those contacts answer IsTouchingLayers and GetContacts until the next step (Unity also answers from the
// last step). Pairs with a trigger send OnTriggerEnter2D when they begin and OnTriggerExit2D when they end
// (stop touching, or a side is disabled, deactivated, destroyed or changes its trigger flag).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        // The fixed layer table: Unity's built-in "Default" and "UI", then the layers the game names.
        static readonly string[] layerNames = Table();
        static string[] Table()
        {
            var n = new string[32];
            n[0] = "Default"; n[5] = "UI";
            n[8] = "Live"; n[9] = "Object"; n[10] = "Nest"; n[11] = "Ground"; n[12] = "River";
            n[13] = "SetRangeCollider"; n[14] = "ObjectRigid";
            return n;
        }

        int mask;

        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int value) { return new LayerMask { mask = value }; }

        /// <summary>The layer index of a name, or -1.</summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return Array.IndexOf(layerNames, layerName);
        }

        /// <summary>The mask with a bit set for each named layer (unknown names are skipped).</summary>
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0) m |= 1 << layer;
            }
            return m;
        }
    }

    public struct ContactFilter2D
    {
        public bool useLayerMask;
        internal int mask;

        public void SetLayerMask(LayerMask layerMask) { mask = layerMask; useLayerMask = true; }
    }

    public struct ContactPoint2D
    {
        readonly Collider2D other;
        readonly Vector2 at;
        internal ContactPoint2D(Collider2D other, Vector2 point) { this.other = other; at = point; }

        /// <summary>The other collider in the contact (not the one GetContacts was called on).</summary>
        public Collider2D collider { get { return other; } }
        public Vector2 point { get { return at; } }
    }

    public struct RaycastHit2D
    {
        readonly Collider2D hit;
        internal RaycastHit2D(Collider2D collider) { hit = collider; }

        public Collider2D collider { get { return hit; } }
        public static implicit operator bool(RaycastHit2D h) { return h.hit != null; }
    }

    public static class Physics2D
    {
        sealed class Pair
        {
            public Collider2D a, b;          // a.id < b.id
            public Rigidbody2D bodyA, bodyB;
            public int genA, genB;
        }

        sealed class Entry
        {
            public Collider2D collider;
            public Rigidbody2D body;
            public Shape2D shape;
            public int order;                // hierarchy walk order
        }

        static Dictionary<Collider2D, List<Collider2D>> contacts = new Dictionary<Collider2D, List<Collider2D>>(ReferenceEqualityComparer.Instance);
        static Dictionary<(int, int), Pair> triggerPairs = new Dictionary<(int, int), Pair>();
        static List<Pair> triggerOrder = new List<Pair>();

        /// <summary>
        /// A point pick (the game passes a zero direction and distance): the topmost collider on the layers
        /// that contains the origin. Topmost = highest SpriteRenderer sortingOrder (the highest among enabled
        /// renderers on the collider's object and its active children; if there are none, the nearest parent
        /// with one; else 0), then lowest world z of the collider's transform, then earlier in the hierarchy.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            if (distance > 0f && direction != Vector2.zero)
                throw new NotSupportedException("Physics2D.Raycast stand-in only picks at a point (zero direction or distance).");
            Collider2D best = null;
            int bestSort = 0;
            float bestZ = 0f;
            foreach (Entry e in Gather())
            {
                if (!InMask(e.collider, layerMask) || !e.shape.Contains(origin)) continue;
                int sort = SortingOrder(e.collider.transform);
                float z = e.collider.transform.position.z;
                if (best == null || sort > bestSort || (sort == bestSort && z < bestZ))
                {
                    best = e.collider; bestSort = sort; bestZ = z;
                }
            }
            return new RaycastHit2D(best);
        }

        /// <summary>Whether the collider touched a collider on the layers at the last physics step.</summary>
        public static bool IsTouchingLayers(Collider2D collider, int layerMask)
        {
            foreach (Collider2D other in Partners(collider)) if (InMask(other, layerMask)) return true;
            return false;
        }

        // ---- engine side ----

        /// <summary>Hooks the step to the player loop; called when a collider is enabled (EngineHost.Reset unhooks it).</summary>
        internal static void EnsureHooked()
        {
            EngineHost.PhysicsStep -= Step;
            EngineHost.PhysicsStep += Step;
        }

        internal static bool InMask(Collider2D c, int mask) { return (mask & (1 << c.gameObject.layer)) != 0; }

        /// <summary>The colliders touching c at the last step that are still active and enabled.</summary>
        internal static IEnumerable<Collider2D> Partners(Collider2D c)
        {
            if (c == null || !c.isActiveAndEnabled || !contacts.TryGetValue(c, out List<Collider2D> list)) yield break;
            foreach (Collider2D other in list.ToArray())
                if (other != null && other.isActiveAndEnabled) yield return other;
        }

        /// <summary>The centre of the overlap of the two shapes' bounds.</summary>
        internal static Vector2 ContactPoint(Shape2D a, Shape2D b)
        {
            float x0 = Math.Max(a.minX, b.minX), x1 = Math.Min(a.maxX, b.maxX);
            float y0 = Math.Max(a.minY, b.minY), y1 = Math.Min(a.maxY, b.maxY);
            return new Vector2((x0 + x1) / 2f, (y0 + y1) / 2f);
        }

        static List<Entry> Gather()
        {
            var list = new List<Entry>();
            foreach (GameObject root in EngineHost.Roots) Gather(root.transform, list);
            return list;
        }
        static void Gather(Transform t, List<Entry> list)
        {
            GameObject go = t.gameObject;
            if (!go.activeSelfFlag || go.destroyed) return;
            foreach (Component c in go.components)
                if (c is Collider2D col && col.enabledFlag && !col.destroyed)
                    list.Add(new Entry { collider = col, body = col.Body(), shape = col.WorldShape(), order = list.Count });
            foreach (Transform child in t.children) Gather(child, list);
        }

        static int SortingOrder(Transform t)
        {
            bool found = false;
            int best = int.MinValue;
            foreach (SpriteRenderer r in t.GetComponentsInChildren<SpriteRenderer>())
                if (r.enabled) { found = true; best = Math.Max(best, r.sortingOrder); }
            if (found) return best;
            for (Transform p = t.parent; p != null; p = p.parent)
            {
                SpriteRenderer r = p.GetComponent<SpriteRenderer>();
                if (r != null && r.enabled) return r.sortingOrder;
            }
            return 0;
        }

        static void Step()
        {
            List<Entry> all = Gather();
            // sweep along x: sort by the left edge, then test each against those that start before its right edge
            all.Sort((p, q) => p.shape.minX != q.shape.minX ? p.shape.minX.CompareTo(q.shape.minX) : p.order.CompareTo(q.order));

            var nowContacts = new Dictionary<Collider2D, List<Collider2D>>(ReferenceEqualityComparer.Instance);
            var nowPairs = new Dictionary<(int, int), Pair>();
            var nowOrder = new List<Pair>();
            for (int i = 0; i < all.Count; i++)
            {
                Entry p = all[i];
                for (int j = i + 1; j < all.Count && all[j].shape.minX <= p.shape.maxX; j++)
                {
                    Entry q = all[j];
                    if (p.body == null && q.body == null) continue;
                    if (p.body != null && ReferenceEquals(p.body, q.body)) continue;
                    if (!Shape2D.Touch(p.shape, q.shape)) continue;
                    Add(nowContacts, p.collider, q.collider);
                    Add(nowContacts, q.collider, p.collider);
                    if (!p.collider.isTrigger && !q.collider.isTrigger) continue;
                    bool pFirst = p.collider.id < q.collider.id;
                    Entry a = pFirst ? p : q, b = pFirst ? q : p;
                    var pair = new Pair { a = a.collider, b = b.collider, bodyA = a.body, bodyB = b.body, genA = a.collider.generation, genB = b.collider.generation };
                    nowPairs[(a.collider.id, b.collider.id)] = pair;
                    nowOrder.Add(pair);
                }
            }

            var exits = new List<Pair>();
            foreach (Pair old in triggerOrder)
                if (!nowPairs.TryGetValue((old.a.id, old.b.id), out Pair now) || now.genA != old.genA || now.genB != old.genB)
                    exits.Add(old);
            var enters = new List<Pair>();
            foreach (Pair now in nowOrder)
                if (!triggerPairs.TryGetValue((now.a.id, now.b.id), out Pair old) || now.genA != old.genA || now.genB != old.genB)
                    enters.Add(now);

            contacts = nowContacts;
            triggerPairs = nowPairs;
            triggerOrder = nowOrder;

            foreach (Pair p in exits) { Notify(p.a, p.bodyA, p.b, "OnTriggerExit2D"); Notify(p.b, p.bodyB, p.a, "OnTriggerExit2D"); }
            foreach (Pair p in enters) { Notify(p.a, p.bodyA, p.b, "OnTriggerEnter2D"); Notify(p.b, p.bodyB, p.a, "OnTriggerEnter2D"); }
        }

        static void Add(Dictionary<Collider2D, List<Collider2D>> map, Collider2D key, Collider2D other)
        {
            if (!map.TryGetValue(key, out List<Collider2D> list)) map[key] = list = new List<Collider2D>();
            list.Add(other);
        }

        /// <summary>Sends the message to every MonoBehaviour (enabled or not, as Unity does) on the collider's
        /// object and on its rigidbody's object; nothing goes to a destroyed side.</summary>
        static void Notify(Collider2D self, Rigidbody2D body, Collider2D other, string message)
        {
            if (self.destroyed) return;
            Send(self.gameObject, other, message);
            if (body != null && !body.destroyed && !ReferenceEquals(body.gameObject, self.gameObject)) Send(body.gameObject, other, message);
        }
        static void Send(GameObject go, Collider2D other, string message)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                if (!mb.destroyed) EngineHost.Send(mb, message, other);
        }
    }
}
