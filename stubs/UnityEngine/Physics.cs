// Stand-in for Unity's physics queries: RaycastAll against the BoxCollider components of active
// scene objects (a box centred on the object's world position + center, `size` in world units;
// rotation and scale are not applied), with Collider, BoxCollider and RaycastHit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; }

        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }

        public float distance { get; internal set; }

        public Transform transform
        {
            get { return (object)collider == null ? null : collider.transform; }
        }
    }

    public static class Physics
    {
        /// <summary>Every enabled box the ray enters within maxDistance, nearest first (as in Unity, a
        /// box that holds the origin is not hit).</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
            if (len <= 0f)
            {
                return hits.ToArray();
            }
            float[] o = { origin.x, origin.y, origin.z };
            float[] d = { direction.x / len, direction.y / len, direction.z / len };
            foreach (GameObject go in EngineHost.AllObjects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (BoxCollider box in go.GetComponents<BoxCollider>())
                {
                    float t;
                    if (box.enabled && Enter(o, d, box, maxDistance, out t))
                    {
                        hits.Add(new RaycastHit { collider = box, distance = t });
                    }
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        /// <summary>Slab test: the distance at which the ray enters the box, if it does.</summary>
        private static bool Enter(float[] o, float[] d, BoxCollider box, float maxDistance, out float enter)
        {
            Vector3 c = box.transform.position + box.center;
            float[] centre = { c.x, c.y, c.z };
            float[] half = { Math.Abs(box.size.x) / 2f, Math.Abs(box.size.y) / 2f, Math.Abs(box.size.z) / 2f };
            float tmin = float.NegativeInfinity;
            float tmax = float.PositiveInfinity;
            enter = 0f;
            for (int i = 0; i < 3; i++)
            {
                float lo = centre[i] - half[i];
                float hi = centre[i] + half[i];
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo || o[i] > hi)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - o[i]) / d[i];
                float t2 = (hi - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            if (tmin > tmax || tmin < 0f || tmin > maxDistance)
            {
                return false;
            }
            enter = tmin;
            return true;
        }
    }
}
