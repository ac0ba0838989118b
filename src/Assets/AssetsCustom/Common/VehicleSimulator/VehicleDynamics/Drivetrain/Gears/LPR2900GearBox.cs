/*
 * Automatic shifting for a low-profile truck on top of LowProfileGearBox, driven by a lever and a
 * desired top gear between FIRST and THIRD. With the lever in MANUAL, Update shifts up or down by
 * comparing rmpsReference with the current gear's RPM thresholds; the other lever positions pin a
 * fixed gear. Initialize calls the base first so the AGX gearbox and clutch exist before
 * SetCurrentGear. Optional UI texts show the current, desired and lever gears each frame.
 */
using UnityEngine;
using VehicleDynamics.AGX;

using agx;
using agxDriveTrain;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics;
using UnityEngine.UI;

namespace VehicleDynamics
{
    public class LPR2900GearBox : LowProfileGearBox
    {
        /// <summary>
        /// Enum order matters: LeverGearChanged adds a position's number to FIRST, so SECOND (1)
        /// selects gear 2, THIRD selects 3 and FOURTH selects 4.
        /// </summary>
        public enum LeverGears
        {
            MANUAL,
            SECOND,
            THIRD,
            FOURTH
        }

       

        [SerializeField]
        private Text textCurrentGear;
        [SerializeField]
        private Text textDesireGear;
        [SerializeField]
        private Text textLeverGear;

        [HideInInspector]
        public LeverGears currentGearLeverGear;
        [HideInInspector]
        public Gears currentDesiredGear;

        /// <summary>
        /// Downshifts start locked until RPM first exceeds the bottom threshold. There are no
        /// timers; only the RPM bands re-arm shifts.
        /// </summary>
        private bool allowAutoGearDown = false;
        private bool allowAutoGearUp = true;

        public override void Initialize()
        {
            base.Initialize();
            LeverGearChanged(LeverGears.MANUAL);
            DesiredGearChanged(Gears.THIRD);
        }

        public void LeverGearChanged(LeverGears leverGear)
        {
            currentGearLeverGear = leverGear;

            if (currentGearLeverGear != LeverGears.MANUAL)
            {
                SetCurrentGear(Gears.FIRST + (int)currentGearLeverGear);
            }
            else
            {
                // In MANUAL, a vehicle in neutral is put into FIRST, and any other gear is kept.
                if (currentGear == 0 || currentGear == 0)
                {
                    SetCurrentGear(Gears.FIRST);
                }
            }
        }
        private void DesiredGearChanged(Gears desireGear)
        {
            print("desired " + desireGear + " currentDesiredGear "+ currentDesiredGear);
            currentDesiredGear = desireGear;
        }
        /// <summary>
        /// Capped at THIRD, the same limit AutoGearUp uses.
        /// </summary>
        public void DesiredGearUp()
        {
            if (currentDesiredGear < Gears.THIRD)
            {
                Gears newDesire = ++currentDesiredGear;
                DesiredGearChanged(newDesire);
            }
        }
        public void DesiredGearDown()
        {
            if(currentDesiredGear > Gears.FIRST)
            {
                Gears newDesire = --currentDesiredGear;
                DesiredGearChanged(newDesire);
            }
        }

        public void AutoGearUp()
        {
            if (currentGear < Gears.THIRD)
            {
                Gears newGear = ++currentGear;
                SetCurrentGear(newGear);
            }
        }

        public void AutoGearDown()
        {
            if (currentGear > Gears.FIRST)
            {
                Gears newGear = --currentGear;
                SetCurrentGear(newGear);
            }
        }

        private void Update()
        {
            UpdateInfo();

            if (currentGearLeverGear == LeverGears.MANUAL)
            {
                UpdateGearToDesiredGear();
            }

            
        }

        /// <summary>
        /// Upshifts need rmpsReference above the current gear's top threshold while below the
        /// desired gear. Downshifts need it below the bottom threshold while above the desired
        /// gear. Each shift disarms its direction until RPM returns inside the new gear's band.
        /// </summary>
        private void UpdateGearToDesiredGear()
        {
            if (currentGear >= Gears.FIRST)
            {

                if (allowAutoGearUp)
                {
                    if (currentGear < currentDesiredGear)
                    {
                        // The RPM arrays are indexed by the enum value, so entry 0 is neutral and
                        // FIRST reads entry 1.
                        if (rmpsReference > rpmsTopRatios[(int)currentGear])
                        {
                            AutoGearUp();
                            allowAutoGearUp = false;
                        }
                    }

                }

                if (allowAutoGearDown)
                {
                    if (currentGear > currentDesiredGear)
                    {
                        if (rmpsReference < rpmsBottonRatios[(int)currentGear])
                        {
                            AutoGearDown();
                            allowAutoGearDown = false;
                        }
                    }
                }

                if (rmpsReference < rpmsTopRatios[(int)currentGear])
                {
                    allowAutoGearUp = true;
                }

                if (rmpsReference > rpmsBottonRatios[(int)currentGear])
                {
                    allowAutoGearDown = true;
                }
            }
        }

        private void UpdateInfo()
        {
            // A null textCurrentGear turns the display off. When it is set, the other two texts
            // are written as well.
            if (textCurrentGear != null)
            {
                textCurrentGear.text = "Current gear: " + currentGear.ToString();
                textDesireGear.text = "Desire gear: " + currentDesiredGear.ToString();
                textLeverGear.text = "Lever gear: " + currentGearLeverGear.ToString();


            }
        }

        /// <summary>
        /// The enum value is passed straight through as the AGX index, so gearRatios entry 1 is
        /// FIRST. The clutch opens and closes within the call.
        /// </summary>
        private void SetCurrentGear(Gears gear)
        {
            currentGear = gear;
            ClucthPressed();
            AGXgearBox.setGear((int)currentGear);
            ClucthReleased();
        }


    }
}
