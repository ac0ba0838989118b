namespace TellaDor.Services.VOT
{
    public enum VehicleType
    {
    }
}
