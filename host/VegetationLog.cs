using System.Globalization;
using System.Linq;
using AwesomeTechnologies.VegetationStudio;
using UnityEngine;

namespace Host
{
    public class VegetationLog : MonoBehaviour
    {
        string last;

        void Update()
        {
            var manager = VegetationStudioManager.Instance;
            if (manager == null || VegetationStudioManager.SunDirectionalLight == null || manager.VegetationSystemList.Count == 0)
                return;
            var system = manager.VegetationSystemList[0];
            string state = string.Format(CultureInfo.InvariantCulture,
                "{0} system(s) drawn for {1} camera(s), sun {2}, wind zone {3}, baked {4}, snow {5:0.00} (materials refreshed {6} times)",
                manager.VegetationSystemList.Count, VegetationStudioManager.Cameras.Count(c => c != null),
                VegetationStudioManager.SunDirectionalLight.name, system.SelectedWindZone != null ? system.SelectedWindZone.name : "none",
                system.PersistentVegetationStorage.PersistentVegetationStoragePackage != null ? system.PersistentVegetationStorage.PersistentVegetationStoragePackage.name : "none",
                system.EnvironmentSettings.SnowAmount, system.MaterialsRefreshed);
            if (state == last)
                return;
            last = state;
            Debug.Log(string.Format(CultureInfo.InvariantCulture, "Vegetation at {0:0.0} s: ", Time.time) + state);
        }
    }
}
