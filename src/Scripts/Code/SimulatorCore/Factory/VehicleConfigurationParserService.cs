using VehicleDatabase.DataModel;
using VehicleDynamics;
using Zenject;

namespace VehicleFactory
{
    /// <summary>The trainee's vehicle's configuration: the database entry that the vehicle service chose, and the parsed settings of its factory.</summary>
    public class VehicleConfigurationParserService : IVehicleConfigurationParserService
    {
        [Inject] private IVehicleService _vehicleService;
        [Inject] private IVehicleFactoryService _vehicleFactoryService;

        public ParsedSettings MotorVehicleParsedSettings => _vehicleFactoryService.MotorVehicleFactory.ParsedSettings;

        public UserVehicle UserVehicle => _vehicleService.StaticInfo.UserVehicle;
    }
}
