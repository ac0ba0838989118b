using VehicleDynamics;
using VehicleFactory;
using Zenject;

namespace TellaDor.Vehicles.VehicleFactory
{
    /// <summary>The factory of a trailer: besides the pieces of every vehicle, its front joint and its cargo.</summary>
    public class TrailerFactory : VehicleFactory
    {
        private readonly TrailerPieceCollection _pieces;

        public TrailerFactory(TrailerPieceCollection pieces, ParsedSettings parsedSettings, SerializedSettings serializedSettings, DiContainer container)
            : base(pieces, parsedSettings, serializedSettings, container)
        {
            _pieces = pieces;
        }

        /// <summary>The joint at the front of the trailer, that hitches to the vehicle in front.</summary>
        public JointDescriptor InstantiateFrontJoint()
        {
            return _pieces.frontJointPrefab.Get<JointDescriptor>();
        }

        public CargoManager InstantiateCargo()
        {
            return _pieces.cargoPrefab.Get<CargoManager>();
        }
    }
}
