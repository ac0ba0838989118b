/*
 * A base dumper gearbox that builds an AGX GearBox from the serialized gearRatios and an AGX
 * DryClutch, and exposes them to IGearboxExtended callers together with the current, lever and
 * desired gears. Many interface members are fixed stubs that return false or 0 or do nothing.
 * Subclasses override Initialize, SetAutomaticMode and ShiftSecuencialGear to drive shifting.
 * GetCustomRPMs supplies the RPM figure that subclass shift logic compares against rpmsTopRatios
 * and rpmsBottonRatios.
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
    public class DumperGearBox : BaseVehicleComponent, IGearboxExtended
    {
#pragma warning disable 0618 // For obsolete warning
        /// <summary>
        /// Signed gear number: -1 is reverse, 0 is neutral and positive values are forward gears.
        /// The AGX index is this value plus one.
        /// </summary>
        [HideInInspector]
        public int currentGear;

        [HideInInspector]
        public GearboxAutomaticGear currentGearLeverGear;
        public bool isAutomatic;

        [HideInInspector]
        public int currentDesiredGear;
        [SerializeField]
        protected DumperDrivetrain dumperDriveTrain;
        [SerializeField]
        protected DumperBrakes dumperBrakes;

        /// <summary>
        /// Position in automaticGears, kept within the list bounds by ShiftAutomaticMode.
        /// </summary>
        [SerializeField]
        private int automaticGearsIndex;
        [SerializeField]
        private List<GearboxAutomaticGear> automaticGears;
        [SerializeField]
        private int m_forwardGearCount;
        [SerializeField]
        private int m_reverseGearCount;

        protected bool _isBlocked;

        [HideInInspector]
        public GearBox AGXgearBox;

        [HideInInspector]
        public DryClutch AGXDryClutch;

        /// <summary>
        /// Array order sets the AGX gear indices: entry 0 belongs to gear -1 and entry 1 to
        /// neutral, since GetCustomRPMs reads gearRatios[currentGear + 1].
        /// </summary>
        [SerializeField]
        protected double[] gearRatios;

        /// <summary>
        /// Per-gear RPM thresholds, indexed by currentGear directly without the +1 offset used for
        /// gearRatios.
        /// </summary>
        [SerializeField]
        protected double[] rpmsTopRatios;

        [SerializeField]
        protected double[] rpmsBottonRatios;

        #region shit
        public bool IsBlocked
        {
            get
            {
                return _isBlocked;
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

        /// <summary>
        /// Reports the desired gear, which is the cap that automatic shifting works toward.
        /// </summary>
        public int PreselectedGear
        {
            get
            {
                return currentDesiredGear;
            }
        }

        public float XEGear
        {
            get
            {
                return 0;
            }
        }



        public virtual void SetAutomaticMode(int mode)
        {
            // do nothing here
        }


        public int Gear()
        {
            return currentGear;
        }

        /// <summary>
        /// Returns the lever position, not an entry from automaticGears.
        /// </summary>
        public GearboxAutomaticGear GetAutomaticMode()
        {
            return currentGearLeverGear;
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

        public virtual void SetAutomaticMode(GearboxAutomaticGear _mode)
        {
        }

        // do nothing, this is for car gearboxes

        public virtual void ShiftSecuencialGear(int shift)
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
        /// Steps through automaticGears and clamps at both ends; for example, index 2 with shift +5
        /// on a 4-entry list ends at 3. An empty list leaves the index at -1.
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
        /// Must run before any gear change, because SetCurrentGear, ClucthPressed and GetCustomRPMs
        /// use the AGX objects created here.
        /// </summary>
        public virtual void Initialize()
        {
            InitializeGearBox();
            InitializeClutch();

            print("Dumper gearbox intialized");
        }

        private void InitializeGearBox()
        {
   
            AGXgearBox = new GearBox();
            AGXgearBox.setGearRatios(InitGearBox());

            // AGX index 1, which is neutral under the currentGear + 1 mapping.
            AGXgearBox.setGear(1);
        }

        private void InitializeClutch()
        {
            AGXDryClutch = new agxDriveTrain.DryClutch();
            // Very large starting capacity. The dumper subclass overwrites it every frame in
            // UpdateTorqueCapacity.
            AGXDryClutch.setTorqueCapacity(10000000000);
            AGXDryClutch.setTimeConstant(1);
            AGXDryClutch.setManualMode(true);
        }


        /// <summary>
        /// Used as the final ratio in GetCustomRPMs. defaultTorqueCapacty is the clutch's base
        /// capacity.
        /// </summary>
        private const float finalGearRelation = 0.1f;
        protected const float defaultTorqueCapacty = 1225f;

        public void ClucthPressed()
        {
            AGXDryClutch.setEngage(false);
        }

        public void ClucthReleased()
        {
            AGXDryClutch.setEngage(true);
        }

        /// <summary>
        /// Copies ratios in array order, so each array position becomes the AGX gear index.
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

        /// <summary>
        /// With the clutch open, or in neutral or reverse, this returns the engine RPM. Otherwise
        /// it derives RPM from ground speed through the gear and final ratio and returns the larger
        /// of that and the engine RPM. Example: at 10 m/s with ratio 5, 10*5*0.1*60/(π*0.65) ≈ 147,
        /// so an engine turning at 1500 gives 1500.
        /// </summary>
        public float GetCustomRPMs()
        {
            float rpms = 0;
            if (!AGXDryClutch.isEngaged() || currentGear == 0 || currentGear == -1)
            {
                rpms = dumperDriveTrain.GetRPMCombustionEngineAGX();


            }
            else
            {
                rpms = dumperDriveTrain.GetSpeedMeterPerSecond() * (float)gearRatios[currentGear+1] * finalGearRelation * 60.0f / (Mathf.PI * 0.650f);
                rpms = rpms > dumperDriveTrain.GetRPMCombustionEngineAGX() ? rpms : dumperDriveTrain.GetRPMCombustionEngineAGX();
            }

            return rpms;
        }

#pragma warning restore 0618 // Restore warning
    }

}
