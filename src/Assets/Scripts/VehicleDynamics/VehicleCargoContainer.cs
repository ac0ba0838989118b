/*
 * Reports each cargo change in two ways: as raw masses together with the capacity, and, when the
 * capacity is positive, as fractions of it.
 */
using System;

namespace VehicleDynamics
{
    public class VehicleCargoContainer : CCargoContainer
    {
        public event Action<float, float, float> OnCargoVariation;

        public event Action<float, float> OnRatioVariation;

        protected override void CargoChanged(float previous, float current)
        {
            OnCargoVariation?.Invoke(previous, current, maxCargo);
            // The check keeps a zero capacity from producing division results.
            if (maxCargo > 0f)
                OnRatioVariation?.Invoke(previous / maxCargo, current / maxCargo);
        }
    }
}
