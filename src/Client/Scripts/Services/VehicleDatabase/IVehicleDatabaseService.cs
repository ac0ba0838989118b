namespace TellaDor.Services
{
    /// <summary>
    /// The vehicles of the product: the static info of each user vehicle by its menu key, and the piece collections that
    /// the factories build them from.
    /// </summary>
    public interface IVehicleDatabaseService : IGlobalService
    {
        VehicleFactory.VehiclePiecesCollection PiecesCollection { get; }

        /// <summary>The user vehicle of that menu key; null when the product has none.</summary>
        VehicleDatabase.UserVehicleHelper GetByMenuKey(string menuKey);
    }
}
