/*
 * Read-only view of a vehicle's surroundings: roof, railway and power-line state, a query for
 * tagged entities within an angle and side distances, and events for the expansion-joint sensor,
 * cone collisions and ceiling changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Perception
{
    public interface IVehiclePerceptionController
    {
        bool IsRoofed { get; }

        bool InARailway { get; }

        bool HasPowerLineEntities { get; }

        bool HasEntitiesOfTypesAround(List<Tags> entityTag, Vector2 angle, float distanteFromRight, float distanceFromLeft, float offset = 0);

        event Action<bool> OnExpansionJointSensorActivated;

        event Action OnConeCollision;

        event Action<bool> OnCeilingChanged;
    }
}
