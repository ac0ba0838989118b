namespace VehicleDynamics.ComponentBasedModel
{
    /// <summary>
    /// The tire pressure system of a vehicle (see ITirePressureEmulatorComponent): the pressure kinds it inflates to.
    /// </summary>
    public class TirePressureEmulatorComponent
    {
        public enum TirePressureType
        {
            Road,
            Trail,
            Sand,
            Critic,
        }
    }
}
