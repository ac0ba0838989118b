/*
 * Drives a VehiclePhysics gearbox through the vehicle's data bus. The automatic mode and manual
 * gear are kept locally and written to the input channel on each accepted change, while the
 * engaged gear is read back from the vehicle channel. Changes made before SetVehiclePhysics are
 * kept and written when it runs. While blocked, gear and mode requests are refused. FixedUpdate
 * keeps a time-weighted average gear and the share of moving time spent in reverse.
 */
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class GearboxController : MonoBehaviour, IGearbox, IVehiclePhysicsReliant, IInternalObjectReliant
    {
        /// <summary>
        /// Indices read from the vehicle channel by Gear() and IsShifting().
        /// </summary>
        private const int GearData = 12;
        private const int AutomaticGearData = 13;

        [SerializeField]
        private GearboxType type = GearboxType.Automatic;
        [SerializeField]
        private int forwardGearCount = 6;
        [SerializeField]
        private int reverseGearCount = 1;

        protected VehicleBase vehicle;
        protected VehiclePhysics.Gearbox gearbox;
        private GearboxAutomaticGear automaticMode = GearboxAutomaticGear.P;
        private int manualGear;
        private bool handBrakeParking;
        private float gearTime, reverseTime;

        public int ForwardGearCount => forwardGearCount;
        public int ReverseGearCount => reverseGearCount;
        public bool IsBlocked { get; private set; }
        public bool IsTemporalMode => false;
        public bool AutomaticGearUpRequiresThrottle { get; set; }
        public int PreselectedGear => manualGear;
        public float XEGear => Gear();

        public float AVGGear { get; private set; }
        public float RGearTimePerc => gearTime > 0f ? reverseTime / gearTime : 0f;

        private void Awake()
        {
            // A manual gearbox starts in mode M instead of P, so IsManual holds from the start.
            if (type == GearboxType.Manual)
                automaticMode = GearboxAutomaticGear.M;
        }

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            vehicle = vehiclebase;
            GetInternalObject();
            Write();
        }

        public void GetInternalObject()
        {
            // Null when there is no vehicle or the vehicle returns no VehiclePhysics.Gearbox.
            gearbox = vehicle != null ? vehicle.GetInternalObject(typeof(VehiclePhysics.Gearbox)) as VehiclePhysics.Gearbox : null;
        }

        public bool IsManual() => automaticMode == GearboxAutomaticGear.M;
        public bool IsAutomatic() => !IsManual();
        public GearboxType Type() => type;
        public GearboxAutomaticGear GetAutomaticMode() => automaticMode;

        public int Gear() => vehicle != null ? vehicle.data.Get(Channel.Vehicle, GearData) : 0;

        /// <summary>
        /// Shifting means an automatic in D or above whose mode reported on the vehicle channel
        /// does not yet match the requested one.
        /// </summary>
        public bool IsShifting() => vehicle != null && IsAutomatic() && automaticMode >= GearboxAutomaticGear.D
            && vehicle.data.Get(Channel.Vehicle, AutomaticGearData) != (int)automaticMode;

        public bool SetManualGear(int gear)
        {
            // Valid gears run from -reverseGearCount to forwardGearCount, which is -1 to 6 with
            // the defaults. A request that is blocked or out of range returns false and changes
            // nothing.
            if (IsBlocked || gear > forwardGearCount || gear < -reverseGearCount)
                return false;
            manualGear = gear;
            Write();
            return true;
        }

        public void ShiftManualGear(int shift)
        {
            // Clamping first means a shift past the top stays there: gear 6 plus 1 stays 6 instead
            // of being refused.
            SetManualGear(Mathf.Clamp(manualGear + shift, -reverseGearCount, forwardGearCount));
        }

        public void SetAutomaticMode(int mode)
        {
            // Only _Count bounds the value, so any defined mode, including M, can be set here.
            if (IsBlocked || mode < 0 || mode >= (int)GearboxAutomaticGear._Count)
                return;
            automaticMode = (GearboxAutomaticGear)mode;
            Write();
        }

        public virtual void ShiftAutomaticMode(int shift)
        {
            // Sequential shifts move only between P and D; from D, +1 stays at D.
            int mode = Mathf.Clamp((int)automaticMode + shift, (int)GearboxAutomaticGear.P, (int)GearboxAutomaticGear.D);
            SetAutomaticMode(mode);
        }

        public void ShiftSecuencialGear(int shift)
        {
            if (IsManual())
                ShiftManualGear(shift);
            else
                ShiftAutomaticMode(shift);
        }

        public void SetHandBrakeParking(int mode)
        {
            handBrakeParking = mode != 0;
            // In manual mode this also selects gear 0, unless the gearbox is blocked; in automatic
            // mode it only records the flag.
            if (handBrakeParking && IsManual())
                SetManualGear(0);
        }

        public void SetBlocked(bool isBlocked)
        {
            IsBlocked = isBlocked;
        }

        public void SetAutoManualButton()
        {
            // Toggles between M and D.
            SetAutomaticMode((int)(IsManual() ? GearboxAutomaticGear.D : GearboxAutomaticGear.M));
        }

        protected virtual void FixedUpdate()
        {
            // Time below 0.1 of speed is left out, so standing still does not weigh on the
            // average.
            if (vehicle == null || Mathf.Abs(vehicle.speed) < 0.1f)
                return;
            float dt = Time.fixedDeltaTime;
            int gear = Gear();
            // Running time-weighted mean: 2 s in gear 3 and then 1 s in gear 6 give (3*2 + 6*1) /
            // 3 = 4.
            AVGGear = (AVGGear * gearTime + gear * dt) / (gearTime + dt);
            gearTime += dt;
            if (gear < 0)
                reverseTime += dt;
        }

        private void Write()
        {
            if (vehicle == null)
                return;
            vehicle.data.Set(Channel.Input, InputData.AutomaticGear, (int)automaticMode);
            // Mode and gear are always written together, so the vehicle sees the pair from the
            // same change.
            vehicle.data.Set(Channel.Input, InputData.ManualGear, manualGear);
        }
    }
}
