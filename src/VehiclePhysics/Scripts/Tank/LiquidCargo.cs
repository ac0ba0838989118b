/*
 * Models liquid cargo through a VPLiquidCargo added in Init, so Init must precede ApplySettings,
 * SetViscosity and any fill call. Mass is fillLevel times maxCargoMass, and ApplySettings sets the
 * tank size and payload. Fill changes are animated with DOTween over LOAD_CHANGING_TIME, with
 * IsLoadChanging set during the tween and FireOnLoadChanged raised when it completes. The
 * viscosity mode maps to a factor of 100, 200 or 400.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class LiquidCargo : Cargo
    {
        [SerializeField]
        private ViscosityMode viscosityMode;

        VPLiquidCargo vpLiquidCargo;

        Dictionary<ViscosityMode, float> viscosity;

        private Rigidbody rb;
        public override Type CargoType { get { return Type.Liquid; } }

        public override float Payload
        {
            get { return vpLiquidCargo.maxCargoMass; }
        }

        public override float SetPayload
        {
            set { vpLiquidCargo.maxCargoMass = value; }
        }

        public override float Mass
        {
            get
            {
                // E.g. fill 0.25 with a payload of 8000 gives 2000.
                return vpLiquidCargo.fillLevel * Payload;
            }
        }

        public override ViscosityMode Viscosity { get { return viscosityMode; } }

        /// <summary>
        /// Looks up the Rigidbody on first use and caches it.
        /// </summary>
        private Rigidbody Rb
        {
            get
            {
                if (rb == null)
                {
                    rb = GetComponent<Rigidbody>();
                }
                return rb;
            }
        }

        public override void Init(VehicleBase vehicleBase)
        {
            // Each Init adds another VPLiquidCargo, and its fill is set to 0 so the cargo starts
            // empty.
            vpLiquidCargo = gameObject.AddComponent<VPLiquidCargo>();
            viscosity = new Dictionary<ViscosityMode, float>()
            {
                {ViscosityMode.Low, 100 },
                {ViscosityMode.Medium, 200 },
                {ViscosityMode.High, 400 }
            };
            vpLiquidCargo.fillLevel = 0;
        }

        public override void Reposition(Vector3 position, Quaternion rotation)
        {
            // Position and rotation are not used; only the body's motion is cancelled.
            ResetRigidbody();
        }

        private void ResetRigidbody()
        {
            // Limpiar fuerzas de la carga antes de cambiar a nueva
            Rigidbody rb = Rb;
            if (rb == null)
                return;
            // Velocity changes of minus the current velocities cancel motion outright, independent
            // of mass.
            rb.AddForce(-rb.velocity, ForceMode.VelocityChange);
            rb.AddTorque(-rb.angularVelocity, ForceMode.VelocityChange);
        }

        /// <summary>
        /// Only the fill level matters for a liquid; the three positions are ignored.
        /// </summary>
        public override void SetLoad(float fillLevel, LoadPosition lateral, LoadPosition vertical, LoadPosition longitudinal)
        {
            SetFillLevel(fillLevel);
        }

        Tween fillTween;

        public override void SetFillLevel(float newFillLevel)
        {
            // Killing the running tween keeps two tweens from writing fillLevel; the new one
            // starts from the current level, e.g. from 0.4 partway through a change towards 1.
            if (fillTween != null)
                fillTween.Kill();

            fillTween = DOTween.To(() => GetFillLevel(),
                                   (x) => vpLiquidCargo.fillLevel = x,
                                    newFillLevel,
                                    LOAD_CHANGING_TIME)
                               .OnUpdate(() => OnUpdateChangingLoad())
                               .OnComplete(() => OnCompleteChangingLoad());
        }
        /// <summary>
        /// Killing the tween skips its OnComplete, so FireOnLoadChanged is not raised and
        /// IsLoadChanging keeps its current value.
        /// </summary>
        public override void EmptySuddenly()
        {
            if (fillTween != null)
                fillTween.Kill();

            vpLiquidCargo.fillLevel = 0;

        }
        #region TWEEN

        void OnUpdateChangingLoad()
        {
            IsLoadChanging = true;
        }

        void OnCompleteChangingLoad()
        {

            IsLoadChanging = false;
            FireOnLoadChanged();
        }

        public override float GetFillLevel()
        {
            return vpLiquidCargo.fillLevel;
        }

        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Set liquid cargo mass, in kilograms
        /// </summary>
        /// <param name="m"></param>
        public void SetMass(float m)
        {
            // InverseLerp clamps to 0..1, e.g. payload 8000 with m 2000 gives 0.25, m 10000 gives
            // 1, and a payload of 0 gives 0.
            float fillLevel = Mathf.InverseLerp(0, Payload, m);

            SetFillLevel(fillLevel);
        }

        public override void ApplySettings(Settings settings)
        {
            vpLiquidCargo.localPosition = settings.middle;
            // Each extent is max minus min, e.g. a width of (-1.2, 1.2) gives 2.4.
            vpLiquidCargo.tankerSize.x = settings.width.y - settings.width.x;
            vpLiquidCargo.tankerSize.y = settings.height.y - settings.height.x;
            vpLiquidCargo.tankerSize.z = settings.length.y - settings.length.x;

            vpLiquidCargo.maxCargoMass = settings.payload;
        }

        public override void SetViscosity(ViscosityMode vM)
        {
            viscosityMode = vM;

            // The indexer throws for a mode outside the three entries and needs the dictionary
            // built in Init.
            float value = viscosity[viscosityMode];
            vpLiquidCargo.viscosityFactor = value;

        }

        public override Rigidbody CargoBody
        {
            get
            {
                return rb;
            }
        }

        #endregion
    }
}
