/*
 * A gearbox built on XEGearBox that eases between gear ratios instead of jumping. While the lever
 * is not in N and the ratio is not blocked, Update pushes a stepped ratio into the AGX gear every
 * frame. Otherwise it zeroes the desired and current ratio fields without touching the AGX gear.
 * GearUp and GearDown first set the step size gearRInc from how far the target gear's table ratio
 * is from the present AGX ratio, then change the selected gear.
 */
using System;
using UnityEngine;
using VehicleDynamics.AGX;

using agx;
using agxDriveTrain;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics;

namespace VehicleDynamics
{
    public class ProgressiveGearBox : XEGearBox
    {
        public bool isGearRatioBlocked;

        /// <summary>
        /// Bounds for gearRInc: large ratio gaps map toward maxGearRInc and small ones toward
        /// minGearRInc.
        /// </summary>
        [SerializeField, Range(0, 1)]
        private float maxGearRInc = 0.5f;

        [SerializeField, Range(0, 1)]
        private float minGearRInc = 0.1f;
        protected override void Update()
        {


            if (leverGear != LeverGears.N && !isGearRatioBlocked)
            {
                desiredGearRatio = GetDesiredGearRatio();
                currentGearRatio = UpdateGearRatio(desiredGearRatio);
                gear.setGearRatio(currentGearRatio);

            }
            else
            {
                desiredGearRatio = currentGearRatio = 0;
            }

        }

        /// <summary>
        /// The gap range comes from the first and last steps of the forward table. Example:
        /// fGearRatios {5, 3, 2, 1.5} gives 2 and 0.5, so a gap of 1.25 sits halfway and is scaled
        /// toward the 0.1–0.5 target. Results below minGearRInc are raised to it, and a zero gap
        /// uses maxGearRInc. Needs at least two forward ratios.
        /// </summary>
        private void CalculateDesiredGearInc(float desiredGear, bool isForward)
        {
            float maxDesiredGearRInc = fGearRatios[0] - fGearRatios[1];
            float minDesiredGearRInc = fGearRatios[fGearRatios.Length - 2] - fGearRatios[fGearRatios.Length - 1];
            float difDes = Mathf.Abs((isForward ? fGearRatios[(int)desiredGear] : rGearRatios[(int)desiredGear]) - ((float)gear.getGearRatio()));



            if (difDes != 0)
            {
                gearRInc = Mathf.Max(MathUtils.Scale(difDes, minDesiredGearRInc, maxDesiredGearRInc, minGearRInc, maxGearRInc), minGearRInc);
            }
            else
            {
                gearRInc = maxGearRInc;

            }
        }

        public override void GearDown()
        {
            if (leverGear == XEGearBox.LeverGears.R)
            {
                CalculateDesiredGearInc(ClampGear(_current.reverseGear, numOfReverseGears), false);
                _current.reverseGear = ClampGear(--_current.reverseGear, numOfReverseGears);
            }
            else if (leverGear == XEGearBox.LeverGears.F)
            {
                // The increment is computed for the target gear against the AGX gear's present
                // ratio, before the selection changes.
                CalculateDesiredGearInc(ClampGear(_current.forwardGear - 1, numOfForwardGears), true);
                _current.forwardGear = ClampGear(--_current.forwardGear, numOfForwardGears);
            }

        }

        public override void GearUp()
        {
            if (leverGear == XEGearBox.LeverGears.R)
            {
                CalculateDesiredGearInc(ClampGear(_current.reverseGear + 1, numOfReverseGears), false);
                _current.reverseGear = ClampGear(++_current.reverseGear, numOfReverseGears);
            }
            else if (leverGear == XEGearBox.LeverGears.F)
            {
                CalculateDesiredGearInc(ClampGear(_current.forwardGear + 1, numOfForwardGears), true);
                _current.forwardGear = ClampGear(++_current.forwardGear, numOfForwardGears);
            }
        }
    }
}
