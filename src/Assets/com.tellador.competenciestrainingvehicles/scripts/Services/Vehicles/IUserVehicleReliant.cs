/*
 * Component that receives its user vehicle through SetUserVehicle during injection.
 */
namespace TellaDor.Vehicles
{
    public interface IUserVehicleReliant
    {
        void SetUserVehicle(IUserVehicle userVehicle);
    }
}
