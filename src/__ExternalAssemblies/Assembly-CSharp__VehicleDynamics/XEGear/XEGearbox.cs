using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// New version of XEGearbox that has a constant rate at which the gears change
    /// (reverse and forward are decoupled)
    /// </summary>
    public class XEGearBox : ComponentBasedModel.BaseVehicleComponent, IXEGearbox, IGearbox {
        /// <summary>
        /// AgX drivetrains are composed by Masses (Physical bodies), Damperd (to simulate donstraints) and Clutches
        /// Gears are special types of Clutches whos ratio can be dynamically changed.
        /// </summary>
        [HideInInspector]
        public agxDriveTrain.Gear gear;
        [HideInInspector]
        public agxDriveTrain.DryClutch clutch;

        /// <summary>
        /// The different gear ratios for Forward (F) and Reverse (R)
        /// </summary>
        [SerializeField]
        protected float[] fGearRatios;
        [SerializeField]
        protected float[] rGearRatios;

        [SerializeField]
        [Range(0f, 1)]
        protected float gearRInc = 0.5f;
        private float progressiveGearIncrease = 0.1f;

        /// <summary>
        /// The ratio that we want to have right now 
        /// </summary>
        [HideInInspector]
        public float currentGearRatio;
        /// <summary>
        /// The ratio we want to achieve (may not be same as the current one because of progressive swhitching of gears)
        /// </summary>
        [HideInInspector]
        public float desiredGearRatio;
        public enum LeverGears {
            R,
            N,
            F
        };
        /// <summary>
        /// What is the input of the gear lever (from the user)
        /// </summary>
        [HideInInspector]
        public XEGearBox.LeverGears leverGear;

        protected DriveTrainController _driveTrain;
        protected int numOfForwardGears;
        protected int numOfReverseGears;
        protected CurrentXEGears _current;

        public float _avgGear;
        public bool IsBlocked {
            get { return false; }
        }
        public int ForwardGearCount {
            get { return 0; }
        }
        public int ReverseGearCount {
            get { return 0; }
        }
        public int PreselectedGear {
            get { return 0; }
        }

        /// <summary>
        /// Returns the current gear
        /// </summary>
        public float XEGear {
            get { return GetCurrentGear(); }
        }
        public bool IsTemporalMode {
            get { return false; }
        }
        public float AVGGear {
            get { return _avgGear; }
        }
        public float RGearTimePerc {
            get { return GetReverseGearPercentage(); }
        }
        public bool AutomaticGearUpRequiresThrottle { get; set; }


        /// <summary>
        /// This method is exectuted by the container once all dependencies have been injected into the vehicle.
        /// </summary>
        public virtual void Initialize()
        {
            // Both ratio arrays must hold at least one value, since InitializeGear reads index 0
            // of each.
            this.numOfForwardGears = this.fGearRatios.Length;
            this.numOfReverseGears = this.rGearRatios.Length;

            // gear and clutch must exist before SetNMode, which calls into both. Ending in N
            // leaves the clutch disengaged. Before that, leverGear holds its default R, the first
            // enum member.
            this.InitializeGear();
            this.InitializeClutch();

            this.SetNMode();
        }
        /// <summary>
        /// Setups the individual gear
        /// </summary>
        private void InitializeGear()
        {
            this.gear = new agxDriveTrain.Gear();
            this._current = new CurrentXEGears();
            // Gear positions are float indexes into the ratio arrays, kept within 0 to count - 1
            // by ClampGear. Progressive shifting moves the fraction between whole gears.
            this._current.forwardGear = 0;
            this._current.reverseGear = 0;
            this._current.forwardGearRatio = this.fGearRatios[0];
            this._current.reverseGearRatio = this.rGearRatios[0];
        }
        /// <summary>
        /// Initialize clutch
        /// </summary>
        private void InitializeClutch() {
            // The clutch starts disengaged, and Initialize's SetNMode keeps it so.
            this.clutch = new agxDriveTrain.DryClutch();
            this.clutch.setEngage(false);
            this.clutch.setTorqueCapacity(1e+10);
            this.clutch.setTimeConstant(1.0);
            this.clutch.setAutoLock(true);
            this.clutch.setLock(true);
        }

        /// <summary>
        /// Get the vehicle components that this gearbox requires to function correctly
        /// </summary>
        /// <param name="container"></param>
        public override void InjectDependencies(ComponentBasedModel.IContainer container)
        {
            this._driveTrain = container.GetVehicleComponent<DriveTrainController>();
        }

        protected virtual void Update() {
            // Runs every frame. In N only the stored ratios are zeroed here, because SetNMode
            // already set the AGX gear ratio to zero.
            if (this.leverGear != LeverGears.N)
            {
                //Calculate the desired gear ratio (accoridng to the current gear)
                this.desiredGearRatio = this.GetDesiredGearRatio();

                //Progressively update the current gear ratio (BIDIRECTIONAL)
                this.currentGearRatio = this.UpdateGearRatio(this.desiredGearRatio);

                //Set it in AGX
                this.gear.setGearRatio(this.currentGearRatio);
                return;
            }
            this.desiredGearRatio = this.currentGearRatio = 0;
        }

        /// <summary>
        /// Progressively updnates the current gear ratio towards the desired one according to the gearRInc property
        /// </summary>
        /// <param name="desiredGR"></param>
        /// <returns></returns>
        protected float UpdateGearRatio(float desiredGR)
        {
            // Each call moves the ratio by at most gearRInc, without reference to elapsed time.
            // From 3 toward 1.8 with gearRInc 0.5 it goes 2.5, 2.0, 1.8 and then holds.
            float newGR = 0;
            if (leverGear == LeverGears.F)
            {
                // Forward and reverse keep separate current ratios, so switching the lever resumes
                // each from where it last was.
                this._current.forwardGearRatio = ReachDesiredRatio(this._current.forwardGearRatio, desiredGR);
                newGR = this._current.forwardGearRatio;
            }
            else if (leverGear == LeverGears.R)
            {
                this._current.reverseGearRatio = ReachDesiredRatio(this._current.reverseGearRatio, desiredGR);
                newGR = this._current.reverseGearRatio;
            }

            return newGR;
        }

        /// <summary>
        /// Calculates the gear ratio according to the current desired gear, firstly finds in which of the two ratios to interpolate from
        /// and then it scales the desired gear between them.
        /// </summary>
        /// <returns></returns>
        protected float GetDesiredGearRatio()
        {
            float gearRatio = 0;
            int currentIndex = 0;
            if (this.leverGear == XEGearBox.LeverGears.F)
            {
                //0.5 | The floor to get the current index
                currentIndex = Mathf.FloorToInt(this._current.forwardGear);
                // At the top index there is no next ratio to blend with, so the last one is used
                // as is. This also keeps currentIndex + 1 inside the array.
                if (currentIndex < numOfForwardGears - 1)
                {
                    gearRatio = MathUtils.Scale((this._current.forwardGear % 1), 0, 1, this.fGearRatios[currentIndex], this.fGearRatios[currentIndex + 1]);
                }
                else //we have arrived to the last one
                {
                    gearRatio = this.fGearRatios[numOfForwardGears - 1]; //Array from 0
                }
            }
            else if (this.leverGear == XEGearBox.LeverGears.R)
            {
                currentIndex = Mathf.FloorToInt(this._current.reverseGear);
                if (currentIndex < numOfReverseGears - 1)
                {
                    gearRatio = MathUtils.Scale(this._current.reverseGear % 1, 0, 1, this.rGearRatios[currentIndex], this.rGearRatios[currentIndex + 1]);
                }
                else
                {

                    gearRatio = this.rGearRatios[numOfReverseGears - 1];
                }
            }
            else
            { //N
                gearRatio = 0;
            }

            return gearRatio;
        }

        /// <summary>
        /// Given the current with progressive and the desired ratio it goes from one to the next
        /// increasing (or decreasing) by gearRInc until it reches it and stops
        /// </summary>
        /// <param name="current"></param>
        /// <param name="desired"></param>
        /// <returns></returns>
        private float ReachDesiredRatio(float current, float desired) {
            //Find out in which direction are we going and clamp by the desired gear we actually want
            if (current < desired)
                return Mathf.Clamp(current + gearRInc, current, desired);
            else if (current > desired)
                return Mathf.Clamp(current - gearRInc, desired, current);
            else
                return desired;
        }

        protected virtual float GetCurrentGear()
        {
            float gear = 0;

            if (this.leverGear == LeverGears.R)
            {
                // Reported gears are 1-based: position 0 is gear 1, and N reports 0.
                gear = _current.reverseGear + 1;
            }
            else if (this.leverGear == LeverGears.F)
            {
                gear = _current.forwardGear + 1;
            }

            return gear;
        }

        protected virtual void SetAvgGear(float gear)
        {
            _avgGear = 0.0f;
        }
        protected virtual float GetReverseGearPercentage()
        {
            return 0;
        }

        public virtual void GearUp()
        {
            if (this.leverGear == XEGearBox.LeverGears.R)
            {
                // The increment keeps any fractional part unless clamping cuts it: 1.4 with three
                // gears goes to 2, not 2.4.
                float value = ++this._current.reverseGear;
                this._current.reverseGear = this.ClampGear(value, this.numOfReverseGears);
            }
            else if (this.leverGear == LeverGears.F)
            {
                float value = ++this._current.forwardGear;
                this._current.forwardGear = this.ClampGear(value, this.numOfForwardGears);
            }
        }
        public virtual void GearDown()
        {
            if (this.leverGear == XEGearBox.LeverGears.R)
            {
                float value = --this._current.reverseGear;
                this._current.reverseGear = this.ClampGear(value, this.numOfReverseGears);
            }
            else if (this.leverGear == LeverGears.F)
            {
                float value = --this._current.forwardGear;
                this._current.forwardGear = this.ClampGear(value, this.numOfForwardGears);
            }
        }

        public void ProgressiveGearUp()
        {
            if (this.leverGear == XEGearBox.LeverGears.R)
            {
                // Ten steps of 0.1 move one whole gear, clamped at both ends.
                this._current.reverseGear = this.ClampGear(this._current.reverseGear + progressiveGearIncrease, this.numOfReverseGears);
            }
            else if (this.leverGear == LeverGears.F)
            {
                this._current.forwardGear = this.ClampGear(this._current.forwardGear + progressiveGearIncrease, this.numOfForwardGears);
            }
        }
        public void ProgressiveGearDown()
        {
            if (this.leverGear == XEGearBox.LeverGears.R)
            {
                this._current.reverseGear = this.ClampGear(this._current.reverseGear - progressiveGearIncrease, this.numOfReverseGears);
            }
            else if (this.leverGear == LeverGears.F)
            {
                this._current.forwardGear = this.ClampGear(this._current.forwardGear - progressiveGearIncrease, this.numOfForwardGears);
            }
        }

        public void SetRMode()
        {
            // A driving direction engages the clutch at once.
            this.ClutchReleased();
            this.currentGearRatio = this._current.forwardGearRatio;
            this.leverGear = XEGearBox.LeverGears.R;
        }

        public void SetNMode()
        {
            this.ClutchPressed();
            // Zeroed here directly because Update does not write the AGX ratio while in N.
            this.gear.setGearRatio(0);
            this.currentGearRatio = this.desiredGearRatio = 0;
            this.leverGear = XEGearBox.LeverGears.N;
        }

        public void SetFMode()
        {
            this.ClutchReleased();
            this.currentGearRatio = this._current.reverseGearRatio;
            this.leverGear = XEGearBox.LeverGears.F;
        }

        /// <summary>
        /// Named after the pedal: pressing disengages the clutch, releasing engages it.
        /// </summary>
        public void ClutchPressed()
        {
            this.clutch.setEngage(false);
        }

        public void ClutchReleased() {
            this.clutch.setEngage(true);
        }

        public void ClutchFraction(float fraction) {
            this.clutch.setFraction(fraction);
        }

        public bool IsManual() {
            return false;
        }

        public bool IsAutomatic() {
            return true;
        }

        public int Gear() {
            // Truncates toward zero, so position 1.7 reports gear 2 from XEGear but 2 only once
            // 2.0 is reached here, giving 2 for 1.7 + 1 = 2.7.
            return (int) GetCurrentGear();
        }

        public bool IsShifting() {
            return false;
        }

        public GearboxType Type() {
            return GearboxType.Automatic;
        }

        public GearboxAutomaticGear GetAutomaticMode() {
            GearboxAutomaticGear automaticGear = GearboxAutomaticGear.N;
            switch (this.leverGear) {
                case LeverGears.R:
                    automaticGear = GearboxAutomaticGear.R;
                    break;
                case LeverGears.N:
                    automaticGear = GearboxAutomaticGear.N;
                    break;
                case LeverGears.F:
                    // F is reported as drive (D).
                    automaticGear = GearboxAutomaticGear.D;
                    break;
            }
            return automaticGear;
        }

        protected float ClampGear(float value, float numberOfGears)
        {
            // With a single gear the range is 0 to 0, so every shift leaves the position at 0.
            return Mathf.Clamp(value, 0, (numberOfGears - 1));
        }

        public bool SetManualGear(int gear) {
            return false;
        }

        public void ShiftManualGear(int shift) {
        }

        public void SetAutomaticMode(int mode) {
        }

        public void ShiftAutomaticMode(int shift) {
        }

        public void ShiftSecuencialGear(int shift) {
        }

        public void SetHandBrakeParking(int mode) {
        }

        public void SetBlocked(bool isBlocked) {
        }

        public void SetAutoManualButton() {
        }
    }
}
