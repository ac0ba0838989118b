using System;
using Perception;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Breakdown;

namespace TellaDor.Vehicles
{
    /// <summary>
    /// The trainee's vehicle (or one of its trailers): its dynamics (the machine's interior components), its 3D model,
    /// the controllers of its perception and its breakdowns, and what the vehicle service does with it: start it, place
    /// it, stop and run its physics and clear it.
    /// </summary>
    public interface IUserVehicle
    {
        int Id { get; set; }

        bool IsReady { get; }

        IVehicle Dynamics { get; set; }

        /// <summary>
        /// The Vehicle Physics Pro vehicle of its dynamics.
        /// </summary>
        VehiclePhysics.VehicleBase VehicleBase { get; }

        GameObject Model3D { get; set; }

        IVehiclePerceptionController PerceptionController { get; }

        IBreakdownController BreakdownController { get; }

        bool PhysicsEnabled { get; set; }

        /// <summary>
        /// Starts the vehicle; the callback is called once it is ready.
        /// </summary>
        void Initialize(Action readyCallback);

        /// <summary>
        /// An interior component of its dynamics (engine, brakes, tracks...), null when it has none of that type.
        /// </summary>
        T GetInteriorComponent<T>() where T : class;

        T GetComponentInVehicle<T>() where T : class;

        T[] GetComponentsInVehicle<T>() where T : class;

        /// <summary>
        /// Adds a child to the vehicle's 3D model, at its origin.
        /// </summary>
        void AddChild(Transform t);

        bool IsChild(Transform t);

        void SetPosition(Vector3 position, Quaternion rotation);

        /// <summary>
        /// Multiplies how much its brakes brake: 1 as built, 0 not at all.
        /// </summary>
        void SetBrakeMultiplier(float multiplier);

        void EnablePhysics();

        void DisablePhysics();

        void Dispose();
    }
}
