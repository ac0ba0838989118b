namespace TellaDor.Vehicles
{
    /// <summary>A part of a user vehicle that needs the user vehicle it belongs to: the user vehicle gives itself when it starts.</summary>
    public interface IUserVehicleReliant
    {
        void SetUserVehicle(IUserVehicle userVehicle);
    }
}
