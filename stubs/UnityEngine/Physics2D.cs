/*
 * Stand-in for the Unity engine: plain 2D physics. Bodies move by their velocity with linear drag
 * at each fixed step; colliders are circles (capsule and polygon by their bounding circle), and
 * overlaps between colliders of different bodies send OnTriggerEnter2D and OnTriggerExit2D to both
 * objects.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;
        public bool simulated = true;
        RigidbodyType2D type;
        internal float? moveRotation;

        public RigidbodyType2D bodyType
        {
            get { return type; }
            set { type = value; if (value == RigidbodyType2D.Static) velocity = Vector2.zero; }
        }

        /// <summary>
        /// This stub reads the angle back from the transform, so it is always wrapped into 0 to
        /// 360; Unity's body rotation is not wrapped and can be negative or pass 360.
        /// </summary>
        public float rotation => transform.eulerAngles.z;
        public void MoveRotation(float angle) { moveRotation = angle; }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            // This stub has no mass, so both modes add the force as if the mass were 1; Unity
            // divides by the body's mass.
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
        }
    }

    public class Collider2D : Behaviour
    {
        internal virtual float Radius => 0.5f;

        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Radius => radius;
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(0.5f, 1);
        internal override float Radius => Math.Max(size.x, size.y) / 2;
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
        internal override float Radius
        {
            get { float r = 0; foreach (Vector2 p in points) r = Math.Max(r, p.magnitude); return r; }
        }
    }

    public static class Physics2D
    {
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() { bodies.Clear(); colliders.Clear(); touching.Clear(); }

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D rb in bodies.ToArray())
            {
                if (rb.destroyed || !rb.simulated || !rb.gameObject.Live || rb.bodyType == RigidbodyType2D.Static) continue;
                rb.velocity = rb.velocity * (1f / (1f + dt * rb.drag));
                rb.transform.position += (Vector3)(rb.velocity * dt);
                if (rb.moveRotation.HasValue) rb.transform.rotation = Quaternion.AngleAxis(rb.moveRotation.Value, Vector3.forward);
                rb.moveRotation = null;
            }

            List<(Collider2D c, Rigidbody2D rb, Vector3 at, float r)> live = new List<(Collider2D, Rigidbody2D, Vector3, float)>();
            foreach (Collider2D c in colliders)
            {
                if (c.destroyed || !c.enabled || !c.gameObject.Live) continue;
                Rigidbody2D rb = c.attachedRigidbody;
                if (rb != null && !rb.simulated) continue;
                Vector3 s = c.transform.lossyScale;
                live.Add((c, rb, c.transform.position, c.Radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y))));
            }

            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    var a = live[i];
                    var b = live[j];
                    // This stub has no trigger flag and no collision response, so every overlap
                    // between colliders of different bodies sends trigger messages; Unity sends
                    // them only when one of the two colliders is a trigger.
                    if (a.rb == null && b.rb == null || a.rb != null && a.rb == b.rb) continue;
                    float dx = a.at.x - b.at.x, dy = a.at.y - b.at.y, rr = a.r + b.r;
                    if (dx * dx + dy * dy > rr * rr) continue;
                    var pair = (a.c, b.c);
                    now.Add(pair);
                    if (!touching.Contains(pair)) entered.Add(pair);
                }
            }
            List<(Collider2D, Collider2D)> exited = new List<(Collider2D, Collider2D)>();
            foreach (var pair in touching) if (!now.Contains(pair)) exited.Add(pair);
            touching = now;

            foreach (var (a, b) in entered) Notify("OnTriggerEnter2D", a, b);
            foreach (var (a, b) in exited) Notify("OnTriggerExit2D", a, b);
        }

        static void Notify(string message, Collider2D a, Collider2D b)
        {
            if (!a.gameObject.destroyed && !b.gameObject.destroyed) Engine.Send(a.gameObject, message, b);
            if (!a.gameObject.destroyed && !b.gameObject.destroyed) Engine.Send(b.gameObject, message, a);
        }
    }
}
