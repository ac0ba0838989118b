using System;
using TellaDor.Services;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class GraderComponentInput : VehicleComponentInput<IGraderAGX>
    {
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int articulationId = 540;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int frontWheelsLeanId = 541;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int leftLiftCylinderId = 543;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int rightLiftCylinderId = 544;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int drawbarShiftId = 545;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int circleRotationId = 546;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int moldboardTipId = 547;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int moldboardSideShiftId = 548;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int articulationAutoCenterId = 549;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int inputsBlockedId = 539;

        public override void Update()
        {
            if (!isReady) { return; }

            component.InputsBlocked = inputService.GetButton(inputsBlockedId);

            if (component.InputsBlocked)
            {
                ResetInputs();
                return;
            }

            ProcessInputs();
        }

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
            component.NormalizedArticulationCmd = inputService.GetAxis(articulationId);
            component.NormalizedFrontWheelsLeanCmd = inputService.GetAxis(frontWheelsLeanId);
            component.NormalizedLeftLiftCylinderCmd = inputService.GetAxis(leftLiftCylinderId);
            component.NormalizedRightLiftCylinderCmd = inputService.GetAxis(rightLiftCylinderId);
            component.NormalizedDrawbarShiftCmd = inputService.GetAxis(drawbarShiftId);
            component.NormalizedCircleRotationSpeedCmd = inputService.GetAxis(circleRotationId);
            component.NormalizedMoldboardTipSpeedCmd = inputService.GetAxis(moldboardTipId);
            component.NormalizedMoldboardSideShiftSpeedCmd = inputService.GetAxis(moldboardSideShiftId);
            component.NormalizedArticulationAutoCenterCmd = inputService.GetButton(articulationAutoCenterId);
        }
    }
}
