/*
 * Reads the excavator's joystick axes and mode buttons every frame and pushes them to the
 * component, with no readiness check. The ISO/SAE button decides which physical axis drives the
 * arm and which drives the boom. The blocking buttons are sent as flags alongside the axis inputs.
 */
using System;
using VehicleDynamics.Input.Utilities;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class ExcavatorBackhoeInput : VehicleComponentInput<IExcavator>
    {
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int swingId = 258;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int stickId = 257;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int boomId = 252;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int bucketId = 253;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int BlockingBucketId = 279;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int BlockSticksInputId = 501;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int AguilonModeInputId = 506;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int BlockingSwingId = 536;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int IsoSaeId = 551;

        public bool InvertBucketAxis;

        public override void Update()
        {
            // Written every frame from the held state, so the block is cleared again as soon as
            // the button is released.
            component.SetBlocked(this, inputService.GetButton(BlockSticksInputId));
            component.SetAguilonMode(inputService.GetButton(AguilonModeInputId));
            bool isoSae = inputService.GetButton(IsoSaeId);
            float swingInput = inputService.GetAxis(swingId);
            // With ISO/SAE held, the negated boom axis feeds the arm and the stick axis feeds the
            // boom. Released, the negated stick axis feeds the arm and the boom axis feeds the
            // boom. boomInput goes to SetArmInput and stickInput to SetBoomInput.
            float boomInput = isoSae ? -inputService.GetAxis(boomId) : -inputService.GetAxis(stickId);
            float stickInput = isoSae ? inputService.GetAxis(stickId) : inputService.GetAxis(boomId);
            // InvertBucketAxis is a serialized setting, not an input, so it flips the bucket
            // direction on every frame until it is changed.
            float bucketInput = InvertBucketAxis ? -inputService.GetAxis(bucketId) : inputService.GetAxis(bucketId);
            bool bucketLocked = inputService.GetButton(BlockingBucketId);
            bool swingBlocked = inputService.GetButton(BlockingSwingId);

            component.BucketLocked = bucketLocked;
            component.SwingBlocked = swingBlocked;
            component.IsoSaeMode = isoSae;
            component.SetSwingInput(swingInput);
            component.SetArmInput(boomInput);
            component.SetBoomInput(stickInput);
            // A locked bucket receives 0 instead of the axis, with BucketLocked still set above.
            // Swing blocking only sets the flag, and the swing axis is passed through unchanged.
            component.SetBucketInput(bucketLocked ? 0.0f : bucketInput);
        }
    }
}
