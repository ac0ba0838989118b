/*
 * Adds an input-blocking flag to the wheel loader wrapper contract.
 */
namespace VehicleDynamics
{
    public interface IRipper : IWheelLoaderWrapperBase
    {
        bool InputsBlocked { get; set; }
    }
}
