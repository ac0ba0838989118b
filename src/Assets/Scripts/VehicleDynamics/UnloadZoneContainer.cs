/*
 * Cargo container for an unload zone: it turns a ratio into a cargo mass by scaling maxCargo, and
 * it reports each change as a delta through OnCargoVariationInZone.
 */
using System;
using UnityEngine;

namespace VehicleDynamics
{
    public class UnloadZoneContainer : CCargoContainer
    {
        public int id;

        public event Action<float, UnloadZoneContainer> OnCargoVariationInZone;

        public void SetCargo(float ratio)
        {
            // A negative ratio is clamped to zero. The two setters differ only in the flag passed
            // to SetCargoMass.
            SetCargoMass(Mathf.Max(0f, ratio) * maxCargo, true);
        }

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
