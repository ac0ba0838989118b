namespace VehicleFactory
{
    /// <summary>
    /// The trainee's vehicle's configuration as the exercise gives it: its entry of the vehicle database and the settings
    /// parsed for its factory (how full its load starts). The dozer's blade keeps a reference to it and asks it nothing.
    /// </summary>
    public interface IVehicleConfigurationParserService
    {
        ParsedSettings MotorVehicleParsedSettings { get; }

        VehicleDatabase.DataModel.UserVehicle UserVehicle { get; }
    }
}
