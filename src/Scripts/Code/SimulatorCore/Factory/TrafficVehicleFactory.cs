using Zenject;

namespace VehicleFactory
{
    /// <summary>The factory of one traffic vehicle, from its piece collection.</summary>
    public class TrafficVehicleFactory : BaseTrafficVehicleFactory
    {
        public TrafficVehicleFactory(DiContainer container, TrafficVehiclePieceCollection pieces) : base(container)
        {
            vehicle = pieces;
        }
    }
}
