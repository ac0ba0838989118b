/*
 * Contract exposing the motor vehicle's parsed settings and the user vehicle data.
 */
namespace VehicleFactory
{
    public interface IVehicleConfigurationParserService
    {
        ParsedSettings MotorVehicleParsedSettings { get; }

        VehicleDatabase.DataModel.UserVehicle UserVehicle { get; }
    }
}
