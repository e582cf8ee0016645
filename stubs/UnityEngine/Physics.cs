// Stand-in for Unity's physics (colliders, CharacterController, Rigidbody, Physics, LayerMask):
// not Unity, only what the game's scripts call. Shapes are axis-aligned boxes and spheres; there
// are no collisions between solid bodies and no gravity, only triggers, queries and velocity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value { get; set; }

        /// <summary>
        /// Only this direction of conversion exists here; Unity's LayerMask also converts
        /// implicitly from an int.
        /// </summary>
        public static implicit operator int(LayerMask mask) => mask.value;
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; }

        public Vector3 direction { get; }
    }

    /// <summary>
    /// Only the hit point is filled in; Unity's RaycastHit also reports the distance, normal and
    /// collider that were hit.
    /// </summary>
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
    }

    public abstract class Collider : Component
    {
        public bool isTrigger { get; set; }

        /// <summary>
        /// Each shape is a box of these half extents around its centre, grown by a radius: a box
        /// has no radius, a sphere no extents.
        /// </summary>
        internal virtual Vector3 Centre => transform.position;

        internal virtual Vector3 HalfExtents => Vector3.zero;

        internal virtual float Radius => 0f;

        /// <summary>
        /// Distance between the surfaces; below zero they overlap.
        /// </summary>
        internal float Gap(Vector3 centre, Vector3 halfExtents, float radius)
        {
            var d = Centre - centre;
            var h = HalfExtents + halfExtents;
            var gap = new Vector3(Math.Max(0f, Math.Abs(d.x) - h.x), Math.Max(0f, Math.Abs(d.y) - h.y), Math.Max(0f, Math.Abs(d.z) - h.z));
            return gap.magnitude - Radius - radius;
        }

        internal bool Raycast(Ray ray, out float distance)
        {
            if (Radius > 0f)
            {
                var offset = ray.origin - Centre;
                var b = Vector3.Dot(offset, ray.direction);
                var discriminant = b * b - Vector3.Dot(offset, offset) + Radius * Radius;
                distance = -b - (float)Math.Sqrt(Math.Max(0f, discriminant));
                return discriminant >= 0f && distance >= 0f;
            }
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (var axis = 0; axis < 3; axis++)
            {
                var min = Centre[axis] - HalfExtents[axis] - ray.origin[axis];
                var max = Centre[axis] + HalfExtents[axis] - ray.origin[axis];
                if (Math.Abs(ray.direction[axis]) < 1e-6f)
                {
                    if (min > 0f || max < 0f)
                    {
                        near = float.PositiveInfinity;
                    }
                    continue;
                }
                var t1 = min / ray.direction[axis];
                var t2 = max / ray.direction[axis];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far && near >= 0f;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

        internal override Vector3 Centre => transform.position + center;

        internal override Vector3 HalfExtents => size * 0.5f;
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;

        internal override float Radius => radius;
    }

    public class CharacterController : Collider
    {
        public float radius { get; set; } = 0.5f;

        internal override float Radius => radius;

        /// <summary>
        /// Adds the whole motion with no collision check or sliding and returns nothing, whereas
        /// Unity's Move stops at colliders and returns CollisionFlags.
        /// </summary>
        public void Move(Vector3 motion)
        {
            transform.position += motion;
        }
    }

    public class Rigidbody : Component
    {
        internal Vector3 velocity { get; set; }

        /// <summary>
        /// Sets the position at once; in Unity the body reaches it at the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }

        public void MoveRotation(Quaternion rotation)
        {
            transform.rotation = rotation;
        }

        /// <summary>
        /// Changes the velocity away from the point by the force, less with distance and none
        /// past the radius (a mass of one).
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            var away = transform.position - explosionPosition;
            if (away.magnitude <= explosionRadius)
            {
                velocity += away.normalized * (explosionForce * (1f - away.magnitude / explosionRadius));
            }
        }
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Object.FindObjectsOfType<Collider>().Where(c => c.Gap(position, Vector3.zero, radius) < 0f).ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            var hit = false;
            foreach (var collider in Object.FindObjectsOfType<Collider>())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) != 0 && collider.Raycast(ray, out var distance) && distance <= maxDistance)
                {
                    maxDistance = distance;
                    hitInfo.point = ray.origin + ray.direction * distance;
                    hit = true;
                }
            }
            return hit;
        }

        /// <summary>
        /// One physics step: bodies move by their velocity, then trigger pairs that start or stop
        /// overlapping are told so on both sides.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody>())
            {
                body.transform.position += body.velocity * deltaTime;
            }
            var colliders = Object.FindObjectsOfType<Collider>();
            var touching = new HashSet<(Collider, Collider)>();
            for (var i = 0; i < colliders.Length; i++)
            {
                for (var j = i + 1; j < colliders.Length; j++)
                {
                    var (a, b) = (colliders[i], colliders[j]);
                    // Any pair with a trigger counts here, unlike Unity, which sends trigger
                    // messages only when one of the two also has a Rigidbody or
                    // CharacterController, and which also sends OnTriggerStay, never sent by this
                    // stub.
                    if ((a.isTrigger || b.isTrigger) && a.Gap(b.Centre, b.HalfExtents, b.Radius) < 0f)
                    {
                        touching.Add((a, b));
                    }
                }
            }
            var (before, now) = (s_touching, touching);
            s_touching = touching;
            foreach (var (a, b) in now.Where(p => !before.Contains(p)))
            {
                a.gameObject.Broadcast("OnTriggerEnter", b);
                b.gameObject.Broadcast("OnTriggerEnter", a);
            }
            foreach (var (a, b) in before.Where(p => !now.Contains(p)))
            {
                a.gameObject.Broadcast("OnTriggerExit", b);
                b.gameObject.Broadcast("OnTriggerExit", a);
            }
        }
    }
}
