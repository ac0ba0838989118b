using UnityEngine;
using VehicleDynamics;
using VehicleFactory;
using VehiclePhysics;
using Zenject;

namespace TellaDor.Vehicles.VehicleFactory
{
    /// <summary>
    /// The factory of a user vehicle built on Vehicle Physics Pro: it makes the pieces of its piece collection, the
    /// physics (the VPP controller), the 3D model and the joint that a vehicle towed behind it hangs from.
    /// </summary>
    public class VehicleFactory : BaseVehicleFactory
    {
        private readonly VehiclePieceCollection _pieces;

        public VehicleFactory(VehiclePieceCollection pieces, ParsedSettings parsedSettings, SerializedSettings serializedSettings, DiContainer container)
            : base(pieces, parsedSettings, serializedSettings, container)
        {
            _pieces = pieces;
        }

        public VehicleBase InstantiatePhysics()
        {
            return _pieces.physicsPrefab.Get<VehicleBase>();
        }

        public GameObject InstantiateModel()
        {
            return _pieces.model3DPrefab.Get<GameObject>();
        }

        /// <summary>The vehicle's lights; null when it has none.</summary>
        public VehicleLightsDescriptor InstantiateLights()
        {
            return _pieces.lightsPrefab?.Get<VehicleLightsDescriptor>();
        }

        /// <summary>The joint at the back of this vehicle, where the vehicle behind it hitches.</summary>
        public JointDescriptor InstantiateBehindJoint()
        {
            return _pieces.behindJointPrefab.Get<JointDescriptor>();
        }
    }
}
