using System.Globalization;
using System.Reflection;
using TellaDor.Services.Audio.Managers;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace Host
{
    /// <summary>
    /// The audio managers of the simulator's scene, as the boot scene holds them: the engine's sound (its volume
    /// following the rpm as the curve gives it), the gear engaging, and the wrong shift's warning;
    /// and a log of the sounds that play on the trainee's machine.
    /// </summary>
    public static class Audio
    {
        public static void Managers(GameObject go)
        {
            var engine = go.AddComponent<ExcavatorEngineAudioManager>();
            typeof(ExcavatorEngineAudioManager).GetField("rpmToVolumeCurve", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(engine, AnimationCurve.Linear(0f, 0f, 1f, 1f));
            go.AddComponent<GearAudioManager>();
            go.AddComponent<VehicleWrongGearAudioManager>();
            go.AddComponent<CameraAudioManager>();
            // The weather's sounds, on a game object of their own that follows the machine's model
            var environment = new GameObject("EnvironmentAudio");
            environment.transform.SetParent(go.transform, false);
            environment.AddComponent<EnvironmentAudioManager>();
            go.AddComponent<SoundLog>();
        }

        /// <summary>Logs, once a simulated second, the sounds playing on the trainee's machine with their volume and pitch.</summary>
        public class SoundLog : MonoBehaviour
        {
            [Inject] IVehicleService vehicleService;
            int second;

            void Update()
            {
                if (Mathf.FloorToInt(Time.time) <= second || vehicleService?.MainVehicle?.Model3D == null)
                    return;
                second = Mathf.FloorToInt(Time.time);
                foreach (var source in vehicleService.MainVehicle.Model3D.GetComponents<AudioSource>())
                    if (source.isPlaying)
                        Debug.Log(string.Format(CultureInfo.InvariantCulture, "Sound {0} on the machine: volume {1:F2}, pitch {2:F2}",
                            source.clip != null ? source.clip.name : "?", source.volume, source.pitch));
            }
        }
    }
}
