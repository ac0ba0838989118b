/*
 * Plays the gear event when a manual gearbox enters a new non-neutral gear while the engine runs
 * and the clutch pedal is below 0.2. Components are fetched in the vehicle-ready callback, so
 * UpdateManager returns early until the engine is set. gear holds the previous frame's value and
 * is refreshed every frame after the check, so each change triggers at most once.
 */
using VehicleDynamics.Components;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class VehicleWrongGearAudioManager : BaseAudioManager
    {
        [Inject] VehicleDynamics.IVehicleService vehicleService;
        [Inject] TellaDor.Configuration.IConfiguration config;

        private VehicleDynamics.IVehicle vehicle;
        private VehicleDynamics.IEngine engine;
        private VehicleDynamics.IGearbox gearbox;
        private VehicleDynamics.IVehicleInput input;

        public AudioID WrongGearAudioId = AudioConstants.Event.Gear;

        private int gear;

        private PlayingAudioId WrongGearAudio;

        protected override void InitManager()
        {
            vehicleService.SubscribeVehicleReady(onServiceReady);
                            
            initialized = true;

            base.InitManager();
        }

        private void onServiceReady()
        {
            vehicle = vehicleService.MainVehicle.Dynamics;
            engine = vehicle.GetInteriorComponent<VehicleDynamics.IEngine>();
            gearbox = vehicle.GetInteriorComponent<VehicleDynamics.IGearbox>();
            input = vehicle.GetInteriorComponent<VehicleDynamics.IVehicleInput>();
        }

        protected override void UpdateManager()
        {
            if (ObjectUtil.IsNull(engine))
            {
                return;
            }

            // For example, shifting from 2 to 3 with the clutch at 0.1 plays the event. Shifting
            // into 0 never plays it, and a shift with the clutch at 0.2 or above is only recorded.
            if (engine.IsWorking() && gearbox.IsManual() && gearbox.Gear() != gear &&
                gearbox.Gear() != 0 && input.ClutchPedal() < 0.2f)
            {
                WrongGearAudio = PlayEvent(WrongGearAudioId, vehicleService.MainVehicle.Model3D);
            }


            // Updated even when nothing played, so a gear changed with the clutch pressed is not
            // reported on a later frame.
            gear = gearbox.Gear();
        }

        protected override void FinalizeManager()
        {
            StopEvent(ref WrongGearAudio);
        }

    }

}
