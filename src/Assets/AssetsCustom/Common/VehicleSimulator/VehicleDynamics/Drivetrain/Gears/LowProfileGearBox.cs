/*
 * A base gearbox for low-profile trucks that builds an AGX GearBox from gearRatios and a
 * self-locking AGX DryClutch, and fills IGearboxExtended mostly with fixed stubs. Gears are the
 * signed Gears enum, whose value is also the AGX gear index used by subclasses. Automatic mode is
 * a position in the serialized automaticGears list, set by SetAutomaticMode or stepped by
 * ShiftAutomaticMode, and both are ignored while blocked. rmpsReference is a public RPM value that
 * subclass shift logic reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics.AGX;

using agx;
using agxDriveTrain;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics;

namespace VehicleDynamics
{
    public class LowProfileGearBox : BaseVehicleComponent, IGearboxExtended
    {
        /// <summary>
        /// Reverse gears are negative and NEUTRAL is zero. ForwardGearCount and ReverseGearCount
        /// are separate serialized values and are not checked against this range.
        /// </summary>
        public enum Gears
        {
            FIFTH_REVERSE = -5,
            FOURTH_REVERSE = -4,
            THIRD_REVERSE = -3,
            SECOND_REVERSE = -2,
            FIRST_REVERSE = -1,
            NEUTRAL = 0,
            FIRST = 1,
            SECOND = 2,
            THIRD = 3,
            FOURTH = 4,
            FIFTH = 5
        }

#pragma warning disable 0618 // For obsolete warning
        [HideInInspector]
        public Gears currentGear;
        public bool isAutomatic;


        [SerializeField]
        private int automaticGearsIndex;
        [SerializeField]
        private List<GearboxAutomaticGear> automaticGears;
        [SerializeField]
        private int m_forwardGearCount;
        [SerializeField]
        private int m_reverseGearCount;

        private bool _isBlocked;

        [HideInInspector]
        public GearBox AGXgearBox;

        [HideInInspector]
        public DryClutch AGXDryClutch;

        /// <summary>
        /// Each position equals the Gears value used as the AGX index, so entry 0 is NEUTRAL and
        /// entry 1 is FIRST.
        /// </summary>
        [SerializeField]
        protected double[] gearRatios;

        [SerializeField]
        protected double[] rpmsTopRatios;

        [SerializeField]
        protected double[] rpmsBottonRatios;

        [HideInInspector]
        public double rmpsReference;

        #region shit
        public bool IsBlocked
        {
            get
            {
                return _isBlocked;
            }
        }

        public int PreselectedGear
        {
            get
            {
                return 0;
            }
        }

        public float XEGear
        {
            get
            {
                return 0;
            }
        }

        public int ForwardGearCount
        {
            get
            {
                return m_forwardGearCount;
            }
            set
            {
                m_forwardGearCount = value;
            }
        }

        public int ReverseGearCount
        {
            get
            {
                return m_reverseGearCount;
            }
            set
            {
                m_reverseGearCount = value;
            }
        }

        public int Gear()
        {
            return (int)currentGear;
        }

        /// <summary>
        /// Reads automaticGears at automaticGearsIndex, so the index must be within the list.
        /// </summary>
        public GearboxAutomaticGear GetAutomaticMode()
        {
            return automaticGears[automaticGearsIndex];
        }


        public bool IsAutomatic()
        {
            return isAutomatic;
        }

        public bool IsManual()
        {
            return !isAutomatic;
        }

        public bool IsShifting()
        {
            return false;
        }

        public void SetAutomaticMode(int mode)
        {
            //do nothing
        }

        /// <summary>
        /// List.IndexOf gives -1 for a mode that is not in automaticGears.
        /// </summary>
        public void SetAutomaticMode(GearboxAutomaticGear _mode)
        {
            if (_isBlocked)
            {
                return;
            }

            automaticGearsIndex = automaticGears.IndexOf(_mode);
        }

        // do nothing, this is for car gearboxes

        public void ShiftSecuencialGear(int shift)
        {
            //do nothing

        }

        void IGearbox.SetHandBrakeParking(int mode)
        {
            // do nothing
        }

        public void SetBlocked(bool isBlocked)
        {
            _isBlocked = isBlocked;
        }

        public bool SetManualGear(int gear)
        {
            return false;
        }

        /// <summary>
        /// Clamps to [0, Count-1]; for example, index 0 with shift -1 stays at 0.
        /// </summary>
        public void ShiftAutomaticMode(int shift)
        {
            if (_isBlocked)
            {
                return;
            }

            automaticGearsIndex += shift;

            if (automaticGearsIndex < 0)
            {
                automaticGearsIndex = 0;
            }
            if (automaticGearsIndex > automaticGears.Count - 1)
            {
                automaticGearsIndex = automaticGears.Count - 1;
            }


        }

        public void ShiftManualGear(int shift)
        {
            // do nothing
        }

        public GearboxType Type()
        {
            if (!isAutomatic)
            {
                return GearboxType.Manual;
            }

            return GearboxType.Automatic;

        }

        public void SetAutoManualButton()
        {

        }

        public bool IsTemporalMode
        {
            get { return false; }
        }

        public bool AutomaticGearUpRequiresThrottle
        {
            get;
            set;
        }

        public float AVGGear
        {
            get { return 0; }
        }

        public float RGearTimePerc
        {
            get { return 0; }
        }

        #endregion

        /// <summary>
        /// Must run before any gear change, because ClucthPressed, ClucthReleased and AGXgearBox
        /// use the objects created here.
        /// </summary>
        public virtual void Initialize()
        {
            InitializeGearBox();
            InitializeClutch();

            print("Truck gearbox intialized");
        }

        private void InitializeGearBox()
        {
            AGXgearBox = new GearBox();
            AGXgearBox.setGearRatios(InitGearBox());

            // AGX index 1, which is Gears.FIRST under the enum-as-index mapping.
            AGXgearBox.setGear(1);
        }

        private void InitializeClutch()
        {
            AGXDryClutch = new agxDriveTrain.DryClutch();
            AGXDryClutch.setTorqueCapacity(10000000000);
            AGXDryClutch.setTimeConstant(1);
            // Unlike the dumper clutch, this one uses auto-lock and starts locked instead of using
            // manual mode.
            AGXDryClutch.setAutoLock(true);
            AGXDryClutch.setLock(true);
        }

        public void ClucthPressed()
        {
            AGXDryClutch.setEngage(false);
        }

        public void ClucthReleased()
        {
            AGXDryClutch.setEngage(true);
        }

        /// <summary>
        /// Array position becomes the AGX gear index.
        /// </summary>
        private RealVector InitGearBox()
        {
            RealVector vector = new RealVector();

            foreach (var item in gearRatios)
            {
                vector.Add(item);
            }
            return vector;

        }

#pragma warning restore 0618 // Restore warning
    }

}
