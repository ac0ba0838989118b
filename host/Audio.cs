/*
 * Attaches and configures the audio components of vehicle objects in code. Managers adds the
 * engine, gear, camera and environment managers, setting the engine's private volume curve by
 * reflection. ManualShift adds the input modules for sequential gear shifting. SoundLog is a
 * component that scans the main vehicle's audio sources every frame. It logs each sound as it
 * starts, and once per whole second it logs the volume and pitch of every source that is playing.
 */
using System.Globalization;
using System.Reflection;
using TellaDor.Services.Audio.Managers;
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Input;
using Zenject;

namespace Host
{
    public static class Audio
    {
        public static void Managers(GameObject go)
        {
            var engine = go.AddComponent<ExcavatorEngineAudioManager>();
            // The private field is set by name: if it is renamed, GetField returns null and
            // SetValue throws. The curve is a straight line from (0,0) to (1,1), so its output
            // equals its input over that range.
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

        public static void ManualShift(GameObject root)
        {
            root.AddComponent<VehicleInput>();
            // Only the preselector unit has actions: sequential up gives +1 and down gives -1. The
            // other lists are empty rather than null.
            Vehicles.AddInputModules(root,
                new ClutchInput(),
                new GearInput
                {
                    hasAutoManualButton = true,
                    gearStick = new List<BaseInputModule.SeveralInputToValue>(),
                    gearShift = new BaseInputModule.InputToValue[0],
                    preselectorShiftUnit = new List<BaseInputModule.InputToValue> { new BaseInputModule.InputToValue { actionId = RewiredActions.Gearbox_SecuencialGearUp, value = 1 },
                        new BaseInputModule.InputToValue { actionId = RewiredActions.Gearbox_SecuencialGearDown, value = -1 } },
                    automaticStick = new List<BaseInputModule.InputToValue>(),
                    automaticShiftUnit = new List<BaseInputModule.InputToValue>(),
                    secuencialGearShiftAutomaticMode = new List<BaseInputModule.InputToValue>(),
                });
            root.AddComponent<GearPreselector>();
            root.AddComponent<WrongGearAudioManager>();
            root.AddComponent<SoundLog>();
        }

        public class SoundLog : MonoBehaviour
        {
            [Inject] IVehicleService vehicleService;
            /// <summary>
            /// Last whole second of Time.time that was logged. It starts at 0, so the first
            /// periodic log comes once Time.time reaches 1.
            /// </summary>
            int second;

            /// <summary>
            /// For each source, the clip last seen playing, or null once it stops. Entries for
            /// destroyed sources remain.
            /// </summary>
            readonly Dictionary<AudioSource, AudioClip> started = new Dictionary<AudioSource, AudioClip>();

            void Update()
            {
                // Returns while the service is not yet injected or there is no vehicle or model.
                if (vehicleService?.MainVehicle?.Model3D == null)
                    return;
                // A sound that begins is logged at once, whatever its length
                foreach (var source in vehicleService.MainVehicle.Model3D.GetComponentsInChildren<AudioSource>())
                {
                    // For example, a source starts clip A and is logged. On the next frame A is
                    // still stored, so nothing is logged. When it stops, null is stored, and if it
                    // plays A again null differs from A, so it is logged again.
                    if (source.isPlaying && source.clip != null && (!started.TryGetValue(source, out var clip) || clip != source.clip))
                        Debug.Log("Sound " + source.clip.name + " starts on the machine");
                    started[source] = source.isPlaying ? source.clip : null;
                }
                // For example, at Time.time 3.7 the floor is 3, which exceeds a stored 2, so the
                // sources are logged and 3 is stored; frames up to 3.99 then skip.
                if (Mathf.FloorToInt(Time.time) <= second)
                    return;
                second = Mathf.FloorToInt(Time.time);
                foreach (var source in vehicleService.MainVehicle.Model3D.GetComponentsInChildren<AudioSource>())
                    if (source.isPlaying)
                        Debug.Log(string.Format(CultureInfo.InvariantCulture, "Sound {0} on the machine: volume {1:F2}, pitch {2:F2}",
                            source.clip != null ? source.clip.name : "?", source.volume, source.pitch));
            }
        }
    }
}
