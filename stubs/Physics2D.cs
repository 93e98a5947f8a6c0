// Stand-in for Unity's 2D physics (UnityEngine): bodies move by velocity under gravity, colliders are
// boxes and circles, a body's solid collider bounces off solid colliders without a body; the frame loop
// in Engine.cs steps them and raises triggers.
using System;

namespace UnityEngine
{
    public enum ForceMode2D { Impulse }

    /// <summary>Mass 1, so an impulse adds itself to the velocity.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public bool isKinematic;
        public float gravityScale = 1f;

        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force;
    }

    public class PhysicsMaterial2D : Object
    {
        public float bounciness;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
        public Vector2 offset;
        public PhysicsMaterial2D sharedMaterial;

        public bool IsTouching(Collider2D other) => Physics2D.Overlap(this, other);

        /// <summary>Half the size of the axis-aligned bound, around the turned offset.</summary>
        internal virtual Vector2 HalfExtents(float cos, float sin) => new Vector2();
        internal virtual float Radius => 0f;

        internal void Bounds(out Vector2 center, out Vector2 half)
        {
            double angle = transform.rotation.eulerAngles.z * Math.PI / 180;
            float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
            center = (Vector2)transform.position + new Vector2(offset.x * cos - offset.y * sin, offset.x * sin + offset.y * cos);
            half = HalfExtents(Math.Abs(cos), Math.Abs(sin));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 HalfExtents(float cos, float sin)
            => new Vector2((cos * size.x + sin * size.y) / 2, (sin * size.x + cos * size.y) / 2);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Radius => radius;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        /// <summary>Boxes overlap by their bounds; a circle counts by its distance to the other shape.</summary>
        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            a.Bounds(out Vector2 centerA, out Vector2 halfA);
            b.Bounds(out Vector2 centerB, out Vector2 halfB);
            float dx = Math.Abs(centerA.x - centerB.x) - halfA.x - halfB.x;
            float dy = Math.Abs(centerA.y - centerB.y) - halfA.y - halfB.y;
            float radius = a.Radius + b.Radius;
            if (radius == 0) return dx < 0 && dy < 0;
            dx = Math.Max(dx, 0);
            dy = Math.Max(dy, 0);
            return dx * dx + dy * dy < radius * radius;
        }

        /// <summary>
        /// Pushes a body's solid collider out of another solid collider along the shallower axis, and turns
        /// its speed into that surface back, scaled by the larger bounciness of the two colliders.
        /// </summary>
        internal static void Collide(Rigidbody2D body, Collider2D a, Collider2D b)
        {
            if (!Overlap(a, b)) return;
            a.Bounds(out Vector2 centerA, out Vector2 halfA);
            b.Bounds(out Vector2 centerB, out Vector2 halfB);
            float radius = a.Radius + b.Radius;
            float px = halfA.x + halfB.x + radius - Math.Abs(centerA.x - centerB.x);
            float py = halfA.y + halfB.y + radius - Math.Abs(centerA.y - centerB.y);
            Vector2 normal = px < py ? new Vector2(Math.Sign(centerA.x - centerB.x), 0) : new Vector2(0, Math.Sign(centerA.y - centerB.y));
            body.transform.position += (Vector3)(normal * Math.Min(px, py));
            float into = body.velocity.x * normal.x + body.velocity.y * normal.y;
            float bounciness = Math.Max(a.sharedMaterial?.bounciness ?? 0, b.sharedMaterial?.bounciness ?? 0);
            if (into < 0) body.velocity -= normal * (into * (1 + bounciness));
        }
    }
}
