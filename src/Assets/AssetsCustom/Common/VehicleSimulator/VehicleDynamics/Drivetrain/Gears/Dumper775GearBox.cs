/*
 * Drives a dumper's AGX gearbox from a gear lever and a desired top gear that the driver moves
 * between 3 and 7. Initialize must run first: the base class builds the AGX gearbox and clutch,
 * then P is selected and the desired gear is set to 3. Each frame Update runs RPM-based automatic
 * shifting while the lever is in D, holds the clutch engaged, recomputes clutch torque capacity
 * from slope, throttle and speed, and drops to the desired gear when the current gear is above it.
 * Every gear change goes through SetCurrentGear, which maps signed gear numbers onto AGX gear
 * indices.
 */
using UnityEngine;
using VehicleDynamics;

namespace VehicleDynamics
{
    public class Dumper775GearBox : DumperGearBox
    {
        /// <summary>
        /// Lowest desired gear. DesiredGearDown stops here, and Initialize starts the desired gear
        /// at this value.
        /// </summary>
        private int minDesiredGear = 3;
        /// <summary>
        /// Bounds for automatic shifts. maxGear also caps the desired gear.
        /// </summary>
        private int minGear = 1;
        private int maxGear = 7;
        /// <summary>
        /// Shift lockouts, cleared after each automatic shift and set again by a timer or by RPM
        /// crossing back over the current gear's threshold. Downshifts start locked until RPM first
        /// rises above the bottom threshold.
        /// </summary>
        private bool allowAutoGearUp = true;
        private bool allowAutoGearDown = false;

        /// <summary>
        /// Per-gear factor on the default clutch torque capacity, indexed by the current gear from
        /// 0 up. It needs an entry for every non-reverse gear that can be used on a slope.
        /// </summary>
        public float[] cluthTorqueModifier;

        /// <summary>
        /// Base Initialize must come first because SetCurrentGear needs the AGX gearbox and clutch
        /// it creates. Selecting P then puts the gear in 0 and applies the parking brake, unless
        /// the gearbox is already blocked.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            SetAutomaticMode(GearboxAutomaticGear.P);

            DesiredGearChanged(minDesiredGear);
        }

        /// <summary>
        /// Only +1 and -1 move the desired gear, and any other value is ignored. This changes the
        /// cap for automatic shifting, not the engaged gear.
        /// </summary>
        public override void ShiftSecuencialGear(int shift)
        {
            if (shift == 1)
            {
                print("ShiftSecuencialGear UP");
                DesiredGearUp();
            }
            else if (shift == -1)
            {
                print("ShiftSecuencialGear DOWN");
                DesiredGearDown();
            }

        }

        /// <summary>
        /// While blocked, lever changes are dropped and the current gear stays as it is.
        /// </summary>
        public override void SetAutomaticMode(GearboxAutomaticGear mode)
        {
            if (_isBlocked)
            {
                return;
            }

            LeverGearChanged(mode);
        }

        /// <summary>
        /// R selects gear -1, N and P select gear 0, and D1 and D2 pin gears 1 and 2. The parking
        /// brake is on only in P. D releases the brake and, coming from reverse or neutral, starts
        /// in gear 1 so that automatic shifting, which needs gear 1 or higher, can take over.
        /// </summary>
        public void LeverGearChanged(GearboxAutomaticGear leverGear)
        {
            currentGearLeverGear = leverGear;

            if (currentGearLeverGear != GearboxAutomaticGear.D)
            {
                if (currentGearLeverGear == GearboxAutomaticGear.R)
                {
                    SetCurrentGear(-1);
                }
                else if (currentGearLeverGear == GearboxAutomaticGear.N)
                {
                    SetCurrentGear(0);
                }
                else if (currentGearLeverGear == GearboxAutomaticGear.P)
                {
                    SetCurrentGear(0);
                }
                else if (currentGearLeverGear == GearboxAutomaticGear.D1)
                {
                    SetCurrentGear(1);
                }
                else if (currentGearLeverGear == GearboxAutomaticGear.D2)
                {
                    SetCurrentGear(2);
                }

                if (currentGearLeverGear == GearboxAutomaticGear.P)
                {
                    dumperBrakes.SetParkingBrake(true);
                }
                else
                {
                    dumperBrakes.SetParkingBrake(false);
                }

            }
            else
            {
                dumperBrakes.SetParkingBrake(false);

                if (currentGear <= 0)
                {
                    SetCurrentGear(1);
                }
            }
        }
        private void DesiredGearChanged(int desireGear)
        {
            currentDesiredGear = desireGear;
        }
        public void DesiredGearUp()
        {
            if (currentDesiredGear < maxGear)
            {
                // The pre-increment already stores the new value, and DesiredGearChanged writes
                // the same number again; for example, desired 5 becomes 6.
                int newDesire = ++currentDesiredGear;
                DesiredGearChanged(newDesire);
            }
        }
        public void DesiredGearDown()
        {
            if (currentDesiredGear > minDesiredGear)
            {
                int newDesire = --currentDesiredGear;
                DesiredGearChanged(newDesire);
            }
        }

