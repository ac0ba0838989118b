namespace RouteCreator
{
    /// <summary>What a free route's character is, which sets how it moves along its route (wheels, legs, rolling).</summary>
    public enum AssetType
    {
        vehicle,
        pedrestrian,
        logsimVehicle,
        ball,
        animal
    }
}
