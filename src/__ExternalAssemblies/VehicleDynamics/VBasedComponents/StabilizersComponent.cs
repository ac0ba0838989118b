/*
 * Controls a left and a right stabilizer, each an AGX prismatic constraint, and sets ground
 * adhesion for the stabilizer contact materials. InitializeConstraintsReferences caches each
 * side's speed, lock and range controllers and its native prismatic. SetLeftInput and
 * SetRightInput store the inputs, as zero while the engine is off. The overridden hooks then
 * either drive each side through its speed controller or lock it. Every OnUpdate also writes
 * adhesive force and overlap to both contact materials from the backhoe mode and the inputs.
 */
using System;

using agx;

using AGXUnity;
using Constraint = AGXUnity.Constraint;
using AGXUnity.Model;

using VehicleDynamics.ComponentBasedModel;

using UnityEngine;

namespace VehicleDynamics {
    /// <summary>
    /// Component for the control of the stabilizers.
    /// </summary>
    public class StabilizersComponent : MachineryAGXController, IStabilizersAGX {
        /// <summary>
        /// Passed together with RPMmod into SetPrismaticSpeed for both sides.
        /// </summary>
        [SerializeField] private float mod = 1f;

        /// <summary>
        /// By default, adhesion for non-deformable ground is a hundred times the deformable value;
        /// both materials share the single overlap.
        /// </summary>
        [SerializeField] private float _nonDeformableAdhesiveForce = 1000000;
        [SerializeField] private float _deformableAdhesiveForce = 10000;
        [SerializeField] private float _adhesiveOverlap = 0.01f;

        [SerializeField] [Range(-1f, 1f)] private float _testLeftInput;
        [SerializeField] [Range(-1f, 1f)] private float _testRightInput;

        /// <summary>
        /// Constraint of the Left Stabilizer
        /// </summary>
        [SerializeField] private Constraint LeftPrismatic;
        /// <summary>
        /// Constraint of the Right Stabilizer
        /// </summary>
        [SerializeField] private Constraint RightPrismatic;
   

        /// <summary>
        /// Written every frame by SetMatAdhesiveForce, and zeroed whenever the backhoe is not in
        /// back mode.
        /// </summary>
        [SerializeField] private ContactMaterial contactMatWithDeformable;
        [SerializeField] private ContactMaterial contactMatWithNonDeformable;
        /// <summary>
        /// Cached by InitializeConstraintsReferences; a side whose constraint is unassigned keeps
        /// these null.
        /// </summary>
        private TargetSpeedController _leftSpeedController;
        private TargetSpeedController _rightSpeedController;

        private LockController _leftLockController;
        private LockController _rightLockController;
        private RangeController _leftRangeController;
        private RangeController _rightRangeController;

        private Prismatic _leftNativePrismatic;
        private Prismatic _rightNativePrismatic;

        /// <summary>
        /// Set by SetLeft or SetRight and cleared when that side locks; IsMoving reads them.
        /// </summary>
        private bool _leftActive;
        private bool _rightActive;

        private float _leftPosition;
        private float _rightPosition;

        /// <summary>
        /// Supplied by InjectDependencies and read every frame to choose the adhesion values.
        /// </summary>
        private IBackhoeLoaderMode _backhoeMode;

        #region INITIALIZATION

        public override void InjectDependencies(IContainer container)
        {
            // Base dependencies are resolved first, then the backhoe mode.
            base.InjectDependencies(container);

            this._backhoeMode = container.GetVehicleComponent<IBackhoeLoaderMode>();
        }

        #endregion
        #region PROPERTIES
        /// <summary>
        /// Ratio (0-1) that describes the position of the left stabilizer out of its possible range.
        /// </summary>
        public float LeftPositionRatio {
            get {
                // Without an assigned constraint, the ratio reads 0 instead of touching the range
                // controller.
                if (LeftPrismatic != null) {
                    return this.GetStabilizerRatio(LeftPrismatic, this._leftRangeController);
                }
                return 0;
            }
        }
        /// <summary>
        /// Ratio (0-1) that describes the position of the the right stabilizer out of its possible range.
        /// </summary>
        public float RightPositionRatio {
            get {
                if (RightPrismatic != null) {
                    return this.GetStabilizerRatio(RightPrismatic, this._rightRangeController);
                }
                return 0;
            }
        }

        /// <summary>
        /// Written only through SetLeftInput, which stores 0 while the engine is off.
        /// </summary>
        public float LeftInput {
            get;
            private set;
        }
        public float RightInput {
            get;
            private set;
        }
        #endregion
        #region UPDATE AND PHYSICS
        public override void OnUpdate() {
            // The base update runs before the adhesion values are written.
            base.OnUpdate();
            this.SetMatAdhesiveForce();
        }

        private void SetMatAdhesiveForce() {
            
            float mixAdhesiveForce = 0;

            float adhesiveForce = 0;
            float adhesiveOverlap = 0;

            //The adhesive force should be normal only if the stabilizers are touching the ground
            if (this._backhoeMode.BackhoeMode == BackhoeLoaderModeComponent.BackhoeModeType.back)
            { //If this is true, then the stabilizers are open/closing


                // Adhesion stays on unless both inputs are negative. For example, left −0.5 with
                // right 0 keeps it on, while both at −0.5 clear it. Idle inputs of 0 also keep it
                // on.
                if (LeftInput >= 0 || RightInput >= 0)
                {
                    // The non-deformable material gets the larger force and the deformable one the
                    // smaller; the overlap is shared.
                    mixAdhesiveForce = this._nonDeformableAdhesiveForce;

                    adhesiveForce = this._deformableAdhesiveForce;
                    adhesiveOverlap = this._adhesiveOverlap;
                }
            }

            this.contactMatWithDeformable.AdhesiveForce = adhesiveForce;
            this.contactMatWithDeformable.AdhesiveOverlap = adhesiveOverlap;

            // The non-deformable material reuses the same overlap, so both overlaps drop to 0
            // together.
            this.contactMatWithNonDeformable.AdhesiveForce = mixAdhesiveForce;
            this.contactMatWithNonDeformable.AdhesiveOverlap = adhesiveOverlap;
        }
        #endregion

