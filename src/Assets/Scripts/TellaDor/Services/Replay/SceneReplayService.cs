/*
 * Plays a recording back in the scene. InitializeInScene opens the file and handles each object
 * block in turn. It finds the scene object by instance ID or claims a spawned instance of the
 * recorded prefab, then builds a ReplayPlayController for it. When the orchestrator reports the
 * load complete, every player finishes initialization and playback starts from frame 0.
 * FixedUpdate then plays one frame per physics step, logs about once per recorded second and stops
 * at the last index. Start, pause, rewind and slider queries map a normalized position in 0–1 onto
 * frame indexes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TellaDor.Exceptions;
using TellaDor.Services.Registry;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Replay
{
    public class SceneReplayService : MonoService, ISceneReplayService
    {
        private const string logTag = "SceneReplayService";
        public const string ReplayFilePathVariable = "ReplayFilePath";
        public const string TelemetryFilePathVariable = "TelemetryFilePath";

        private IGameObjectCreationService spawner;
        private IContextService context;
        private IOrchestrator orchestrator;
        private IErrorHandler errorHandler;
        private DiContainer container;

        /// <summary>
        /// Replay objects reported by the spawner and not yet claimed by a recorded object.
        /// </summary>
        private readonly List<GameObject> spawned = new List<GameObject>();
        private readonly List<ReplayPlayController> controllers = new List<ReplayPlayController>();
        /// <summary>
        /// Seconds per recorded frame, from the file header.
        /// </summary>
        private float deltaTime;

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;
        public event Action OnGraphicVehicleReplay;
        public event Action<float> OnReplayProgress;

        public int CurrentReplayIndex { get; private set; }
        public int LastReplayIndex { get; private set; }
        /// <summary>
        /// For example, with deltaTime 0.02, frame 150 is 3 seconds.
        /// </summary>
        public float CurrentReplayTime => CurrentReplayIndex * deltaTime;
        public float LastReplayTime => LastReplayIndex * deltaTime;
        /// <summary>
        /// A single-frame recording gives 0 rather than dividing by zero.
        /// </summary>
        public float CurrentReplayNormalized => LastReplayIndex > 0 ? (float)CurrentReplayIndex / LastReplayIndex : 0f;
        public bool IsPlaying { get; private set; }
        public List<GameObject> GraphicVehicles { get; private set; }

        [Inject]
        private void Resolve(IGameObjectCreationService spawner, IContextService context, IOrchestrator orchestrator, IErrorHandler errorHandler, DiContainer container)
        {
            this.spawner = spawner;
            this.context = context;
            this.orchestrator = orchestrator;
            this.errorHandler = errorHandler;
            this.container = container;
            // Both subscriptions last until FinalizeInScene.
            spawner.OnReplayGameObjectSpawn += OnReplayGameObjectSpawn;
            orchestrator.OnLoadComplete += OnLoadComplete;
        }

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            string path = RecordingPath();
            ReplayFileManager file = null;
            try
            {
                // FileNotFoundException is an IOException, so a missing file reaches the same
                // handler as read failures.
                if (!ReplayFileManager.Exists(path))
                {
                    throw new FileNotFoundException("There is no recording [" + path + "]");
                }

                file = new ReplayFileManager(path);
                LastReplayIndex = file.LastIndex;
                deltaTime = file.DeltaTime;
                Debug.Log(string.Format("{0} Recording [{1}] of {2} {3}: {4} on {5} with {6}, {7} frames", logTag, path, file.Date, file.Time,
                    file.StudentName, file.Scenario, file.VehicleType, LastReplayIndex + 1));
                // LoadObject must read each whole object block before the next tag is read.
                while (file.NextObject(out BinaryReader reader))
                {
                    LoadObject(reader);
                }
            }
            catch (Exception e) when (e is IOException || e is InvalidDataException)
            {
                errorHandler.HandleError(ReplayCodes.FILE, ErrorLevel.ERROR, e.Message);
                OnServiceFailed?.Invoke(this, ReplayCodes.SERVICE, ErrorLevel.ERROR, e.Message);
                return;
            }
            finally
            {
                // Runs on success and on failure.
                file?.Close();
            }

            // Graphic vehicles are the replayed objects with a VehicleMeshDescriptor; objects not
            // found in the scene are left out.
            GraphicVehicles = controllers.Select(c => c.GameObject).Where(go => ObjectUtil.IsNotNull(go) && ObjectUtil.IsNotNull(go.GetComponent<VehicleMeshDescriptor>())).ToList();
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
            OnGraphicVehicleReplay?.Invoke();
        }

        public void OnExerciseEndInScene()
        {
            IsPlaying = false;
            IsServiceReady = false;
        }

        public void FinalizeInScene()
        {
            spawner.OnReplayGameObjectSpawn -= OnReplayGameObjectSpawn;
            orchestrator.OnLoadComplete -= OnLoadComplete;
            controllers.Clear();
            spawned.Clear();
        }

        // The recording that the replay list chose, else the session's; the telemetry goes with it
        private string RecordingPath()
        {
            string path = context.GetVariableValue<string>(ReplayFilePathVariable);
            if (string.IsNullOrEmpty(path))
            {
                string session = context.GetVariableValue<string>("SessionID");
                // Both paths are written back to the context, so a later call returns the same
                // recording path.
                path = StringUtils.AddExtension("Temp/replay_" + session, "smkrz");
                context.SetVariableValue(ReplayFilePathVariable, path);
                context.SetVariableValue(TelemetryFilePathVariable, StringUtils.AddExtension("Temp/telemetry_" + session, "smkt"));
            }
            return path;
        }

        private void LoadObject(BinaryReader reader)
        {
            // Reads the object header after the tag; the recorder blocks are left for
            // ReplayPlayController.
            string prefab = reader.ReadString();
            int id = reader.ReadInt32();
            string name = reader.ReadString();
            bool pi = reader.ReadBoolean();

            // An empty prefab means a scene object found by instance ID; otherwise a spawned
            // instance of the prefab.
            GameObject go = string.IsNullOrEmpty(prefab) ? SceneObject(id) : CreatedObject(prefab);
            if (ObjectUtil.IsNull(go))
            {
                // A missing object still gets a controller, so its recorder blocks are consumed
                // and the reader stays aligned.
                Debug.LogWarning(logTag + " The recorded object " + name + " (" + id + ") is not in the scene");
            }
            else if (ObjectUtil.IsNotNull(go.GetComponent<RegistrableIdentity>()))
            {
                // Copying the recorded ID onto the object lets GetReplayObjectById find spawned
                // objects by the ID they had when recorded.
                go.GetComponent<RegistrableIdentity>().InstanceID = id;
            }

            ReplayPlayController controller = new ReplayPlayController(go, reader, container, LastReplayIndex);
            controllers.Add(controller);
            if (ObjectUtil.IsNotNull(go))
            {
                Debug.Log(string.Format("{0} {1}{2}: {3}", logTag, go.name, pi ? " (PI)" : "", string.Join(", ", controller.Recorders)));
            }
        }

        private GameObject SceneObject(int id)
        {
            // Searches the loaded RegistrableIdentity components; the first with the ID wins.
            RegistrableIdentity identity = FindObjectsOfType<RegistrableIdentity>().FirstOrDefault(it => it.InstanceID == id);
            return ObjectUtil.IsNotNull(identity) ? identity.gameObject : null;
        }

        // The object of the prefab that the exercise created and no recorded object has yet, else a new one
        private GameObject CreatedObject(string prefab)
        {
            // Claimed objects are removed from spawned, so two recorded objects of one prefab get
            // two different instances.
            GameObject go = spawned.FirstOrDefault(s => ObjectUtil.IsNotNull(s) && s.GetComponent<ReplayIdentity>().prefabName == prefab);
            if (ObjectUtil.IsNull(go))
            {
                try
                {
                    // The second lookup finds the new object only if the spawner's spawn event has
                    // added it to spawned by then; an unknown prefab throws KeyNotFoundException
                    // and yields null.
                    spawner.GetEntity(prefab, entity => spawner.Create(entity));
                }
                catch (KeyNotFoundException e)
                {
                    Debug.LogWarning(logTag + " " + e.Message);
                    return null;
                }
                go = spawned.FirstOrDefault(s => ObjectUtil.IsNotNull(s) && s.GetComponent<ReplayIdentity>().prefabName == prefab);
            }
            spawned.Remove(go);
            return go;
        }

        private void OnReplayGameObjectSpawn(GameObject go)
        {
            // Only replay objects are kept for claiming.
            if (GameObjectUtils.IsReplayObject(go))
            {
                spawned.Add(go);
            }
        }

        private void OnLoadComplete()
        {
            foreach (ReplayPlayController controller in controllers)
            {
                // Every player finishes initialization before playback starts.
                controller.Players.ForEach(player => player.FinishInitialization());
            }
            StartReplay(0f);
        }

        private void FixedUpdate()
        {
            if (!IsPlaying)
            {
                return;
            }

            Play(CurrentReplayIndex);
            // Logs every round(1/deltaTime) frames, and always at the last frame; deltaTime 0.02
            // logs every 50 frames. A zero deltaTime logs only the last frame.
            if (deltaTime > 0f && CurrentReplayIndex % Mathf.Max(1, Mathf.RoundToInt(1f / deltaTime)) == 0 || CurrentReplayIndex == LastReplayIndex)
            {
                LogFrame();
            }

            // The last frame is played before stopping, and the index never advances past
            // LastReplayIndex. OnReplayProgress fires only here, with 1, or 0 for a single-frame
            // recording.
            if (CurrentReplayIndex >= LastReplayIndex)
            {
                IsPlaying = false;
                Debug.Log(string.Format("{0} The recording ends at frame {1}", logTag, CurrentReplayIndex));
                OnReplayProgress?.Invoke(CurrentReplayNormalized);
                return;
            }
            CurrentReplayIndex++;
        }

        private void Play(int index)
        {
            controllers.ForEach(controller => controller.Play(index));
        }

        private void LogFrame()
        {
            // The objects that the recording moves or changes: what their players restore
            foreach (ReplayPlayController controller in controllers)
            {
                // Pairs each player with its recorder ID by position, which holds because Players
                // and Recorders are filled together. Players with one frame or fewer are left out,
                // since they never change.
                IEnumerable<string> restored = controller.Players.Select((player, i) => new { player, id = controller.Recorders[i] })
                    .Where(p => p.player.RecordedFrames > 1).Select(p => p.id + " " + p.player.Describe(CurrentReplayIndex));
                if (restored.Any())
                {
                    // Invariant culture keeps the seconds' decimal point the same on every
                    // machine.
                    Debug.Log(string.Format(CultureInfo.InvariantCulture, "{0} Frame {1}/{2} ({3:F2} s) {4}: {5}", logTag, CurrentReplayIndex,
                        LastReplayIndex, CurrentReplayTime, controller.GameObject.name, string.Join(", ", restored)));
                }
            }
        }

        /// <summary>
        /// Matches the instance ID set during loading; returns null when no replayed object has it.
        /// </summary>
        public GameObject GetReplayObjectById(int id)
        {
            ReplayPlayController controller = controllers.FirstOrDefault(c => ObjectUtil.IsNotNull(c.GameObject)
                && ObjectUtil.IsNotNull(c.GameObject.GetComponent<RegistrableIdentity>()) && c.GameObject.GetComponent<RegistrableIdentity>().InstanceID == id);
            return controller?.GameObject;
        }

        /// <summary>
        /// The chosen frame is played on the next FixedUpdate.
        /// </summary>
        public void StartReplay(float normalizedPosition)
        {
            CurrentReplayIndex = Index(normalizedPosition);
            IsPlaying = true;
            controllers.ForEach(controller => controller.Players.ForEach(player => player.Unpause()));
        }

        public void PauseReplay()
        {
            IsPlaying = false;
            controllers.ForEach(controller => controller.Players.ForEach(player => player.Pause()));
        }

        /// <summary>
        /// Unlike PauseReplay, the players are not paused.
        /// </summary>
        public void StopReplay()
        {
            IsPlaying = false;
        }

        /// <summary>
        /// Plays the target frame at once, even while paused, without changing IsPlaying.
        /// </summary>
        public void RewindToIndex(float normalizedPosition)
        {
            CurrentReplayIndex = Index(normalizedPosition);
            Play(CurrentReplayIndex);
        }

        /// <summary>
        /// Returns the seconds at the frame the slider position maps to.
        /// </summary>
        public float GetRealTimeCurrentPositionSlider(float normalizedPosition)
        {
            return Index(normalizedPosition) * deltaTime;
        }

        private int Index(float normalizedPosition)
        {
            // For example, with LastReplayIndex 200, 0.5 maps to frame 100 and 1.3 clamps to 200.
            return Mathf.Clamp(Mathf.RoundToInt(normalizedPosition * LastReplayIndex), 0, LastReplayIndex);
        }
    }
}
