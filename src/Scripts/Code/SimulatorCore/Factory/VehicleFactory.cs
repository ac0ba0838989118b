/*
 * Vehicle factory that keeps its piece collection. Each method reads one prefab slot and asks it,
 * through Get, for a specific type: root vehicle, physics base, model, lights or behind joint.
 */
using UnityEngine;
using VehicleDynamics;
using VehicleFactory;
using VehiclePhysics;
using Zenject;

namespace TellaDor.Vehicles.VehicleFactory
{
    public class VehicleFactory : BaseVehicleFactory
    {
        private readonly VehiclePieceCollection _pieces;

        public VehicleFactory(VehiclePieceCollection pieces, ParsedSettings parsedSettings, SerializedSettings serializedSettings, DiContainer container)
            : base(pieces, parsedSettings, serializedSettings, container)
        {
            _pieces = pieces;
        }

        public BaseUserVehicle InstantiateRoot()
        {
            return _pieces.rootPrefab.Get<BaseUserVehicle>();
        }

        public VehicleBase InstantiatePhysics()
        {
            return _pieces.physicsPrefab.Get<VehicleBase>();
        }

        public GameObject InstantiateModel()
        {
            return _pieces.model3DPrefab.Get<GameObject>();
        }

        public VehicleLightsDescriptor InstantiateLights()
        {
            // Lights are optional: a null lightsPrefab yields null here instead of throwing,
            // unlike the other slots.
            return _pieces.lightsPrefab?.Get<VehicleLightsDescriptor>();
        }

        public JointDescriptor InstantiateBehindJoint()
        {
            return _pieces.behindJointPrefab.Get<JointDescriptor>();
        }
    }
}
