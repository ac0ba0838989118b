/*
 * Contract for a user vehicle. It covers identity and readiness, the dynamics and physics objects,
 * the 3D model, the perception and breakdown controllers, component lookups and parenting checks.
 * It also covers positioning, brake scaling, switching physics on and off, and disposal.
 * Initialize takes a callback that runs once the vehicle is ready.
 */
using System;
using Perception;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Breakdown;

namespace TellaDor.Vehicles
{
    public interface IUserVehicle
    {
        int Id { get; set; }

        bool IsReady { get; }

        IVehicle Dynamics { get; set; }

        VehiclePhysics.VehicleBase VehicleBase { get; }

        GameObject Model3D { get; set; }

        IVehiclePerceptionController PerceptionController { get; }

        IBreakdownController BreakdownController { get; }

        bool PhysicsEnabled { get; set; }

        void Initialize(Action readyCallback);

        T GetInteriorComponent<T>() where T : class;

        T GetComponentInVehicle<T>() where T : class;

        T[] GetComponentsInVehicle<T>() where T : class;

        void AddChild(Transform t);

        bool IsChild(Transform t);

        void SetPosition(Vector3 position, Quaternion rotation);

        void SetBrakeMultiplier(float multiplier);

        void EnablePhysics();

        void DisablePhysics();

        void Dispose();
    }
}
