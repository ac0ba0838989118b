/*
 * Loads localized scene objects for the exercise's vehicle type from Resources, then cleans them
 * up on Dispose. Initialize looks up the exercise's VEHICLE_TYPE. If it is set, Initialize loads
 * the generic prefab first. If the global configuration has a country, it then loads the
 * country-specific prefab. Each prefab found is instantiated and kept in a list so that Dispose
 * can destroy it. Missing prefabs and missing values are only logged, so the plugin still reports
 * Initialized.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public class LocalizedAssetsByVehiclePlugin : BaseOrchestratorPlugin, ILocalizedAssetsByVehiclePlugin
    {
        private const string VehicleTypeParam = "VEHICLE_TYPE";
        private const string AssetsFolder = "LocalizedAssets/";

        [Inject] private IExerciseConfigurationPlugin exercisePlugin;

        private readonly List<GameObject> loadedAssets = new List<GameObject>();

        public override void Initialize(HUD.IHUDMessage progressMessage)
        {
            base.Initialize(progressMessage);

            // Example: vehicle type V and country C load "LocalizedAssets/V" and then
            // "LocalizedAssets/C/V". Both instances stay in the scene.
            if (exercisePlugin.ExerciseParams.TryGetValue(VehicleTypeParam, out string vehicleType) && !string.IsNullOrEmpty(vehicleType))
            {
                LoadAssets(AssetsFolder + vehicleType);

                if (globalConfiguration.TryGetValue("Configuration_Country", out string country) && !string.IsNullOrEmpty(country))
                {
                    LoadAssets(AssetsFolder + country + "/" + vehicleType);
                }
            }

            Initialized();
        }

        private void LoadAssets(string path)
        {
            // A path with no prefab is not an error; it is logged and skipped.
            GameObject prefab = Resources.Load<GameObject>(path);
            if (prefab == null)
            {
                Log("No assets in " + path);
                return;
            }

            PrintProgress(path);
            GameObject assets = Object.Instantiate(prefab);
            // Keeps the prefab's name, without the "(Clone)" suffix that Instantiate adds.
            assets.name = prefab.name;
            loadedAssets.Add(assets);
        }

        public override void Dispose()
        {
            // Instances that were already destroyed compare equal to null through Unity's overload
            // and are skipped.
            foreach (GameObject assets in loadedAssets)
            {
                if (assets != null)
                {
                    Object.Destroy(assets);
                }
            }
            loadedAssets.Clear();
            Disposed();
        }
    }
}
