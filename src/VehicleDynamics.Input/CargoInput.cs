/*
 * Turns preset and step buttons into cargo load and position changes. Init fetches the vehicle's
 * cargo interior component and builds a table that maps each configured action id to a closure
 * calling it. Every Update then polls sixteen ids in a fixed order and runs the closure of each id
 * pressed that frame. Because the table is keyed by the id values at Init time, the ids must not
 * change afterwards. Load is a fraction with five absolute presets and two quarter steps, and the
 * position buttons choose Inferior, Middle or Superior on three axes.
 */
using System;
using System.Collections.Generic;
using VehicleDynamics.Input.Utilities;
namespace VehicleDynamics.Input
{
    [Serializable]
    public class CargoInput : BaseInputModule
    {
        /// <summary>
        /// Held here directly because this class derives from BaseInputModule. It is null until
        /// Init runs, and Update does nothing while it is null.
        /// </summary>
        private ICargo cargo;

        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int weight0 = 154;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int weight25 = 155;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int weight50 = 156;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int weight75 = 157;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int weight100 = 158;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int increaseWeight = 351;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int decreaseWeight = 352;

        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int cargoLongitudinalFront = 159;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int cargoLongitudinalCenter = 161;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int cargoLongitudinalBack = 160;

        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int cargoLateralLeft = 162;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int cargoLateralRight = 163;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int cargoLateralCenter = 164;

        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int cargoVerticalUp = 165;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int cargoVerticalDown = 166;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int cargoVerticalCenter = 167;

        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int viscosityLow = 168;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int viscosityMid = 170;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int viscosityHigh = 169;

        /// <summary>
        /// Maps each action id to its press handler; filled by InitDict.
        /// </summary>
        private Dictionary<int, Action> onPressedActions = new Dictionary<int, Action>();

        public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
        {
            base.Init(v, inputService);
            // Looked up before InitDict. The closures read the cargo field when they are invoked,
            // not when they are built.
            cargo = v.GetInteriorComponent<ICargo>();
            InitDict();
        }

        private void InitDict()
        {
            // Replaced with a fresh table, so a second Init starts empty instead of failing on
            // keys already present.
            onPressedActions = new Dictionary<int, Action>();
            // Dictionary.Add throws if two of these ids share a value, so every configured id must
            // be distinct for Init to finish.
            onPressedActions.Add(weight0, () => { cargo.SetLoadPercentage(0); });
            onPressedActions.Add(weight25, () => { cargo.SetLoadPercentage(0.25f); });
            onPressedActions.Add(weight50, () => { cargo.SetLoadPercentage(0.50f); });
            onPressedActions.Add(weight75, () => { cargo.SetLoadPercentage(0.75f); });
            onPressedActions.Add(weight100, () => { cargo.SetLoadPercentage(1); });
            // The step buttons go through the same call with opposite signs. For example, from
            // 0.5, one decrease press requests a -0.25 step.
            onPressedActions.Add(increaseWeight, () => { cargo.IncreaseLoadPercentage(0.25f); });
            onPressedActions.Add(decreaseWeight, () => { cargo.IncreaseLoadPercentage(-0.25f); });

            // Front, right and up map to Superior; back, left and down map to Inferior; each
            // center button maps to Middle.
            onPressedActions.Add(cargoLongitudinalFront, () => { cargo.SetLongitudinalPosition(Cargo.LoadPosition.Superior); });
            onPressedActions.Add(cargoLongitudinalCenter, () => { cargo.SetLongitudinalPosition(Cargo.LoadPosition.Middle); });
            onPressedActions.Add(cargoLongitudinalBack, () => { cargo.SetLongitudinalPosition(Cargo.LoadPosition.Inferior); });

            onPressedActions.Add(cargoLateralLeft, () => { cargo.SetLateralPosition(Cargo.LoadPosition.Inferior); });
            onPressedActions.Add(cargoLateralRight, () => { cargo.SetLateralPosition(Cargo.LoadPosition.Superior); });
            onPressedActions.Add(cargoLateralCenter, () => { cargo.SetLateralPosition(Cargo.LoadPosition.Middle); });

            onPressedActions.Add(cargoVerticalUp, () => { cargo.SetVerticalPosition(Cargo.LoadPosition.Superior); });
            onPressedActions.Add(cargoVerticalDown, () => { cargo.SetVerticalPosition(Cargo.LoadPosition.Inferior); });
            onPressedActions.Add(cargoVerticalCenter, () => { cargo.SetVerticalPosition(Cargo.LoadPosition.Middle); });
        }

        public override void Update()
        {
            // With no cargo component the module stays idle rather than invoking closures that
            // read a null cargo.
            if (cargo != null) { SetWeight(); }
        }

        private void SetWeight()
        {
            // Several presses in one frame all run, in this order. For example, weight0 together
            // with increaseWeight gives 0 and then a +0.25 step.
            CheckWeightInput(weight0);
            CheckWeightInput(weight25);
            CheckWeightInput(weight50);
            CheckWeightInput(weight75);
            CheckWeightInput(weight100);
            CheckWeightInput(increaseWeight);
            CheckWeightInput(decreaseWeight);

            CheckWeightInput(cargoLongitudinalFront);
            CheckWeightInput(cargoLongitudinalCenter);
            CheckWeightInput(cargoLongitudinalBack);

            CheckWeightInput(cargoLateralLeft);
            CheckWeightInput(cargoLateralRight);
            CheckWeightInput(cargoLateralCenter);

            CheckWeightInput(cargoVerticalUp);
            CheckWeightInput(cargoVerticalDown);
            CheckWeightInput(cargoVerticalCenter);
        }

        private void CheckWeightInput(int actionId)
        {
            if (!IsButtonDown(actionId)) { return; }

            // Indexes with the field's current value. An id changed after Init is missing from the
            // table, and pressing it throws KeyNotFoundException.
            onPressedActions[actionId].Invoke();
        }

        public override bool IsReady()
        {
            // Latches: once cargo is found, isReady stays true and later calls return it without
            // checking again.
            if (!isReady) { isReady = ObjectUtil.IsNotNull(cargo) && ObjectUtil.IsNotNull(cargo); }
            return isReady;
        }
    }
}
