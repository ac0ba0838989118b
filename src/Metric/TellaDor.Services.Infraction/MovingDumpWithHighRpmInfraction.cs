/*
 * Flags raising or lowering the dump body near either end of its travel while engine speed is
 * above 1000 RPM. Injection fetches the dumper and the engine. Init always builds the edge filter,
 * whose OnHigh calls FireInfractionEvent directly. It enables the component only when both parts
 * exist.
 */
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class MovingDumpWithHighRpmInfraction : InfractionMonobehaviour
    {
        private IDumper dumper;
        private IEngine engine;
        private FilteredSignalEdge flankedMovingDumpWithHighRpm;
        private const float maxRPMforInfracting = 1000f;
        private bool highRPM;
        private bool isDumpmoving;
        private bool isInDangerZone;

        [Inject]
        private void Inject(IVehicleService vehicleService)
        {
            this.enabled = false;
            dumper = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IDumper>();
            engine = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
        }

        public override void Init()
        {
            flankedMovingDumpWithHighRpm = new FilteredSignalEdge(1, 1);
            flankedMovingDumpWithHighRpm.OnHigh += FireInfractionEvent;

            if (dumper != null && engine != null)
            {
                _initialized = true;
                this.enabled = true;
            }
        }

        public override bool IsInfringing()
        {
            return flankedMovingDumpWithHighRpm != null && flankedMovingDumpWithHighRpm.RawSignal;
        }

        private void Update()
        {
            // Update has no _initialized check; it relies on the component staying disabled when a
            // part is missing.
            highRPM = engine.Rpm() > maxRPMforInfracting;
            isDumpmoving = dumper.IsDumpGoingUp || dumper.IsDumpGoingDown;
            // Positions above 0.8 or below 0.2 count. Example: 1200 RPM with the dump going up at
            // 0.85 gives true, while the same at 0.5 gives false.
            isInDangerZone = dumper.DumpPosition > 0.8f || dumper.DumpPosition < 0.2f;
            flankedMovingDumpWithHighRpm.Update(highRPM && isDumpmoving && isInDangerZone );
        }

        public override void Dispose()
        {
            if (_initialized)
            {
                flankedMovingDumpWithHighRpm.OnHigh -= FireInfractionEvent;        
            }            
            base.Dispose();
        }
    }
}
