using System;
using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The cargo container of a zone where machines unload (a dumper's body): it tells the cargo that falls in or is
    /// taken out of it, with the zone. Its id names it to the other simulators of the session, which set its ratio.
    /// </summary>
    public class UnloadZoneContainer : CCargoContainer
    {
        public int id;

        /// <summary>Cargo added to the zone (kg; negative when taken out) and the zone.</summary>
        public event Action<float, UnloadZoneContainer> OnCargoVariationInZone;

        /// <summary>Sets how full the zone is (0 to 1): the load of the dumper whose body it is.</summary>
        public void SetCargo(float ratio)
        {
            SetCargoMass(Mathf.Max(0f, ratio) * maxCargo, true);
        }

        /// <summary>Sets how full the zone is (0 to 1) as another simulator of the session tells it.</summary>
        public void SetCargoRatioFromOthers(float ratio)
        {
            SetCargoMass(Mathf.Max(0f, ratio) * maxCargo, false);
        }

        protected override void CargoChanged(float previous, float current)
        {
            OnCargoVariationInZone?.Invoke(current - previous, this);
        }
    }
}
