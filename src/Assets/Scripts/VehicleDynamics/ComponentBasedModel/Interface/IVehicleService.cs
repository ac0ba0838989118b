/*
 * A scene service that enumerates user vehicles and tracks spawning, the main vehicle, trailers,
 * the last vehicle and remote vehicles. Callers subscribe to readiness and spawn events and
 * register or remove transform syncs. They can also test whether a transform belongs to a remote
 * vehicle and respawn at a pose without interpolation.
 */
using System;
using System.Collections.Generic;
using TellaDor.Services;
using TellaDor.Vehicles;
using UnityEngine;

namespace VehicleDynamics {

	public interface IVehicleService : ISceneService, IEnumerable<IUserVehicle>
    {
        VehicleDatabase.UserVehicleHelper StaticInfo { get; }
        VehicleDatabase.UserVehicleHelper RemoteStaticInfo { get; }
        void SubscribeVehicleReady(Action callback);

        bool IsSpawning { get; }
        event Action OnStartSpawn;
        event Action OnCompletedSpawn;

        bool HasTrailers { get; }
        IUserVehicle MainVehicle { get; }
        IUserVehicle[] Trailers { get; }
        IUserVehicle LastVehicle { get; }
        /// <summary>
        /// Finds the user vehicle that has the given transform among its children.
        /// </summary>
        IUserVehicle GetUserVehicleWithChild(Transform t);

        void AddTransformSync(TransformSync sync);
        void RemoveTransformSync(TransformSync sync);

        event Action OnRemoteVehicle;
        bool IsRemoteVehicle(Transform t);
        IRemoteVehicleHelper RemoteMotorVehicle { get; }

        void RespawnNoInterpolation(Vector3 position, Quaternion rotation);
    }
}
