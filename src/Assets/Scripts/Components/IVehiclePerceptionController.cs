using System;
using System.Collections.Generic;
using UnityEngine;

namespace Perception
{
    /// <summary>
    /// What the vehicle perceives around it: entities near it, power lines, railways, a roof over it, expansion joints
    /// and cones that it runs over.
    /// </summary>
    public interface IVehiclePerceptionController
    {
        bool IsRoofed { get; }

        bool InARailway { get; }

        bool HasPowerLineEntities { get; }

        /// <summary>
        /// Whether an entity of one of the tags is within the angle (degrees, x to y) at the given distances to the right
        /// and to the left of the vehicle.
        /// </summary>
        bool HasEntitiesOfTypesAround(List<Tags> entityTag, Vector2 angle, float distanteFromRight, float distanceFromLeft, float offset = 0);

        event Action<bool> OnExpansionJointSensorActivated;

        event Action OnConeCollision;

        event Action<bool> OnCeilingChanged;
    }
}
