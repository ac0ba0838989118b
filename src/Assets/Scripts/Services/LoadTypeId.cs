namespace TellaDor.Services
{
    // The types of load a vehicle can carry.
    public enum LoadTypeId
    {
        DIVISIBLE_SOLID
    }
}
