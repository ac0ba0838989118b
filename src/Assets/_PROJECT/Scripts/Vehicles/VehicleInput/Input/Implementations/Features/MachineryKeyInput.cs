/*
 * Turns two key buttons into an ignition state for the ignition controller on every physics step.
 * Optional hand brake and neutral requirements can hold the state at Drive instead of Ignite. Init
 * resolves the ignition controller, engine and gearbox. FixedUpdate calls GetKeyStatus, which also
 * caches key 1 for subclasses through Key1IsPressed. CheckIsIgnitionBlocked is virtual, so derived
 * inputs can change the start conditions.
 */
using System;
using Rewired;
using TellaDor.Services;
using UnityEngine;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class MachineryKeyInput : BaseInputModule
    {

        [ActionIdProperty(typeof(RewiredActions))]
        public int key1Button = 30;
        [ActionIdProperty(typeof(RewiredActions))]
        public int key2Button = 31;
        [ActionIdProperty(typeof(RewiredActions))]
        public int keyHandBrake = 29;

        [SerializeField] private bool isHandBrakeRequired;
        [SerializeField] private bool isNeutralRequired;
        
        protected IIgnitionController ignitionController;
        protected IEngine  engine;
        protected IGearbox gearBox;

        /// <summary>
        /// Written only inside GetKeyStatus, so it holds the value from the latest call.
        /// </summary>
        protected bool key1IsPressed;

        protected bool Key1IsPressed => key1IsPressed ;

        public override void Init(IVehicle v, IInputService inputService)
        {
            base.Init(v,inputService);
            ignitionController =v.GetInteriorComponent<IIgnitionController>();
            engine = v.GetInteriorComponent<IEngine>();
            gearBox = v.GetInteriorComponent<IGearbox>();
        }

        public override void FixedUpdate()
        {
            var state= GetKeyStatus();
            ignitionController.SetKeyStatus(state);
        }

        /// <summary>
        /// Key 1 off gives Off, and key 1 on with key 2 off gives Drive. With both keys on the
        /// state is Ignite, unless ignition is blocked, in which case it stays at Drive.
        /// </summary>
        protected IgnitionState GetKeyStatus()
        {
            key1IsPressed = inputService.GetButton(key1Button);
            bool key2IsPressed = inputService.GetButton(key2Button);
            if (!Key1IsPressed) return IgnitionState.Off;
            if (!key2IsPressed) return IgnitionState.Drive;
            if (CheckIsIgnitionBlocked()) return IgnitionState.Drive;
            return IgnitionState.Ignite;
        }

        protected virtual bool CheckIsIgnitionBlocked()
        {
            bool handBrakeStatus=inputService.GetButton(keyHandBrake);
            // A missing gearbox counts as not in neutral, so with isNeutralRequired set, such a
            // vehicle reaches Ignite only while its engine is working.
            bool neutralStatus = gearBox != null && gearBox.GetAutomaticMode() == GearboxAutomaticGear.N;
            bool blockStatus = (isHandBrakeRequired && !handBrakeStatus) || (isNeutralRequired && !neutralStatus);
            // The requirements apply only while the engine is not working; for example, hand brake
            // required but not held with the engine off gives true, and GetKeyStatus returns
            // Drive.
            return !engine.IsWorking() && blockStatus;
        }
    }
}
