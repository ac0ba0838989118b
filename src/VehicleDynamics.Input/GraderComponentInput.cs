/*
 * Maps the motor grader's controls onto the grader component each frame. Eight axes become
 * normalized commands: articulation, front-wheel lean, both lift cylinders, drawbar shift, circle
 * rotation, moldboard tip and moldboard side shift. One button becomes the articulation
 * auto-center command. The inputs-blocked button is read first and stored on the component; while
 * it is held, the eight axis commands are zeroed and no other control is read. Each action id is a
 * serialized field defaulting to a RewiredActions constant, so it can be changed in the serialized
 * data.
 */
using System;
using TellaDor.Services;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class GraderComponentInput : VehicleComponentInput<IGraderAGX>
    {
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int articulationId = RewiredActions.Machinery_MotograderArticulation;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int frontWheelsLeanId = RewiredActions.Machinery_MotograderFrontWheelsLean;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int leftLiftCylinderId = RewiredActions.Machinery_MotograderLiftCylinderLeft;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int rightLiftCylinderId = RewiredActions.Machinery_MotograderLiftCylinderRight;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int drawbarShiftId = RewiredActions.Machinery_MotograderDrawbarShift;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int circleRotationId = RewiredActions.Machinery_MotograderCircleRotation;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int moldboardTipId = RewiredActions.Machinery_MotograderMoldboardTip;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int moldboardSideShiftId = RewiredActions.Machinery_MotograderMoldboardSideShift;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int articulationAutoCenterId = RewiredActions.Machinery_MotograderArticulationAutoCenter;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int inputsBlockedId = RewiredActions.Machinery_InputsBlocked;

        public override void Update()
        {
            // Does nothing at all until the input is marked ready, not even updating the blocked
            // flag.
            if (!isReady) { return; }

            // Written every frame, so releasing the button unblocks the controls on the next
            // frame.
            component.InputsBlocked = inputService.GetButton(inputsBlockedId);

            if (component.InputsBlocked)
            {
                // Zeroing instead of just returning stops the last axis commands stored on the
                // component from staying in effect while blocked.
                ResetInputs();
                return;
            }

            ProcessInputs();
        }

        /// <summary>
        /// Zeroes the eight axis commands; the auto-center command keeps the value ProcessInputs
        /// last wrote.
        /// </summary>
        void ResetInputs()
        {
            component.NormalizedArticulationCmd = 0;
            component.NormalizedFrontWheelsLeanCmd = 0;
            component.NormalizedLeftLiftCylinderCmd = 0;
            component.NormalizedRightLiftCylinderCmd = 0;
            component.NormalizedDrawbarShiftCmd = 0;
            component.NormalizedCircleRotationSpeedCmd = 0;
            component.NormalizedMoldboardTipSpeedCmd = 0;
            component.NormalizedMoldboardSideShiftSpeedCmd = 0;
        }

        void ProcessInputs()
        {
            // Axis values are passed through without scaling, so each command takes whatever range
            // the input service returns.
            component.NormalizedArticulationCmd = inputService.GetAxis(articulationId);
            component.NormalizedFrontWheelsLeanCmd = inputService.GetAxis(frontWheelsLeanId);
            component.NormalizedLeftLiftCylinderCmd = inputService.GetAxis(leftLiftCylinderId);
            component.NormalizedRightLiftCylinderCmd = inputService.GetAxis(rightLiftCylinderId);
            component.NormalizedDrawbarShiftCmd = inputService.GetAxis(drawbarShiftId);
            component.NormalizedCircleRotationSpeedCmd = inputService.GetAxis(circleRotationId);
            component.NormalizedMoldboardTipSpeedCmd = inputService.GetAxis(moldboardTipId);
            component.NormalizedMoldboardSideShiftSpeedCmd = inputService.GetAxis(moldboardSideShiftId);
            // This is the held state, not a press edge: the command is true on every frame the
            // button is down.
            component.NormalizedArticulationAutoCenterCmd = inputService.GetButton(articulationAutoCenterId);
        }
    }
}
