/*
 * Read-through facade over two field-injected services. The parsed settings come from the factory
 * service's motor vehicle factory, and the user vehicle comes from the vehicle service's static
 * info, both read on each access.
 */
using VehicleDatabase.DataModel;
using VehicleDynamics;
using Zenject;

namespace VehicleFactory
{
    public class VehicleConfigurationParserService : IVehicleConfigurationParserService
    {
        [Inject] private IVehicleService _vehicleService;
        [Inject] private IVehicleFactoryService _vehicleFactoryService;

        public ParsedSettings MotorVehicleParsedSettings => _vehicleFactoryService.MotorVehicleFactory.ParsedSettings;

        public UserVehicle UserVehicle => _vehicleService.StaticInfo.UserVehicle;
    }
}
