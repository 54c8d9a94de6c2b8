// Stand-in for UnityEngine physics and navigation (engine, not rebuilt): no geometry; a raycast hits the object the host points at (Physics.PointedObject), character controllers and NavMeshAgents move their transforms on the game clock.
using System;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider ? collider.transform : null;
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>Stand-in only: the object under the host's pointer in the 3D world (any ray hits it), or null.</summary>
        public static GameObject PointedObject;
        /// <summary>Stand-in only: the world point the host points at on PointedObject.</summary>
        public static Vector3 PointedPoint;

        /// <summary>Stand-in only: points at an object (at point, or at the object's position).</summary>
        public static void PointAt(GameObject target, Vector3? point = null)
        {
            PointedObject = target;
            PointedPoint = point ?? (target ? target.transform.position : Vector3.zero);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);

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
            hitInfo = new RaycastHit { collider = col, point = PointedPoint, normal = -ray.direction, distance = d };
            return true;
        }
    }

    /// <summary>A collider: what a raycast can hit.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }
    public class BoxCollider : Collider { public Vector3 center { get; set; } public Vector3 size { get; set; } = Vector3.one; }
    public class SphereCollider : Collider { public Vector3 center { get; set; } public float radius { get; set; } = 0.5f; }
    public class MeshCollider : Collider { }

    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    /// <summary>Moves its transform by what it is told (no obstacles here).</summary>
    public class CharacterController : Collider
    {
        public Vector3 velocity { get; private set; }
        public bool isGrounded => true;

        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion;
            velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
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
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, m_Destination) : 0f;

        public Vector3 destination { get => m_Destination; set => SetDestination(value); }

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            hasPath = true;
            return true;
        }

        public void ResetPath() { hasPath = false; velocity = Vector3.zero; }

        public bool Warp(Vector3 newPosition) { transform.position = newPosition; ResetPath(); return true; }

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
