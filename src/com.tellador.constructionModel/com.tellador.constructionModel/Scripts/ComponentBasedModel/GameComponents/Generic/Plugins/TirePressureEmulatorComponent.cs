namespace VehicleDynamics.ComponentBasedModel
{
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
