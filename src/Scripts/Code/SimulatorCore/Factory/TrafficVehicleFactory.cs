/*
 * Traffic vehicle factory whose pieces come from the constructor and are stored in the base
 * class's vehicle field.
 */
using Zenject;

namespace VehicleFactory
{
    public class TrafficVehicleFactory : BaseTrafficVehicleFactory
    {
        public TrafficVehicleFactory(DiContainer container, TrafficVehiclePieceCollection pieces) : base(container)
        {
            vehicle = pieces;
        }
    }
}
