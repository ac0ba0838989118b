/*
 * Fires a ready callback once a vehicle is ready. It fires at once when the settings say there is
 * no cargo, and otherwise on the cargo's first OnLoadChanged event.
 */
using System;
using VehicleDynamics;

namespace TellaDor.Vehicles
{
    /// <summary>
    /// Helper for setting load and waiting for ready vehicle event
    /// </summary>
    public class VehicleReadyHelper
    {
        private ICargo cargo;
        private Action readyCallback;
        private const int CARGO_READY_COUNT = 1;
        /// <summary>
        /// Initialize never resets this count, and the test is for equality with 1, so only the
        /// first load change ever sets ready.
        /// </summary>
        private int cargoReadyCount;
        public bool IsReady { get; private set; }


        public VehicleReadyHelper()
        {
            this.IsReady = false;
        }

        public void Initialize(SerializedSettings settings, VehicleDynamics.IVehicle vehicle, Action callback)
        {
            // The interior ICargo is fetched even when the settings carry no cargo.
            this.Initialize(settings, vehicle.GetInteriorComponent<ICargo>(), callback);
        }

        public void Initialize(SerializedSettings settings, ICargo cargoQuery, Action callback)
        {
            this.IsReady = false;
            this.cargo = cargoQuery;
            this.readyCallback = callback;

            if (!settings.CargoSettings.hasCargo)
            {
                this.SetReady();
                return;
            }

            // Stays subscribed; later load changes only increase the count.
            cargo.OnLoadChanged += this.OnLoadChanged;
        }

        private void OnLoadChanged()
        {
            this.cargoReadyCount++;
            if (this.cargoReadyCount == CARGO_READY_COUNT)
            {
                this.SetReady();
            }
        }

        private void SetReady()
        {
            this.IsReady = true;
            this.readyCallback?.Invoke();
        }
    }
}
