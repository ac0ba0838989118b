/*
 * Drives the dump body of a VehiclePhysics DumperControl and reports its state. InjectDependencies
 * caches the engine and the control's starting extend and contract rates. InitWithDependencies
 * points the control at the bucket transform from the vehicle's descriptor, if one is found. On
 * each call, SetDumpInput rescales both rates from the cached starting values by engine RPM, and
 * passes the input on only while the engine works.
 */
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;
using Zenject;

namespace VehicleDynamics
{
    public class DumperVPPComponent : BaseVehicleComponent, IDumper
    {
        [Inject]
        private IVehicleService _vehicleService;
        
        private VehiclePhysics.Specialized.DumperControl _dumperControl;
        private VehiclePhysics.VehicleBase _vehicleBase;
        private bool floatingDump;
        private IEngine _engine;

        private float initialDumpContractRate;
        private float initialDumpExtendRate;

        private const float MaxRpmPowerBoostModifier = 1.4f;

        public override void InjectDependencies(IContainer container)
        {
            _vehicleBase = container.GetVehicleComponent<Vehicle>().VehicleBase;
            _engine = container.GetVehicleComponent<IEngine>();
            _dumperControl = _vehicleBase.GetComponent<VehiclePhysics.Specialized.DumperControl>();
            // The starting rates are kept so each SetDumpInput scales from them, instead of
            // compounding on rates it has already changed.
            initialDumpExtendRate = _dumperControl.extendRate;
            initialDumpContractRate = _dumperControl.contractRate;
        }

        public override void InitWithDependencies()
        {
            DumperVPPDescriptor descriptor = _vehicleService.MainVehicle.GetComponentInVehicle<DumperVPPDescriptor>();
            if (descriptor != null)
            {
                _dumperControl.dumpBodyTransform = descriptor.BucketTransform;
            }
        }
        
        public void SetDumpInput(float input)
        {
            // RPM is mapped from idle..max onto 1..1.4. Idle RPM keeps the starting rates, and max
            // RPM makes them 40% faster.
            var rpmModifier = MathUtils.Scale(_engine.Rpm() ,_engine.IdleRpm, _engine.MaxRpm, 1f, MaxRpmPowerBoostModifier);
            _dumperControl.contractRate = initialDumpContractRate * rpmModifier;
            _dumperControl.extendRate = initialDumpExtendRate * rpmModifier;
            // With the engine not working the input is forced to 0, although the rates are still
            // updated above.
            _dumperControl.input = _engine.IsWorking() ? input : 0.0f;
        }

        public Quaternion DumpLocalRotation => _dumperControl.dumpBodyJoint.transform.localRotation;

        public float DumpPosition => _dumperControl.position;

        public bool FloatingDump
        {
            get => floatingDump;
            set => floatingDump = value;
        }

        public bool FixedDump { get; set; }
        public bool IsDumpGoingUp { get; set; }
        public bool IsDumpGoingDown { get; set; }

        public float DumpStatus => GetDumpStatus();
        /// <summary>
        /// Flags are checked in priority order: going up gives 1, going down 3, fixed 2, floating
        /// 4, and none of them 2. With IsDumpGoingUp and FloatingDump both true, the result is 1.
        /// </summary>
        private float GetDumpStatus()
        {

            float dumpStatus = 2;

            if (IsDumpGoingUp)
            {
                dumpStatus = 1;
            }
            else if (IsDumpGoingDown)
            {
                dumpStatus = 3;
            } 
            else if (FixedDump)
            {
                dumpStatus = 2;
            } 
            else if (FloatingDump)
            {
                dumpStatus = 4;
            }

            return dumpStatus;
        }


    }
}
