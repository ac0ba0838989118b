/*
 * Copies four joystick axes into the AGX excavator's normalized speed commands each frame once
 * ready, and sets the ISO/SAE and benchmark buttons as flags.
 */
using System;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class ExcavatorComponentInput : VehicleComponentInput<IExcavatorAGX>
    {
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int swingId = 258;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int boomId = 252;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int stickId = 257;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int bucketId = 253;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int benchmarkSetId = 590;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int isoSaeId = 551;

        public override void Update()
        {
            if (!isReady) { return; }

            bool isoSae = inputService.GetButton(isoSaeId);

            component.IsoSaeMode = isoSae;
            component.BenchmarkSet = inputService.GetButton(benchmarkSetId);

            component.NormalizedSwingSpeedCmd = inputService.GetAxis(swingId);
            // Holding ISO/SAE swaps the boom and stick axes. Unlike ExcavatorBackhoeInput, no axis
            // is negated, and the bucket has no lock or inversion.
            component.NormalizedBoomSpeedCmd = isoSae ? inputService.GetAxis(stickId) : inputService.GetAxis(boomId);
            component.NormalizedStickSpeedCmd = isoSae ? inputService.GetAxis(boomId) : inputService.GetAxis(stickId);
            component.NormalizedBucketSpeedCmd = inputService.GetAxis(bucketId);
        }
    }
}