        #region PUBLIC_METHODS
        public bool IsMoving() {
            // Because && binds tighter than ||, this is true when either side is active and still
            // within its range.
            return (this._leftActive && this.IsLeftInRange() || this._rightActive && this.IsRightInRange());
        }
        public void SetLeftInput(float value) {
            // Input given while the engine is off is stored as 0, so that side locks on the next
            // speed pass.
            this.LeftInput = this.engineOn ? value : 0f;
        }
        public void SetRightInput(float value) {
            this.RightInput = this.engineOn ? value : 0f;
        }
        public void SetRight(float value) {
            // Releases the lock before setting the speed and marks the side active, so LockRight
            // will lock it again once input stops.
            this._rightLockController.Enable = false;
            this.SetPrismaticSpeed(this._rightNativePrismatic, this._rightSpeedController, value, mod, RPMmod);
            this._rightActive = true;
        }
        public void SetLeft(float value) {
            // Same sequence as SetRight, applied to the left constraint and its controllers.
            this._leftLockController.Enable = false;
            this.SetPrismaticSpeed(this._leftNativePrismatic, this._leftSpeedController, value, mod, RPMmod);
            this._leftActive = true;
        }
        #endregion
        #region PROTECTED_METHODS
        /// <summary>
        /// Abstract method through which all references to AGX components (controllers, natives, etc.) are assigned
        /// </summary>
        protected override void InitializeConstraintsReferences() {
            // Unity's object truth test is false for an unassigned field, so that side's
            // references stay null.
            if (LeftPrismatic) {
                this._leftSpeedController = this.GetTargetSpeedController(LeftPrismatic);
                this._leftLockController = this.GetLockController(LeftPrismatic);
                this._leftNativePrismatic = this.InitializeNativePrismatic(LeftPrismatic);
                this._leftRangeController = LeftPrismatic.GetController<RangeController>(Constraint.ControllerType.Primary);
            }
            if (RightPrismatic) {
                this._rightSpeedController = this.GetTargetSpeedController(RightPrismatic);
                this._rightLockController = this.GetLockController(RightPrismatic);
                this._rightNativePrismatic = this.InitializeNativePrismatic(RightPrismatic);
                this._rightRangeController = RightPrismatic.GetController<RangeController>(Constraint.ControllerType.Primary);
            }
            // Marked as initialized even when neither constraint is assigned.
            this._init = true;
        }

        /// <summary>
        /// Abstract method for homogeneous lock of the constraint(s)
        /// </summary>
        protected override void LockConstraints() {
            // Each side locks independently, and each one skips the work if its lock is already
            // enabled.
            this.LockLeft();
            this.LockRight();
        }
        /// <summary>
        /// Abstract method for homogeneous speeding of the constraint(s)
        /// </summary>
        protected override void SetConstraintsSpeed() {
            this.SetLeftSpeed();
            this.SetRightSpeed();
        }
        /// <summary>
        /// Abstract method for homogeneous reset of the constraint(s)
        /// </summary>
        protected override void ControllerConstraintsReset() {
            // Resetting receives each side's constraint together with its speed and lock
            // controllers.
            this.ResetConstraint(LeftPrismatic, this._leftSpeedController, this._leftLockController);
            this.ResetConstraint(RightPrismatic, this._rightSpeedController, this._rightLockController);
        }

        #endregion

        #region PRIVATE_METHODS
        private void LockLeft() {
            // A side that is already locked is left as it is, so locking it again on every pass
            // does nothing.
            if (this._leftLockController.Enable)
                return;
            this.LockConstraint(LeftPrismatic, this._leftSpeedController, this._leftLockController);
            this._leftActive = false;
        }
        private void LockRight() {
            if (this._rightLockController.Enable) {
                return;
            }
            this.LockConstraint(RightPrismatic, this._rightSpeedController, this._rightLockController);
            this._rightActive = false;
        }

        private void SetLeftSpeed() {
            // A side moves only while the engine is on and HasValue accepts its input; otherwise
            // it is locked.
            if (this.engineOn && this.HasValue(this.LeftInput)) {
                this.SetLeft(this.LeftInput);
            } else {
                this.LockLeft();
            }
        }
        private void SetRightSpeed() {
            if (this.engineOn && this.HasValue(this.RightInput)) {
                this.SetRight(this.RightInput);
            } else {
                this.LockRight();
            }
        }

        private bool IsLeftInRange() {
            // Uses the range controller cached for this side.
            return IsConstraintInRange(LeftPrismatic, this._leftRangeController);
        }
        private bool IsRightInRange() {
            return IsConstraintInRange(RightPrismatic, this._rightRangeController);
        }

        private float GetStabilizerRatio(Constraint constraint, RangeController rangeController) {
            // The primary-controller reading is rescaled from the range controller's Min..Max onto
            // 0..1 and rounded to two decimals. Math.Round on a double rounds halves to even by
            // default.
            return (float)Math.Round(MathUtils.Scale(constraint.GetCurrentAngle(Constraint.ControllerType.Primary), rangeController.Range.Min, rangeController.Range.Max, 0f, 1f), 2);
        }
        #endregion
    }
}
