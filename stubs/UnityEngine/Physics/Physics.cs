// Stand-in for UnityEngine (PhysicsModule): Physics queries over collider boxes and the fixed-step trigger simulation.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Physics
    {
        public const int AllLayers = -1;
        public const int DefaultRaycastLayers = ~(1 << 2);

        private static HashSet<(Collider, Collider)> _triggerPairs = new HashSet<(Collider, Collider)>(new PairComparer());

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, 0f, direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            Vector3 line = end - start;
            return Cast(start, 0f, line, out hitInfo, line.magnitude, layerMask);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            return CastAll(origin, 0f, direction, maxDistance, layerMask);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, radius, direction, out hitInfo, maxDistance, layerMask);
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return CastAll(origin, radius, direction, maxDistance, layerMask);
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
        {
            return OverlapSphere(position, radius, layerMask).Length > 0;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider collider in LiveColliders(layerMask))
            {
                collider.GetBox(out Vector3 center, out Vector3 half);
                if ((ClosestPoint(position, center, half) - position).magnitude <= radius)
                {
                    found.Add(collider);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// The orientation is ignored and the box stays axis-aligned, unlike Unity, which rotates
        /// it.
        /// </summary>
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider collider in LiveColliders(layerMask))
            {
                collider.GetBox(out Vector3 boxCenter, out Vector3 half);
                if (Overlaps(center, halfExtents, boxCenter, half, true))
                {
                    found.Add(collider);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// Moves each non-kinematic Rigidbody by its velocity and detects only trigger overlaps;
        /// solid colliders are never pushed apart and no OnCollision messages are sent, unlike
        /// Unity.
        /// </summary>
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (GameObject go in GameObject.Live)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in go.Components)
                {
                    if (component is Rigidbody body)
                    {
                        body.Integrate(dt);
                    }
                }
            }
            List<Collider> colliders = LiveColliders(AllLayers);

            HashSet<(Collider, Collider)> current = new HashSet<(Collider, Collider)>(new PairComparer());
            Vector3[] centers = new Vector3[colliders.Count];
            Vector3[] halves = new Vector3[colliders.Count];
            Rigidbody[] bodies = new Rigidbody[colliders.Count];
            for (int i = 0; i < colliders.Count; i++)
            {
                colliders[i].GetBox(out centers[i], out halves[i]);
                bodies[i] = colliders[i].AttachedBody;
            }
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    bool trigger = colliders[i].isTrigger || colliders[j].isTrigger;
                    bool withBody = bodies[i] != null || bodies[j] != null;
                    if (trigger && withBody && !ReferenceEquals(bodies[i], bodies[j])
                        && Overlaps(centers[i], halves[i], centers[j], halves[j], false))
                    {
                        current.Add((colliders[i], colliders[j]));
                    }
                }
            }

            HashSet<(Collider, Collider)> previous = _triggerPairs;
            _triggerPairs = current;
            foreach ((Collider a, Collider b) in new List<(Collider, Collider)>(previous))
            {
                // As in Unity, a collider disabled, deactivated or destroyed sends no exit.
                if (!current.Contains((a, b)) && IsLive(a) && IsLive(b))
                {
                    SendPair("OnTriggerExit", a, b);
                }
            }
            foreach ((Collider a, Collider b) in new List<(Collider, Collider)>(current))
            {
                SendPair(previous.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter", a, b);
            }
        }

        private static bool IsLive(Collider collider)
        {
            return collider != null && collider.enabled && collider.gameObject.activeInHierarchy;
        }

        internal static void Reset()
        {
            _triggerPairs.Clear();
        }

        private static void SendPair(string message, Collider a, Collider b)
        {
            Send(message, a, b);
            Send(message, b, a);
        }

        private static void Send(string message, Collider receiver, Collider other)
        {
            if (receiver == null || !receiver.gameObject.activeInHierarchy)
            {
                return;
            }
            GameObject target = receiver.gameObject;
            Rigidbody body = receiver.AttachedBody;
            target.SendEngineMessage(message, other);
            if (body != null && body.gameObject != target && body.gameObject.activeInHierarchy)
            {
                body.gameObject.SendEngineMessage(message, other);
            }
        }

        private static List<Collider> LiveColliders(int layerMask)
        {
            List<Collider> colliders = new List<Collider>();
            foreach (GameObject go in GameObject.Live)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                foreach (Component component in go.Components)
                {
                    if (component is Collider collider && collider.enabled)
                    {
                        colliders.Add(collider);
                    }
                }
            }
            return colliders;
        }

        private static bool Cast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool found = false;
            foreach (RaycastHit hit in Hits(origin, radius, direction, maxDistance, layerMask, false))
            {
                if (!found || hit.distance < hitInfo.distance)
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        private static RaycastHit[] CastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = Hits(origin, radius, direction, maxDistance, layerMask, radius > 0f);
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        // A sphere cast is a ray against each box grown by the radius; a cast starting inside a box
        // does not hit it, except a SphereCastAll, which reports it at distance 0 (as Unity does).
        private static List<RaycastHit> Hits(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask, bool includeStartOverlaps)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            float length = direction.magnitude;
            if (length <= 0f)
            {
                return hits;
            }
            Vector3 dir = direction / length;
            foreach (Collider collider in LiveColliders(layerMask))
            {
                collider.GetBox(out Vector3 center, out Vector3 half);
                // Growing the box by the radius gives square corners where a swept sphere has
                // rounded ones, so a sphere cast can hit near a box corner where Unity's would
                // miss.
                Vector3 grown = half + new Vector3(radius, radius, radius);
                if (!Slab(origin, dir, center - grown, center + grown, out float enter, out float exit) || exit < 0f)
                {
                    continue;
                }
                if (enter < 0f && !includeStartOverlaps)
                {
                    continue;
                }
                float distance = Math.Max(enter, 0f);
                if (distance > maxDistance)
                {
                    continue;
                }
                Vector3 at = origin + dir * distance;
                Vector3 point = radius > 0f ? ClosestPoint(at, center, half) : at;
                hits.Add(new RaycastHit { collider = collider, point = point, distance = distance });
            }
            return hits;
        }

        private static bool Slab(Vector3 origin, Vector3 dir, Vector3 min, Vector3 max, out float enter, out float exit)
        {
            enter = float.NegativeInfinity;
            exit = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = Axis(origin, axis);
                float d = Axis(dir, axis);
                float lo = Axis(min, axis);
                float hi = Axis(max, axis);
                if (Math.Abs(d) < 1e-9f)
                {
                    if (o < lo || o > hi)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - o) / d;
                float t2 = (hi - o) / d;
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            return enter <= exit;
        }

        private static bool Overlaps(Vector3 centerA, Vector3 halfA, Vector3 centerB, Vector3 halfB, bool touching)
        {
            for (int axis = 0; axis < 3; axis++)
            {
                float gap = Math.Abs(Axis(centerA, axis) - Axis(centerB, axis)) - Axis(halfA, axis) - Axis(halfB, axis);
                if (touching ? gap > 0f : gap >= 0f)
                {
                    return false;
                }
            }
            return true;
        }

        private static Vector3 ClosestPoint(Vector3 point, Vector3 center, Vector3 half)
        {
            return new Vector3(
                Math.Clamp(point.x, center.x - half.x, center.x + half.x),
                Math.Clamp(point.y, center.y - half.y, center.y + half.y),
                Math.Clamp(point.z, center.z - half.z, center.z + half.z));
        }

        private static float Axis(Vector3 v, int axis)
        {
            return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        }

        private sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) p, (Collider, Collider) q)
            {
                return (ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2))
                    || (ReferenceEquals(p.Item1, q.Item2) && ReferenceEquals(p.Item2, q.Item1));
            }

            public int GetHashCode((Collider, Collider) p)
            {
                return RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
            }
        }
    }
}
