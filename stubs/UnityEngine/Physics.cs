// Stand-in for Unity's physics queries (no Unity on this machine): rays against axis-aligned BoxColliders, with layer masks.
using System;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            float m = direction.magnitude;
            this.direction = m == 0f ? direction : direction / m;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;

        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public class Collider : Component
    {
        public bool enabled = true;

        // Distance along the ray to this collider, or -1 when missed.
        internal virtual float Intersect(Ray ray)
        {
            return -1f;
        }

        internal override void CopyFrom(Component original)
        {
            var c = (Collider)original;
            enabled = c.enabled;
        }
    }

    // Axis aligned: center and size in local units, scaled by the object's lossyScale (rotation is not applied).
    public sealed class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override float Intersect(Ray ray)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 c = transform.position + Vector3.Scale(center, scale);
            Vector3 half = Vector3.Scale(size, scale) * 0.5f;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            if (!Slab(ray.origin.x, ray.direction.x, c.x, Math.Abs(half.x), ref tmin, ref tmax)) return -1f;
            if (!Slab(ray.origin.y, ray.direction.y, c.y, Math.Abs(half.y), ref tmin, ref tmax)) return -1f;
            if (!Slab(ray.origin.z, ray.direction.z, c.z, Math.Abs(half.z), ref tmin, ref tmax)) return -1f;
            // A ray that starts inside a collider does not hit it, as in Unity.
            if (tmax < tmin || tmin < 0f) return -1f;
            return tmin;
        }

        // One axis of the box: narrows [tmin, tmax] to where the ray is between the two faces.
        static bool Slab(float origin, float dir, float center, float half, ref float tmin, ref float tmax)
        {
            float lo = center - half, hi = center + half;
            if (dir == 0f) return origin >= lo && origin <= hi;
            float t1 = (lo - origin) / dir, t2 = (hi - origin) / dir;
            tmin = Math.Max(tmin, Math.Min(t1, t2));
            tmax = Math.Min(tmax, Math.Max(t1, t2));
            return true;
        }

        internal override void CopyFrom(Component original)
        {
            base.CopyFrom(original);
            var b = (BoxCollider)original;
            center = b.center;
            size = b.size;
        }
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);   // every layer but 2, "Ignore Raycast"

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        // The nearest active, enabled collider in the scene that the ray meets within maxDistance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (GameObject go in Engine.Objects())
            {
                if ((layerMask & (1 << go.layer)) == 0) continue;
                foreach (Component comp in go.m_Components)
                {
                    if (!(comp is Collider col) || !col.enabled || col.m_Destroyed || !go.activeInHierarchy) continue;
                    float t = col.Intersect(ray);
                    if (t < 0f || t > maxDistance || t >= best) continue;
                    best = t;
                    hitInfo.collider = col;
                    hitInfo.distance = t;
                    hitInfo.point = ray.origin + ray.direction * t;
                }
            }
            return hitInfo.collider != null;
        }
    }
}
