/*
 * Adds root, physics and 3D-model pieces to a vehicle piece collection. They are serialized
 * privately and exposed read-only.
 */
using System;
using UnityEngine;

namespace VehicleFactory
{
    [Serializable]
    public class TrafficVehiclePieceCollection : BaseVehiclePieceCollection
    {
        [SerializeField] private VehiclePiece rootPrefab;
        [SerializeField] private VehiclePiece physicsPrefab;
        [SerializeField] private VehiclePiece model3DPrefab;

        public VehiclePiece RootPrefab => rootPrefab;
        public VehiclePiece PhysicsPrefab => physicsPrefab;
        public VehiclePiece Model3DPrefab => model3DPrefab;
        /// <summary>
        /// Casts the inherited id to the traffic vehicle Id enum.
        /// </summary>
        public TrafficVehicleInfo.Id Id => (TrafficVehicleInfo.Id)id;
    }
}
