/*
 * Global service contract giving the vehicle pieces collection and a vehicle helper lookup by menu
 * key.
 */
namespace TellaDor.Services
{
    public interface IVehicleDatabaseService : IGlobalService
    {
        VehicleFactory.VehiclePiecesCollection PiecesCollection { get; }

        VehicleDatabase.UserVehicleHelper GetByMenuKey(string menuKey);
    }
}
