/*
 * Eases a skid steer's AGX Gear ratio toward a target chosen from four serialized ratios. Rabbit
 * or turtle mode comes from the IRabbitTurtleComponent on the same object, and each mode has a
 * straight and a turning value chosen by isTurning. Initialize creates the gear, finds the
 * component and applies the first step. Update repeats the step each frame and does nothing before
 * Initialize.
 */
using UnityEngine;
using agx;
using agxDriveTrain;
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics {
    public class SkidSteerGearBox : BaseVehicleComponent {


#pragma warning disable 0618 // For obsolete warning
        [HideInInspector]
        public Gear AGXgear;

        public bool isTurning;
        [SerializeField]
        private float hareGearRatio;
        [SerializeField]
        private float hareTurnGearRatio;

        [SerializeField]
        private float turtleGearRatio;
        [SerializeField]
        private float turtleTurnGearRatio;

        [SerializeField]
        private float desiredGearRatio;
        [SerializeField]
        private float currentGearRatio;
        [SerializeField]
        private float currentTurnGearRatio;
        [SerializeField]
        private float gearChangeSpeed;

        private IRabbitTurtleComponent _rabbitTurtleComponent;

        private bool init;
        public virtual void Initialize()
        {
            AGXgear = new Gear();
            _rabbitTurtleComponent = GetComponent<IRabbitTurtleComponent>();

            SetGearRatio();
            init = true;

        }

        /// <summary>
        /// init keeps Update idle until AGXgear and the mode component exist.
        /// </summary>
        private void Update()
        {
            if (!init)
            {
                return;
            }

            SetGearRatio();
        }

        /// <summary>
        /// Also stores the mode's turning ratio in currentTurnGearRatio as a side effect.
        /// </summary>
        private float GetDesiredGearRatio()
        {
            float desiredMainRatio = 0;
            if (!_rabbitTurtleComponent.IsRabbitModeActive)
            {
                desiredMainRatio = turtleGearRatio;
                currentTurnGearRatio = turtleTurnGearRatio;
            }
            else
            {
                desiredMainRatio = hareGearRatio;
                currentTurnGearRatio = hareTurnGearRatio;
            }
            if (!isTurning)
            {
                return desiredMainRatio;
            }
            else
            {
                return currentTurnGearRatio;
            }
        }

        private void SetGearRatio()
        {
            desiredGearRatio = GetDesiredGearRatio();
            currentGearRatio = (float)AGXgear.getGearRatio();

            if (currentGearRatio == desiredGearRatio)
            {
                return;
            }

            // Mathf.Lerp clamps its factor to 0–1. Example: easing 10 toward 4 with deltaTime 0.02
            // and gearChangeSpeed 5 gives factor 0.1 and a new ratio of 9.4. Within 0.01 of the
            // target the ratio snaps to it, so the equality check above can end the easing.
            float nValue = (Mathf.Abs(currentGearRatio - desiredGearRatio) > 0.01f) ? Mathf.Lerp(currentGearRatio, desiredGearRatio, Time.deltaTime * gearChangeSpeed) : desiredGearRatio;
            AGXgear.setGearRatio(nValue);
            
#pragma warning restore 0618 // Restore warning
         

        } }
}
