// Stand-in for Unity's 2D physics (UnityEngine): box colliders as triggers, bodies moved by their
// velocity, and box casts. No collision response: nothing pushes anything.
using System;
using System.Linq;

namespace UnityEngine {
    public abstract class Collider2D : Behaviour {
        internal abstract (Vector2 min, Vector2 max) Box();

        internal Rigidbody2D Body {
            get {
                for (Transform t = transform; t != null; t = t.parent) {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = new Vector2(1, 1);

        // A box turned by ±90° swaps width and height.
        internal override (Vector2 min, Vector2 max) Box() {
            Vector2 centre = transform.position;
            Vector2 half = Math.Abs(Math.Sin(transform.eulerAngles.z * Math.PI / 180)) > 0.5 ? new Vector2(size.y, size.x) / 2 : size / 2;
            return (centre - half, centre + half);
        }
    }

    public class Rigidbody2D : Component {
        public Vector2 velocity;
    }

    public struct RaycastHit2D {
        public Collider2D collider;
    }

    public static class Physics2D {
        // Every active, enabled collider whose box meets the box swept from origin along direction, nearest first.
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance) {
            Vector2 end = origin + direction * distance, half = size / 2;
            Vector2 min = new Vector2(Math.Min(origin.x, end.x), Math.Min(origin.y, end.y)) - half;
            Vector2 max = new Vector2(Math.Max(origin.x, end.x), Math.Max(origin.y, end.y)) + half;
            return Engine._colliders.Where(Engine.Live).Select(c => (c, box: c.Box()))
                .Where(h => Engine.Overlap(min, max, h.box.min, h.box.max))
                .OrderBy(h => (h.box.min.x + h.box.max.x - 2 * origin.x) * direction.x + (h.box.min.y + h.box.max.y - 2 * origin.y) * direction.y)
                .Select(h => new RaycastHit2D { collider = h.c }).ToArray();
        }
    }
}
