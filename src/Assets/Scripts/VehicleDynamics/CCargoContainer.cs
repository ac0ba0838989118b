/*
 * Mirrors the load reported by an ILoad on a child into Cargo every frame and reports changes
 * through CargoChanged.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public class CCargoContainer : MonoBehaviour
    {
        [Tooltip("Kilograms of material that the container holds when full")]
        [SerializeField] protected float maxCargo = 10000f;

        private ILoad _load;

        public float Cargo { get; private set; }

        /// <summary>
        /// 2500 kg of 10000 gives 0.25; a maxCargo of 0 or below gives 0 instead of dividing.
        /// </summary>
        public float GetCargoRatio => maxCargo > 0f ? Cargo / maxCargo : 0f;

        /// <summary>
        /// Overrides must call base, or no load source is found and Cargo stays 0.
        /// </summary>
        protected virtual void Awake()
        {
            _load = GetComponentInChildren<ILoad>();
        }

        protected virtual void Update()
        {
            if (_load != null)
                SetCargoMass(_load.GetCurrentLoad(), true);
        }

        protected void SetCargoMass(float cargo, bool notify)
        {
            float previous = Cargo;
            // Near-equal readings are dropped, so subclasses only hear of real changes.
            if (Mathf.Approximately(previous, cargo))
                return;
            Cargo = cargo;
            if (notify)
                CargoChanged(previous, cargo);
        }

        protected virtual void CargoChanged(float previous, float current)
        {
        }
    }
}
