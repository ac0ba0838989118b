/*
 * Declares one method, GetInternalObject, with no arguments or result.
 */
namespace VehicleDynamics {
    public interface IInternalObjectReliant
    {
        void GetInternalObject();
    }
}
