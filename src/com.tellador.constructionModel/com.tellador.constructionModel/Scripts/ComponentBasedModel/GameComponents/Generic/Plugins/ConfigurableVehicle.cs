namespace VehicleDynamics.ComponentBasedModel
{
    /// <summary>
    /// A machine made of machine components, without a physics vehicle of Vehicle Physics Pro (its bodies are AGX
    /// rigid bodies held by its components). Whoever builds it calls Init once it is in place. Its top speed is the
    /// one of the component that gives the machine's static info. It has an ignition, which its key turns and its
    /// engine follows, and the basic perception (no sensors).
    /// </summary>
    public class ConfigurableVehicle : Vehicle
    {
        protected override void InitVehicleDependencyComponents()
        {
            base.InitVehicleDependencyComponents();

            var ignitionController = new MultiBlockableIgnitionController();
            AddInteriorComponent(typeof(IIgnitionController), ignitionController);
            AddInteriorComponent(typeof(IIgnitionControllerWithBlocker), ignitionController);
            // It has no sensors: it perceives nothing around it
            AddInteriorComponent(typeof(Perception.IVehiclePerceptionController), new BasicPerceptionController());
        }

        public override float MaxSpeedInKilometersPerHour()
        {
            IStaticInfo staticInfo = GetInteriorComponent<IStaticInfo>();
            return staticInfo != null ? staticInfo.MaxSpeed : 0f;
        }

        /// <summary>
        /// A machine of components has no braking model to work it out from.
        /// </summary>
        public override float TheoricalBrakingDistanceInMeters()
        {
            return 0f;
        }
    }
}
