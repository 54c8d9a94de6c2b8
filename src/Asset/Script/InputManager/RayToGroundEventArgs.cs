using GameFramework;
using GameFramework.Event;
using UnityEngine;

namespace RepairMachine
{
    public class RayToGroundEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(RayToGroundEventArgs).GetHashCode();
        public override int Id => EventId;
        public Vector3 HitPoint { get; private set; }

        public static RayToGroundEventArgs Craete(Vector3 hitPoint)
        {
            RayToGroundEventArgs rayToGroundEvent = ReferencePool.Acquire<RayToGroundEventArgs>();
            rayToGroundEvent.HitPoint = hitPoint;
            return rayToGroundEvent;
        }

        public override void Clear()
        {
            HitPoint = Vector3.zero;
        }
    }
}
