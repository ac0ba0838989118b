namespace TellaDor.Services.VOT
{
    public enum VehicleType
    {
        // The kinds of machine that drive in the off-road and underground sceneries (none of them by default)
        OFF_ROAD = 1,
        MILITARY = 2,
        UNDER_GROUND = 3
    }
}
