/*
 * Vehicle factory for trailers. It also keeps the trailer piece collection so it can instantiate
 * the front joint and cargo prefabs as JointDescriptor and CargoManager components. All settings
 * are passed through to the base VehicleFactory unchanged.
 */
using VehicleDynamics;
using VehicleFactory;
using Zenject;

namespace TellaDor.Vehicles.VehicleFactory
{
    public class TrailerFactory : VehicleFactory
    {
        private readonly TrailerPieceCollection _pieces;

        public TrailerFactory(TrailerPieceCollection pieces, ParsedSettings parsedSettings, SerializedSettings serializedSettings, DiContainer container)
            : base(pieces, parsedSettings, serializedSettings, container)
        {
            _pieces = pieces;
        }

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
