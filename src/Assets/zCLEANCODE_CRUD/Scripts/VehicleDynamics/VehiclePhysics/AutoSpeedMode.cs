/*
 * Runs cruise control and automatic retarder speed holding for a diesel-electric vehicle, with
 * preselected states that arm a mode without engaging it. SetSwitch records the operator's chosen
 * mode. SetAccel and ResDecel either engage an armed mode once the vehicle moves or step the
 * target speed by one. ModifySpeed writes the target into the controller field picked by the
 * switch. Update must be called repeatedly: it drops an engaged mode back to the switch position
 * on pedal input and turns everything off when parked. SetVehiclePhysics and SetVehicle must both
 * run before Update or any speed change.
 */
using UnityEngine;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    public class AutoSpeedMode : IAutoSpeedMode, IVehiclePhysicsReliant, IVehicleReliant
    {
        private VPDieselElectricController VPvehicle;
        private IRigidFrameHaulerBrakes brakes;

        private PreselectionAutoSpeedMode AutoSpeedModeSwitch { get; set; }

        public PreselectionAutoSpeedMode ActiveAutoSpeedMode { get; private set; }

        public bool IsSpeedSetActive { get; private set; }

        public float TargetSpeed { get; private set; }

        public bool DumpIsFloating { get; set; }

        public void SetSwitch(PreselectionAutoSpeedMode switchMode)
        {
            // SetMode runs before the switch is stored. It does not read the switch, so the order
            // only matters to later ModifySpeed calls.
            if (switchMode != AutoSpeedModeSwitch)
            {
                SetMode(switchMode);
                AutoSpeedModeSwitch = switchMode;
            }
        }

        public void SetMode(PreselectionAutoSpeedMode newMode)
        {
            if (newMode != ActiveAutoSpeedMode)
            {
                // Set on every change and cleared only by the Off branch, so both preselected
                // states count as active.
                IsSpeedSetActive = true;
                switch (newMode)
                {
                    case PreselectionAutoSpeedMode.Off:
                        ActiveAutoSpeedMode = newMode;
                        IsSpeedSetActive = false;
                        VPvehicle.autoSpeedMode = VPDieselElectricController.AutoSpeedMode.Off;
                        break;

                    case PreselectionAutoSpeedMode.CruisePreselected:
                        ActiveAutoSpeedMode = PreselectionAutoSpeedMode.CruisePreselected;
                        VPvehicle.autoSpeedMode = VPDieselElectricController.AutoSpeedMode.Off;
                        break;

                    case PreselectionAutoSpeedMode.RetarderPreSelected:
                        ActiveAutoSpeedMode = PreselectionAutoSpeedMode.RetarderPreSelected;
                        VPvehicle.autoSpeedMode = VPDieselElectricController.AutoSpeedMode.Off;
                        break;

                    case PreselectionAutoSpeedMode.Cruise:
                        ActiveAutoSpeedMode = newMode;
                        VPvehicle.autoSpeedMode = VPDieselElectricController.AutoSpeedMode.Cruise;

                        break;

                    case PreselectionAutoSpeedMode.Retarder:
                        ActiveAutoSpeedMode = newMode;
                        VPvehicle.autoSpeedMode = VPDieselElectricController.AutoSpeedMode.Retarder;

                        break;
                }
            }
        }

        public void SetAccel()
        {
            switch (ActiveAutoSpeedMode)
            {
                case PreselectionAutoSpeedMode.CruisePreselected:
                    // Above a speed of 0.2 the armed mode engages at the stored target without
                    // adding to it; at or below that, the target rises by one instead. For
                    // example, with CruisePreselected and a target of 10, one press while standing
                    // makes 11, and the next press while moving engages Cruise at 11.
                    if (VPvehicle.speed > 0.2f)
                    {
                        SetMode(PreselectionAutoSpeedMode.Cruise);
                        ModifySpeed(TargetSpeed);
                    }
                    else
                    {
                        TargetSpeed += 1f;
                    }

                    break;

                case PreselectionAutoSpeedMode.RetarderPreSelected:
                    if (VPvehicle.speed > 0.2f)
                    {
                        SetMode(PreselectionAutoSpeedMode.Retarder);
                        ModifySpeed(TargetSpeed);
                    }
                    else
                    {
                        TargetSpeed += 1f;
                    }

                    break;

                case PreselectionAutoSpeedMode.Cruise:
                    TargetSpeed += 1f;
                    ModifySpeed(TargetSpeed);
                    break;

                case PreselectionAutoSpeedMode.Retarder:
                    TargetSpeed += 1f;
                    ModifySpeed(TargetSpeed);
                    break;
            }
            // Keeps the target from going negative.
            TargetSpeed = Mathf.Clamp(TargetSpeed, 0f, float.PositiveInfinity);
        }

        public void ResDecel()
        {
            switch (ActiveAutoSpeedMode)
            {
                case PreselectionAutoSpeedMode.CruisePreselected:
                    if (VPvehicle.speed > 0.2f)
                    {
                        SetMode(PreselectionAutoSpeedMode.Cruise);
                        ModifySpeed(TargetSpeed);
                    }
                    else
                    {
                        TargetSpeed -= 1f;
                    }

                    break;

                case PreselectionAutoSpeedMode.RetarderPreSelected:
                    if (VPvehicle.speed > 0.2f)
                    {
                        SetMode(PreselectionAutoSpeedMode.Retarder);
                        ModifySpeed(TargetSpeed);
                    }
                    else
                    {
                        TargetSpeed -= 1f;
                    }

                    break;

                case PreselectionAutoSpeedMode.Cruise:
                    // ModifySpeed stores the lowered value into TargetSpeed, so repeated presses
                    // step down by one each time: 12, 11, 10 and so on, down to 0.
                    ModifySpeed(TargetSpeed - 1);
                    break;

                case PreselectionAutoSpeedMode.Retarder:
                    ModifySpeed(TargetSpeed - 1);
                    break;
            }
            TargetSpeed = Mathf.Clamp(TargetSpeed, 0f, float.PositiveInfinity);
        }

        private void ModifySpeed(float value)
        {
            TargetSpeed = Mathf.Clamp(value, 0f, float.PositiveInfinity);
            // Picks the controller field from the switch position, not from the active mode. An
            // engaged Cruise therefore writes cruiseControlSpeedKph only while the switch is at
            // Cruise or CruisePreselected.
            switch (AutoSpeedModeSwitch)
            {
                case PreselectionAutoSpeedMode.Cruise:
                    VPvehicle.cruiseControlSpeedKph = Mathf.Clamp(value, 0f, float.PositiveInfinity);
                    break;

                case PreselectionAutoSpeedMode.Retarder:
                    VPvehicle.autoRetarderSpeedKph = Mathf.Clamp(value, 0f, float.PositiveInfinity);
                    break;

                case PreselectionAutoSpeedMode.CruisePreselected:
                    VPvehicle.cruiseControlSpeedKph = Mathf.Clamp(value, 0f, float.PositiveInfinity);
                    break;

                case PreselectionAutoSpeedMode.RetarderPreSelected:
                    VPvehicle.autoRetarderSpeedKph = Mathf.Clamp(value, 0f, float.PositiveInfinity);
                    break;
            }
        }

        private void CheckAutoSpeedDisabling()
        {
            // While the gear input reads -1, each Update resets the target speed to 10.
            if (VPvehicle.data.Get(VehiclePhysics.Channel.Input, (int)VehiclePhysics.VehiclePhysicsCodes.Gear) == -1)
            {
                ResetSettledSpeeds();
            }

            switch (ActiveAutoSpeedMode)
            {
                case PreselectionAutoSpeedMode.Cruise:
                    // A brake or retarder pedal at 0.1 or more leaves engaged cruise and returns
                    // to the switch position, for example from Cruise back to CruisePreselected.
                    if (brakes.ServiceBrake >= 0.1f || brakes.RetarderPedal >= 0.1f)
                    {
                        SetMode(AutoSpeedModeSwitch);
                    }

                    break;

                case PreselectionAutoSpeedMode.Retarder:
                    // The raw accelerator input is divided by 10000 before the 0.1 test; passing
                    // it drops an engaged retarder back to the switch position.
                    if (VPvehicle.data.Get(VehiclePhysics.Channel.Input, (int)VehiclePhysics.VehiclePhysicsCodes.Accelerator) / 10000f >= 0.1f)
                    {
                        SetMode(AutoSpeedModeSwitch);
                    }
                    break;
            }
        }

        private void CheckInnerAutoSpeedDisable()
        {
            // Any mode is switched off when the parking or load-dump brake is set, the brakes are
            // not blocked and the optional gear reads 0.
            if (brakes.ParkingBrake || brakes.LoadDumpBrake)
            {
                if (!brakes.BlockedBrakes && VPvehicle.data.Get(VehiclePhysics.Channel.Optional, (int)VPDieselElectricController.SimulationDataOptional.Gear) == 0)
                {
                    SetMode(PreselectionAutoSpeedMode.Off);
                }
            }
        }

        private void ResetSettledSpeeds()
        {
            TargetSpeed = 10;
            ModifySpeed(TargetSpeed);
        }

        public void Update()
        {
            CheckAutoSpeedDisabling();
            CheckInnerAutoSpeedDisable();
        }

        public void SetVehiclePhysics(VehiclePhysics.VehicleBase vehiclebase)
        {
            // This is a direct cast, so a different physics type throws here.
            VPvehicle = (VPDieselElectricController)vehiclebase;
        }

        public void SetVehicle(Vehicle vehicle)
        {
            brakes = vehicle.GetInteriorComponent<IRigidFrameHaulerBrakes>();
        }
    }
}
