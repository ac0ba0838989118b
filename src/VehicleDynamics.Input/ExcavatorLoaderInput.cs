/*
 * Combines the open and close bucket axes into one signed front bucket input each frame, with no
 * readiness check.
 */
using System;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class ExcavatorLoaderInput : VehicleComponentInput<IExcavatorOpenableBucket>
    {
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int openBucketId = 503;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int closeBucketId = 504;

        public override void Update()
        {
            // Open minus close: open 0.6 with close 0.2 gives 0.4, both fully pressed give 0, and
            // close alone gives a negative value.
            float input = inputService.GetAxis(openBucketId) - inputService.GetAxis(closeBucketId);
            component.SetFrontBucketInput(input);
        }
    }
}
