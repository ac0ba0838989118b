using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// A container of cargo (a machine's bucket, a dumper's body): the mass of material that it holds (kg) against its
    /// capacity. It follows the load (ILoad) of the bucket among its children: the mass of the particles that fall in
    /// and leave.
    /// </summary>
    public class CCargoContainer : MonoBehaviour
    {
        [Tooltip("Kilograms of material that the container holds when full")]
        [SerializeField] protected float maxCargo = 10000f;

        private ILoad _load;

        /// <summary>The material held, in kilograms.</summary>
        public float Cargo { get; private set; }

        /// <summary>How full the container is, 0 to 1.</summary>
        public float GetCargoRatio => maxCargo > 0f ? Cargo / maxCargo : 0f;

        protected virtual void Awake()
        {
            _load = GetComponentInChildren<ILoad>();
        }

        protected virtual void Update()
        {
            if (_load != null)
                SetCargoMass(_load.GetCurrentLoad(), true);
        }

        /// <summary>Sets the material held; a change is told (CargoChanged) unless it comes from elsewhere.</summary>
        protected void SetCargoMass(float cargo, bool notify)
        {
            float previous = Cargo;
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
