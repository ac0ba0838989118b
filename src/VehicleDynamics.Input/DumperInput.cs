/*
 * Sends the dump axis to the dumper every frame. When a gearbox exists, it also runs a two-stage
 * change when forward or reverse is pressed from neutral at low speed. The first frame requests
 * automatic mode 3 with the gearbox held blocked. Later frames unblock it and write a brake value
 * derived from the brake axis, until the requested gear or neutral is reached. Raw values reach
 * the vehicle through the overridden SetValue, which writes into vehicleBase.data.
 */
using System;
using UnityEngine;
using TellaDor.Services;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class DumperInput : VehicleComponentInput<IDumper>
    {
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int dumpId = 254;

        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int brakeId;

        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int ReverseId = 56;

        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int NeutralId = 57;

        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int ForwardId = 62;

        IGearbox _gearbox;

        /// <summary>
        /// True from the frame that starts a change until the gear matches the held direction or
        /// neutral is held. While it is true, the entry check no longer needs a direction button.
        /// </summary>
        bool isChangingAutomaticMode;

        VehiclePhysics.VehicleBase vehicleBase;

        /// <summary>
        /// Writes a fixed value to the same data index as the brake stage, passing 1000 as the
        /// second argument where BrakeValueWithAdditionalTorque passes up to 10000.
        /// </summary>
        public void SetBrakeToMaximun()
        {
            SetValue(2, Utilities.Utils.Float2ODBII(1.0f, 1000.0f));
        }

        public override void Init(IVehicle v, IInputService inputService)
        {
            _gearbox = v.GetInteriorComponent<IGearbox>();
            // Casts to the concrete Vehicle, so an IVehicle of any other type throws
            // InvalidCastException here, before base.Init runs.
            vehicleBase = ((Vehicle)v).VehicleBase;
            base.Init(v, inputService);
        }

        void SetBrakeOnAutomaticGearMode()
        {
            bool reverse = IsButton(ReverseId);
            bool neutral = IsButton(NeutralId);
            bool forward = IsButton(ForwardId);

            GearboxAutomaticGear currentGear = _gearbox.GetAutomaticMode();

            // Entered only at or below 4.16 in the rigidbody's metres-per-second speed, in either
            // direction, because the absolute value is used. Above that speed, a started change
            // pauses with its flag still set.
            if ((((reverse || forward) && currentGear == GearboxAutomaticGear.N) || isChangingAutomaticMode) && (Mathf.Abs(vehicle.VehicleRigidbody.SpeedInMeterPerSecond()) <= 4.16f))
            {
                if (!isChangingAutomaticMode)
                {
                    // First stage: request mode 3 and mark the change as started, so the next
                    // qualifying frame takes the else branch.
                    SetAutomaticMode(3);
                    isChangingAutomaticMode = true;
                }
                else
                {
                    _gearbox.SetBlocked(false);
                    // Second stage, repeated each qualifying frame: unblock the gearbox and write
                    // the axis-derived brake value to data index 2.
                    SetValue(2, BrakeValueWithAdditionalTorque());
                    // Ends when forward is held and the gear is D, when reverse is held and the
                    // gear is R, or whenever neutral is held. Releasing the direction button
                    // before the gear matches keeps the change open.
                    if ((forward && currentGear == GearboxAutomaticGear.D) || (reverse && currentGear == GearboxAutomaticGear.R) || neutral)
                    {
                        isChangingAutomaticMode = false;
                    }
                }
            }
        }

        /// <summary>
        /// Sends every value to vehicleBase.data with 0 as the first argument. vehicleBase must
        /// already be set by Init before any call.
        /// </summary>
        protected override void SetValue(int idValue, int value)
        {
            vehicleBase.data.Set(0, idValue, value);
        }

        /// <summary>
        /// Unblocks before setting the mode and blocks again afterwards, so the gearbox is left
        /// blocked on return.
        /// </summary>
        void SetAutomaticMode(int mode)
        {
            _gearbox.SetBlocked(false);
            _gearbox.SetAutomaticMode(mode);
            _gearbox.SetBlocked(true);
        }

        int BrakeValueWithAdditionalTorque()
        {
            // Shifts the axis by +1 and clamps the result to 0..1. For example, -1 gives 0, -0.4
            // gives 0.6, and anything at or above 0 gives 1. The result is then scaled by 10000.
            float value = Mathf.Clamp(inputService.GetAxis(brakeId) + 1.0f, 0.0f, 1.0f);
            return Utilities.Utils.Float2ODBII(1.0f, value * 10000.0f);
        }

        public override void Update()
        {
            float dumpValue = inputService.GetAxis(dumpId);
            component.SetDumpInput(dumpValue);

            // Without a gearbox, only the dump axis is processed.
            if (_gearbox != null)
            {
                SetBrakeOnAutomaticGearMode();
            }
        }
    }
}
