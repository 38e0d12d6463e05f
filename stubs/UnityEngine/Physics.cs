// Stand-in for Unity's 2-D physics (not Unity's code): axis-aligned boxes, gravity, solid tiles, enter messages, rays.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Tilemaps;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType;
        public float gravityScale = 1, bounciness;

        /// <summary>
        /// Both modes add the force to velocity unchanged, ignoring mass and, for Force, the time
        /// step, unlike Unity.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 size = new(1, 1);
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D { }

    public class CircleCollider2D : Collider2D { }

    public class CapsuleCollider2D : Collider2D { }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class LayerMask
    {
        static readonly List<string> names = new() { "Default" };

        public static int NameToLayer(string name)
        {
            // An unknown name is added as a new layer here, where Unity returns -1.
            if (!names.Contains(name)) names.Add(name);
            return names.IndexOf(name);
        }

        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (mask, n) => mask | 1 << NameToLayer(n));
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> touching = new();

        static List<Collider2D> Colliders() =>
            GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        static bool IsDynamic(Component c) => c.GetComponent<Rigidbody2D>() is { bodyType: RigidbodyType2D.Dynamic };

        static (Vector2, Vector2) Box(Collider2D c)
        {
            var p = c.transform.position;
            return (new Vector2(p.x - c.size.x / 2, p.y - c.size.y / 2), new Vector2(p.x + c.size.x / 2, p.y + c.size.y / 2));
        }

        static bool Meets((Vector2 min, Vector2 max) a, Collider2D other, float margin)
        {
            bool Overlap((Vector2 min, Vector2 max) b) =>
                a.min.x < b.max.x + margin && b.min.x < a.max.x + margin && a.min.y < b.max.y + margin && b.min.y < a.max.y + margin;
            if (other is not TilemapCollider2D) return Overlap(Box(other));
            var map = other.GetComponent<Tilemap>();
            var grow = new Vector2(margin, margin);
            Vector3Int from = map.WorldToCell(a.min + grow * -1), to = map.WorldToCell(a.max + grow);
            for (int x = from.x; x <= to.x; x++)
                for (int y = from.y; y <= to.y; y++)
                {
                    var cell = new Vector3Int(x, y, 0);
                    var min = map.CellToWorld(cell);
                    if (map.HasTile(cell) && Overlap((new Vector2(min.x, min.y), new Vector2(min.x + map.cellSize.x, min.y + map.cellSize.y))))
                        return true;
                }
            return false;
        }

        public static void Simulate(float step)
        {
            var all = Colliders();
            var dynamic = all.Where(IsDynamic).ToHashSet();
            var solids = all.Where(c => !c.isTrigger && !dynamic.Contains(c)).ToList();
            foreach (var rb in GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>()).Where(IsDynamic).ToList())
            {
                var col = rb.GetComponent<Collider2D>();
                bool Blocked() => col is { enabled: true, isTrigger: false } && solids.Any(s => Meets(Box(col), s, -1e-4f));
                // Gravity is fixed at 9.81 downward here; Unity reads it from Physics2D.gravity.
                rb.velocity.y -= 9.81f * rb.gravityScale * step;
                for (int i = 0; i < 2; i++)
                {
                    bool was = Blocked();
                    var p = rb.transform.position;
                    float old = p[i];
                    p[i] += rb.velocity[i] * step;
                    rb.transform.position = p;
                    if (was || !Blocked()) continue;
                    float free = old, blocked = p[i];
                    for (int k = 0; k < 12; k++)
                    {
                        p[i] = (free + blocked) / 2;
                        rb.transform.position = p;
                        if (Blocked()) blocked = p[i]; else free = p[i];
                    }
                    p[i] = free;
                    rb.transform.position = p;
                    rb.velocity[i] *= -rb.bounciness;
                }
            }

            // Only enter messages are sent; stay and exit, which Unity also sends, are never
            // raised.
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    var (a, b) = all[i] is TilemapCollider2D ? (all[j], all[i]) : (all[i], all[j]);
                    if (a.gameObject == b.gameObject || !dynamic.Contains(a) && !dynamic.Contains(b) || !Meets(Box(a), b, 0.01f)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
                        Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Engine.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                        Engine.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                    }
                }
            touching = now;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var end = origin + direction * distance;
            var segment = (new Vector2(Math.Min(origin.x, end.x), Math.Min(origin.y, end.y)), new Vector2(Math.Max(origin.x, end.x), Math.Max(origin.y, end.y)));
            // This gives the first matching collider in scene order, not the nearest hit that
            // Unity returns.
            return new RaycastHit2D { collider = Colliders().FirstOrDefault(c => !c.isTrigger && (layerMask & 1 << c.gameObject.layer) != 0 && Meets(segment, c, 0)) };
        }
    }
}
