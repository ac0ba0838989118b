namespace TellaDor.Vehicles
{
    /// <summary>
    /// The place where the vehicles of the exercise meet; breakdowns get it injected.
    /// </summary>
    public class VehiclesHub
    {
    }
}
