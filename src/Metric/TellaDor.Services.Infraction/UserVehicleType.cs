namespace TellaDor.Services.Infraction
{
    // The weight class of the trainee's vehicle, which sets how many of its wheels may leave the road.
    public enum UserVehicleType
    {
        Light,
        Medium,
        Heavy
    }
}