        public void AutoGearUp()
        {
            if (currentGear < maxGear)
            {
                int newGear = ++currentGear;
                SetCurrentGear(newGear);
            }
        }

        public void AutoGearDown()
        {
            if (currentGear > minGear)
            {
                int newGear = --currentGear;
                SetCurrentGear(newGear);
            }
        }

        /// <summary>
        /// Order matters: automatic shifting runs first, then clutch setup and torque capacity for
        /// the gear just chosen, then the forced drop toward the desired gear.
        /// </summary>
        private void Update()
        {
            
            if (currentGearLeverGear == GearboxAutomaticGear.D)
            {
                UpdateGearToDesiredGear();
            }

            // These are reasserted every frame, so the clutch stays in manual mode at full
            // engagement fraction.
            AGXDryClutch.setManualMode(true);
            AGXDryClutch.setFraction(1.0);

            UpdateTorqueCapacity();


            // Lowering the desired gear while in a higher gear shifts straight to the desired
            // gear, possibly skipping several, once RPM is below the current gear's top threshold.
            // Because the desired gear is never below 3, this only acts in gears above 3.
            if (currentGear > currentDesiredGear)
            {         

                if (GetCustomRPMs() < rpmsTopRatios[currentGear])
                {
                    SetCurrentGear(currentDesiredGear);
                }
            }
            
        }

        /// <summary>
        /// Capacity starts at 1225. On slopes above 0.1 percent in neutral or forward gears, it is
        /// scaled by cluthTorqueModifier; for example, a factor of 0.8 gives 980. Negative results
        /// clamp to 0. Throttle above 0.01 at speeds under 25 restores the full 1225 and overrides
        /// the slope factor.
        /// </summary>
        private void UpdateTorqueCapacity()
        {

            float inclinationPercent = dumperDriveTrain.GetInclinationPercent();

            float maxTorque = defaultTorqueCapacty;
            if (inclinationPercent > 0.1f && currentGear >= 0)
            {
                maxTorque = cluthTorqueModifier[currentGear] * defaultTorqueCapacty;
            }

            if (maxTorque < 0)
            {
                maxTorque = 0f;
            }

            if (dumperDriveTrain.NormalizedThrotle > 0.01f && dumperDriveTrain.GetCurrentSpeed() < 25.0f)
            {
                maxTorque = defaultTorqueCapacty;
            }

            AGXDryClutch.setTorqueCapacity(maxTorque);
        }

        private void AllowGearUp()
        {
            allowAutoGearUp = true;
        }

        /// <summary>
        /// Runs only from gear 1 up. Upshifts need RPM above the current gear's top threshold and a
        /// gear below the desired one. Downshifts need RPM below the bottom threshold and can go
        /// down to gear 1 regardless of the desired gear.
        /// </summary>
        private void UpdateGearToDesiredGear()
        {
            if (currentGear >= minGear)
            {
                if (allowAutoGearUp)
                {
                    if (currentGear < currentDesiredGear)
                    {
                        if (GetCustomRPMs() > rpmsTopRatios[currentGear])
                        {
                            AutoGearUp();
                            // Upshifts are locked for 3 seconds through Unity's Invoke by method
                            // name. The check at the end of this method lifts the lock earlier
                            // once RPM is below the new gear's top threshold.
                            allowAutoGearUp = false;
                            Invoke("AllowGearUp", 3);
                        }
                    }

                }

                if (allowAutoGearDown)
                {
                    if (GetCustomRPMs() < rpmsBottonRatios[currentGear])
                    {
                        AutoGearDown();
                        // Downshifts are locked until CheckAllowGearBox runs after 2 seconds, or
                        // until RPM rises above the new gear's bottom threshold.
                        allowAutoGearDown = false;
                        Invoke("CheckAllowGearBox", 2);
                    }
                }

                // Each direction is re-armed only when RPM is back inside the current gear's band,
                // so one RPM excursion causes at most one shift per lockout.
                if (GetCustomRPMs() < rpmsTopRatios[currentGear])
                {
                    allowAutoGearUp = true;
                }

                if (GetCustomRPMs() > rpmsBottonRatios[currentGear])
                {
                    allowAutoGearDown = true;
                }
            }
        }

        private void CheckAllowGearBox()
        {
            print("checkallow");
            allowAutoGearDown = true;
        }



        /// <summary>
        /// Gear -1 maps to AGX index 0, gear 0 to index 1 and gear 1 to index 2, matching the order
        /// of gearRatios. The clutch is opened and closed in the same call, so it ends engaged.
        /// </summary>
        private void SetCurrentGear(int gear)
        {
            currentGear = gear;
            ClucthPressed();
            AGXgearBox.setGear(currentGear + 1);
            ClucthReleased();
        }


    }
}
