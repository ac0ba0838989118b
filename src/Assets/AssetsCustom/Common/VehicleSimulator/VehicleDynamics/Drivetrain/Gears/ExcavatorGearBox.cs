/*
 * Sets a continuous AGX Gear ratio from a 0–1 wheel value, with two modes that split the ratio
 * span at its midpoint: turtle covers maxGearRatio down to the middle, and hare (rabbit) covers
 * the middle down to minGearRatio. Initialize computes the midpoint, creates the gear and selects
 * turtle mode. Ratios reach the AGX gear only when SetGearWheelValue is called.
 */
using UnityEngine;
using agx;
using agxDriveTrain;
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    public class ExcavatorGearBox : BaseVehicleComponent, IGearboxExcavator
    {

#pragma warning disable 0618 // For obsolete warning
        [HideInInspector]
        public Gear AGXgear;

        public float minGearRatio;
        public float maxGearRatio;
        private float middleGearRatio;

        private bool isTurtleModeActive;
        private bool isHareModeActive;
        public float gearWheelValue;
        public float gearRatio;

        [SerializeField]
        private float currentRPMS;

        public virtual void Initialize()
        {
            // Example: min 2 and max 10 give a middle of 6.
            middleGearRatio = minGearRatio + (maxGearRatio - minGearRatio) / 2.0f;

            InitializeGear();
            // The ratio applied just before, with neither mode active, is minGearRatio. Turtle
            // mode takes effect on the next SetGearWheelValue call.
            ActiveTurtleMode();

            print("Excavator gearbox intialized");
        }

        private void InitializeGear()
        {
            AGXgear = new Gear();
            SetGearWheelValue(0.0f);
        }

        /// <summary>
        /// Stores the value, then passes it with source range 0–1 to MathUtils.Scale. The target
        /// runs from max to middle in turtle mode and from middle to min in hare mode. With neither
        /// mode set, the result is minGearRatio.
        /// </summary>
        private float GetCurrenGearRatio(float value)
        {
            gearWheelValue = value;
            float currentGearRatio = minGearRatio;
            if (isTurtleModeActive)
            {
                currentGearRatio = MathUtils.Scale(gearWheelValue, 0, 1f, maxGearRatio, middleGearRatio);
            }
            else if (isHareModeActive)
            {
                currentGearRatio = MathUtils.Scale(gearWheelValue, 0, 1f, middleGearRatio, minGearRatio);
            }
            return currentGearRatio;
        }

        public void ActiveRabbitMode()
        {
            isHareModeActive = true;
            isTurtleModeActive = false;
        }

        public void ActiveTurtleMode()
        {
            isHareModeActive = false;
            isTurtleModeActive = true;
        }

        public bool IsTurtleModeActive()
        {
            return isTurtleModeActive;
        }

        public bool IsRabbitModeActive()
        {
            return isHareModeActive;
        }

        public void SetGearWheelValue(float nValue)
        {
            gearRatio = GetCurrenGearRatio(nValue);
            AGXgear.setGearRatio(gearRatio);
        }

#pragma warning restore 0618 // Restore warning
    }
}
