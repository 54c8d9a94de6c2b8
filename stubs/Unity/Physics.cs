// Stand-in for UnityEngine physics and navigation (engine, not rebuilt): no geometry; a raycast hits the object the host points at (Physics.PointedObject), character controllers and NavMeshAgents move their transforms on the game clock.
using System;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider ? collider.transform : null;
        public Vector3 point { get; internal set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>Stand-in only: the object under the host's pointer in the 3D world (any ray hits it), or null.</summary>
        public static GameObject PointedObject;
        /// <summary>Stand-in only: the world point the host points at on PointedObject.</summary>
        public static Vector3 PointedPoint;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);

        /// <summary>Hits PointedObject when it is active, has an enabled collider, is on a layer of the mask and lies within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            var go = PointedObject;
            if (!go || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) return false;
            var col = go.GetComponent<Collider>();
            if (!col || !col.enabled) return false;
            float d = Vector3.Distance(ray.origin, PointedPoint);
            if (d > maxDistance) return false;
            hitInfo = new RaycastHit { collider = col, point = PointedPoint };
            return true;
        }
    }

    /// <summary>A collider: what a raycast can hit.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
    public class BoxCollider : Collider { public Vector3 size { get; set; } = Vector3.one; }

    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    /// <summary>Moves its transform by what it is told (no obstacles here).</summary>
    public class CharacterController : Collider
    {
        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion;
            return CollisionFlags.Below;
        }

        /// <summary>Moves at speed (units per second) for this frame; y of speed is ignored, as Unity does.</summary>
        public bool SimpleMove(Vector3 speed)
        {
            speed.y = 0;
            Move(speed * Time.deltaTime);
            return true;
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks its transform straight toward the destination at speed units per second each frame, stopping within stoppingDistance.</summary>
    public class NavMeshAgent : MonoBehaviour // a Behaviour in Unity; a MonoBehaviour here so the frame loop updates it
    {
        [NonSerialized] Vector3 m_Destination;
        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public bool updateRotation { get; set; } = true;
        public bool hasPath { get; private set; }
        public Vector3 velocity { get; private set; }

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            hasPath = true;
            return true;
        }

        public void ResetPath() { hasPath = false; velocity = Vector3.zero; }

        void Update()
        {
            if (!hasPath || isStopped) { velocity = Vector3.zero; return; }
            var pos = transform.position;
            var to = m_Destination - pos;
            float dist = to.magnitude;
            if (dist <= Mathf.Max(stoppingDistance, 1e-3f)) { ResetPath(); return; }
            float step = Mathf.Min(speed * Time.deltaTime, dist - stoppingDistance);
            var dir = to / dist;
            transform.position = pos + dir * step;
            velocity = Time.deltaTime > 0 ? dir * (step / Time.deltaTime) : Vector3.zero;
            if (updateRotation && (dir.x != 0 || dir.z != 0)) transform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0, dir.z), Vector3.up);
        }
    }
}
