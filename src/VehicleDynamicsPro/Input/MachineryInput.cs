/*
 * The input set for machinery, with modules for wheel loaders, dumpers, tracks, excavators,
 * backhoes, stabilizers, haulers, brakes, blades, rippers and the various machine modes. It also
 * implements IMachineryInput. The base class collects the enabled modules from these fields by
 * reflection and ticks them.
 */
namespace VehicleDynamics.Input
{
    public class MachineryInput : VehicleDynamicsProBasicInput, IMachineryInput
    {
        public VehicleKeyInput ignitionInput;
        /// <summary>
        /// Both this module and ignitionInput can act on ignition, so usually only one of them is
        /// enabled for a given machine.
        /// </summary>
        public BeltBlocksIgnitionInput beltBlocksIgnitionInput;
        public WheelLoaderInput wheelLoaderInput;
        public DumperInput dumperInput;
        public TracksInput tracksInput;
        public ExcavatorBackhoeInput excavatorBackhoeInput;
        public ExcavatorLoaderInput excavatorLoaderInput;
        public BackhoeLoaderInput backhoeLoaderInput;
        public StabilizersInput stabilizersInput;

        public RabbitTurtleInput rabbitTurtleInput;
        public TwoThrottleModesInput twoThrottleModesInput;
        public MachineryBrakesInput machineryBrakes;
        public RipperInput ripperInput;
        public MachineryBladeInput machineryBladeInput;
		public RigidFrameHaulerInput rigidFrameHaulerInput;
		public SafetySpeedLimiterInput safetySpeedLimiterInput;
        public AutoSpeedModeInput autoSpeedMode;
        public RigidFrameHaulerBrakesInput rigidFrameHaulerBrakes;
        public IxberiaBrakesInput ixberiaBrakesInput;
        public HydraulicRpmModeInput hydraulicRpmModeInput;
        /// <summary>
        /// This public field name starts with a capital letter, and serialized data is keyed by
        /// that exact name.
        /// </summary>
        public GrillsDryerInput GrillsDryInput;
        public IgnitionBlocketInput ignitionBlocketInput;
        public HeavyLoadModeInput heavyLoadModeInput;
        public ExcavatorPriorityModesInput excavatorPriorityModesInput;
    }
}
