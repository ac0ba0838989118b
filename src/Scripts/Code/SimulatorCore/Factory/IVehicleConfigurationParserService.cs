namespace VehicleFactory
{
    /// <summary>The service that parses a vehicle's configuration; the dozer's blade keeps a reference to it and asks it nothing.</summary>
    public interface IVehicleConfigurationParserService
    {
    }
}
