/*
 * Carries one impact's speed, world contact point and last-contacted collider, and classifies the
 * impact as soft or hard from its speed alone.
 */
namespace VehicleDynamics {
    using UnityEngine;

    public class CollisionData
    {
        public enum CollisionType
        {
            Soft,
            Hard
        }  
    
        public float SpeedInKmPerHour
        {
            get
            {
                return speedInKmPerHour;
            }
        }

        public CollisionType Type
        {
            get
            {
                return type;
            }
        }

        public Vector3 ContactPoint
        {
            get; private set;
        }

        public Collider LastContactedCollider
        {
            get; private set;
        }

        public const float HardCollisionSpeed = 50f;
        private CollisionType type;
        private float speedInKmPerHour;

        /// <summary>
        /// Converts metres per second to km/h by multiplying by 3.6, then classes anything below 50
        /// km/h as Soft and everything else as Hard. For example, 13.8 m/s gives 49.68 km/h (Soft),
        /// 14 m/s gives 50.4 km/h (Hard), and exactly 50 km/h counts as Hard.
        /// </summary>
        public CollisionData(float speedMeterPerSeconds, Collider lastCollider, Vector3 contactPoint)
        {
            speedInKmPerHour = speedMeterPerSeconds * 3.6f;
            type = speedInKmPerHour < HardCollisionSpeed ? CollisionType.Soft : CollisionType.Hard;
            LastContactedCollider = lastCollider;
            ContactPoint = contactPoint;
        }
    }
}
