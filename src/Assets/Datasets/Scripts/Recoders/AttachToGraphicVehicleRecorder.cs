/*
 * Writes the main vehicle's model instance ID once, so the attach player can parent this object
 * under the matching graphic vehicle during replay. Init writes the ID at once if the vehicle
 * service is ready, or waits for the service's ready event. Per-frame recording writes nothing.
 */
using TellaDor.Services.Replay.DataTypes;
using TellaDor.Vehicles;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Replay
{
    public class ReplayAttachToGraphicVehicleRecorder : ReplayBaseRecorder
    {
        [Inject]
        private IVehicleService _vehicleService;

        public override RecorderID ID
        {
            get { return RecorderID.ATTACH_GRAPHIC_VEHICLE; }
        }

        protected override void Init()
        {
            // When the service is not ready, the ID is written later from the event handler
            // instead.
            if (_vehicleService.IsServiceReady)
            {
                DefaultData();
                return;
            }

            _vehicleService.OnServiceReady += OnServiceReady;
        }

        protected override void WriteDefaultData()
        {

        }

        private void OnServiceReady(IService service)
        {
            // Unsubscribes before writing, so the ID is written once per subscription.
            _vehicleService.OnServiceReady -= OnServiceReady;
            DefaultData();
        }

        private void DefaultData()
        {
            // The main vehicle's model must carry a RegistrableIdentity; its InstanceID is the
            // value the player searches for.
            int _vehicleId = _vehicleService.MainVehicle.Model3D.GetComponent<Registry.RegistrableIdentity>().InstanceID;
            Writer.Write(_vehicleId);
        }

        protected override void DoRecord()
        {

        }

        protected override bool HasToRecord()
        {
            // Recording is requested only on the first frame, and DoRecord writes nothing even
            // then.
            return FirstFrame;
        }

        public override bool ShouldAddRecorder()
        {
            return ObjectUtil.IsNotNull(GetComponent<WindshieldManager>());
        }

        public override void DefaultConfiguration()
        {
            base.DefaultConfiguration();
            Rate = 1;
        }
    }
}
