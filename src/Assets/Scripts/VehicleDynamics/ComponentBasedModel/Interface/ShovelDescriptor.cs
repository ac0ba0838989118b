namespace VehicleDynamics
{
    /// <summary>
    /// The shovels of a machine that digs a deformable terrain (one, or the front and back shovels of a backhoe loader).
    /// </summary>
    public class ShovelDescriptor : BaseVehicleDescriptor
    {
        public ShovelParameters[] shovels;
    }
}
