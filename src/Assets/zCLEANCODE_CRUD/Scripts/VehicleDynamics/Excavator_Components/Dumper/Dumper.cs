/*
 * Wraps a vehicle's DumperControl, speeding up the dump body as engine rpm rises and cutting its
 * input when the engine is not working.
 */
using VehiclePhysics.Specialized;

using UnityEngine;

namespace VehicleDynamics
{

    public class Dumper : IDumper
    {

        /// <summary>
        /// Returns null when the vehicle base has no DumperControl; the engine is looked up without
        /// a check.
        /// </summary>
        public static Dumper CreateIfDumper(Vehicle vehicle)
        {
            var dumperControl = vehicle.VehicleBase.GetComponent<DumperControl>();
            if (dumperControl != null)
            {
                var engine = vehicle.GetInteriorComponent<IEngine>();
                return new Dumper(dumperControl, engine);
            }
            return null;
        }

        private Dumper(DumperControl dumperControl, IEngine engine)
        {
            this.engine = engine;
            this.dumperControl = dumperControl;
            // The starting rates are kept so that each SetDumpInput scales from them instead of
            // compounding the boost from call to call.
            this.initialDumpExtendRate = dumperControl.extendRate;
            this.initialDumpContractRate = dumperControl.contractRate;
        }
        
        private const float MaxRpmPowerBoostModifier = 1.4f;
        private DumperControl dumperControl;
        private IEngine engine;
        private bool floatingDump = false;
        private float initialDumpContractRate;
        private float initialDumpExtendRate;


        public void SetDumpInput(float input)
        {
            // The boost comes from MathUtils.Scale over the engine's idle-to-max rpm range with
            // output bounds 1 and MaxRpmPowerBoostModifier. It multiplies both the contract and
            // extend rates.
            var powerBoost =  MathUtils.Scale(engine.Rpm(), engine.IdleRpm, engine.MaxRpm, 1, MaxRpmPowerBoostModifier);
            dumperControl.contractRate = initialDumpContractRate * powerBoost;
            dumperControl.extendRate = initialDumpExtendRate * powerBoost;

            // The rates are still updated while the engine is stopped; only the input is zeroed.
            dumperControl.input = engine.IsWorking() ? input : 0;
        }

        public Quaternion DumpLocalRotation
        {
            get
            {
                return dumperControl.dumpBodyJoint.transform.localRotation;
            }
        }

        public float DumpPosition
        {
            get
            {
                return dumperControl.position;
            }
        }

        public bool FloatingDump
        {
            get
            {
                return floatingDump;
            }
            set
            {
                floatingDump = value;
            }
        }

        public bool FixedDump { get; set; }

        public bool IsDumpGoingUp { get; set; }

        public bool IsDumpGoingDown { get; set; }
        public float DumpStatus => 0;
    }
}
