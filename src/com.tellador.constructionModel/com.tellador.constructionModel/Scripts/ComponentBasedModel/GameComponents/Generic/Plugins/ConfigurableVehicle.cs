/*
 * A vehicle that adds to the base interior components one ignition controller and a basic
 * perception controller. Its top speed comes from static info when present, else from a
 * drive-train engine, else 0; its braking distance is always 0.
 */
namespace VehicleDynamics.ComponentBasedModel
{
    public class ConfigurableVehicle : Vehicle
    {
        protected override void InitVehicleDependencyComponents()
        {
            base.InitVehicleDependencyComponents();

            var ignitionController = new MultiBlockableIgnitionController();
            // The same instance is registered under both ignition keys, so blocking it through one
            // interface is seen through the other.
            AddInteriorComponent(typeof(IIgnitionController), ignitionController);
            AddInteriorComponent(typeof(IIgnitionControllerWithBlocker), ignitionController);
            // It has no sensors: it perceives nothing around it
            AddInteriorComponent(typeof(Perception.IVehiclePerceptionController), new BasicPerceptionController());
        }

        public override float MaxSpeedInKilometersPerHour()
        {
            IStaticInfo staticInfo = GetInteriorComponent<IStaticInfo>();
            if (staticInfo != null)
                return staticInfo.MaxSpeed;
            // an AGX drive train holds its top speed
            DriveTrainController driveTrain = GetInteriorComponent<IEngineExtended>() as DriveTrainController;
            return driveTrain != null ? driveTrain.GetMaxSpeed() : 0f;
        }

        public override float TheoricalBrakingDistanceInMeters()
        {
            return 0f;
        }
    }
}
