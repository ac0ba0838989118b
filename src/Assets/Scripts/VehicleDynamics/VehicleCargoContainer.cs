using System;

namespace VehicleDynamics
{
    /// <summary>The cargo container of a machine's tool (an excavator's or loader's bucket): it tells each change of its cargo.</summary>
    public class VehicleCargoContainer : CCargoContainer
    {
        /// <summary>The cargo changed: before, now and the capacity (kg).</summary>
        public event Action<float, float, float> OnCargoVariation;

        /// <summary>The ratio of the cargo to the capacity changed: before and now.</summary>
        public event Action<float, float> OnRatioVariation;

        protected override void CargoChanged(float previous, float current)
        {
            OnCargoVariation?.Invoke(previous, current, maxCargo);
            if (maxCargo > 0f)
                OnRatioVariation?.Invoke(previous / maxCargo, current / maxCargo);
        }
    }
}
