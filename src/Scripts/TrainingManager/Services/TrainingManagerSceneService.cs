/*
 * Runs an exercise's scripted side in a scene. InitializeInScene builds a new MojoManager and
 * initializes the injected steps that apply to the exercise, in their order. Once the orchestrator
 * is ready, Tick runs the scripts' Start method once and updates the active steps each frame; from
 * the frame after no script is running, it also feeds inside-or-outside state to active smart
 * triggers. Reboot restarts the scripts, and FinalizeInScene or OnExerciseEndInScene drop the
 * MojoManager, after which Tick does nothing. The service also gives per-exercise media folders,
 * audio playback and goal progress.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MojoSharp;
using MojoSharp.SmartObjects;
using TellaDor.TrainingManager;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.TrainingManager
{
    public class TrainingManagerSceneService : ITrainingManagerSceneService, ITickable
    {
        private const string LogTag = "[TrainingManager]";
        /// <summary>
        /// The method run through MojoManager.Execute on the first ready Tick and again right after
        /// each Reboot.
        /// </summary>
        public const string StartMethod = "Start";

        [Inject] private DiContainer container;
        [Inject] private IOrchestrator orchestrator;
        [Inject] private List<BaseTrainingManagerStep> steps;
        /// <summary>
        /// Both may be unbound: without the helper Tick never updates triggers, and without prefabs
        /// the Prefabs property is null.
        /// </summary>
        [InjectOptional] private IIsInsideTriggerHelper isInsideTriggerHelper;
        [InjectOptional] private TrainingManagerPrefabs prefabs;

        private IExerciseConfiguration exercise;
        private readonly List<BaseTrainingManagerStep> activeSteps = new List<BaseTrainingManagerStep>();
        private readonly Dictionary<string, string> reportVariables = new Dictionary<string, string>();
        /// <summary>
        /// One Objective per goal, created on first request; finalizing clears neither this nor the
        /// report variables.
        /// </summary>
        private readonly Dictionary<TMGoal, Objective> objectives = new Dictionary<TMGoal, Objective>();
        private TrainingManagerAudioManager audioManager;
        /// <summary>
        /// Set on the first ready Tick and never reset, so Tick runs Start once per service
        /// instance.
        /// </summary>
        private bool started;
        /// <summary>
        /// Stays -1 until the first Tick on which no scene object is running; it is set once and
        /// not reset by Reboot.
        /// </summary>
        private int startFrame = -1;

        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;
        public event Action OnExerciseEnded;

        public string ServiceName => GetType().ToString();
        public bool IsServiceReady { get; private set; }
        public string ParsingErrors { get; set; } = string.Empty;
        public List<IDitch> Ditches { get; } = new List<IDitch>();
        public MojoManager MojoManager { get; private set; }
        public TrainingManagerPrefabs Prefabs => prefabs;

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            exercise = exerciseConfiguration;
            // A MojoManager is made even without a template, so Tick still runs Start on an empty
            // context.
            MojoManager = new MojoManager(container);
            // May find none; LoadAudioClip then logs an error, while playing and stopping do
            // nothing.
            audioManager = UnityEngine.Object.FindObjectOfType<TrainingManagerAudioManager>();
            if (exercise?.ExerciseTemplate != null)
            {
                // Steps are kept only when ShouldAddStep accepts the exercise, in ascending
                // GetOrder, and that order is also their Update and FinalizeInScene order.
                foreach (BaseTrainingManagerStep step in steps.Where(step => step.ShouldAddStep(exercise)).OrderBy(step => step.GetOrder()))
                {
                    step.InitializeInScene(exercise);
                    activeSteps.Add(step);
                }
                Debug.Log(LogTag + " Exercise " + exercise.ExerciseTemplate.Id + ": " + MojoManager.Context.getSceneObjects.Count + " scripted items");
            }
            // Ready is reported whether or not the exercise had a template.
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public void Tick()
        {
            // Covers both before InitializeInScene and after teardown, when MojoManager is null.
            if (MojoManager == null || !orchestrator.OrchestratorReady)
            {
                return;
            }
            // Start runs on the first ready frame, before any step's first Update.
            if (!started)
            {
                started = true;
                MojoManager.Execute(StartMethod);
            }
            foreach (BaseTrainingManagerStep step in activeSteps)
            {
                step.Update();
            }
            // The zones fire from the frame after the Start scripts have run (their calls on the main thread too), as
            // Unity's first trigger events come after Start
            if (startFrame < 0 && !MojoManager.Context.getSceneObjects.Values.Any(item => item.IsRunning))
            {
                // If the scripts finish on frame 120, startFrame becomes 120.
                startFrame = Time.frameCount;
            }
            // The capture frame itself is skipped: with startFrame 120, triggers are first updated
            // on frame 121.
            if (isInsideTriggerHelper == null || startFrame < 0 || Time.frameCount == startFrame)
            {
                return;
            }
            foreach (KeyValuePair<string, SmartObject> item in MojoManager.Context.getSceneObjects)
            {
                // Triggers whose parent object is inactive in the hierarchy keep their last inside
                // state; the scene-object key is what the helper is queried with.
                if (item.Value is SmartTrigger trigger && trigger.ParentObject.activeInHierarchy)
                {
                    trigger.SetInside(isInsideTriggerHelper.IsInsideTrigger(item.Key));
                }
            }
        }

        /// <summary>
        /// Needs a live MojoManager, so only between InitializeInScene and teardown.
        /// </summary>
        public void AddSmartObject(SmartObject smartObject) => MojoManager.Add(smartObject);

        /// <summary>
        /// The folders sit under the project's data path as TrainingManager/&lt;template id&gt;,
        /// e.g. TrainingManager/Ex1/Audio; the exercise must have a template.
        /// </summary>
        public string GetExerciseFolder() => Path.Combine(Application.dataPath, "TrainingManager", exercise.ExerciseTemplate.Id);
        public string AudioPathRoot() => Path.Combine(GetExerciseFolder(), "Audio");
        public string VideoPathRoot() => Path.Combine(GetExerciseFolder(), "Video");
        public string GifPathRoot() => Path.Combine(GetExerciseFolder(), "Gif");

        public void LoadAudioClip(string audioId, string path)
        {
            if (audioManager == null)
            {
                Debug.LogError(LogTag + " The scene has no audio manager: audio " + audioId + " is not loaded");
                return;
            }
            audioManager.LoadAudioClip(audioId, path);
        }

        public void PlayAudioClip(string audioId)
        {
            Debug.Log(LogTag + " Playing audio " + audioId);
            audioManager?.PlayAudioClip(audioId);
        }

        public void StopAudioClip() => audioManager?.StopAudioClip();

        /// <summary>
        /// Returns the live dictionary, so callers' changes persist for the service's lifetime.
        /// </summary>
        public Dictionary<string, string> GetReportVariables() => reportVariables;

        /// <summary>
        /// TMGoal does not override equality, so goals are keyed by instance: two separate TMGoal
        /// objects get separate objectives.
        /// </summary>
        public Objective GetObjective(TMGoal goal)
        {
            if (!objectives.TryGetValue(goal, out Objective objective))
            {
                objectives[goal] = objective = new Objective();
            }
            return objective;
        }

        /// <summary>
        /// Start runs right away rather than on the next Tick, and startFrame keeps its first
        /// value.
        /// </summary>
        public void Reboot()
        {
            Debug.Log(LogTag + " Rebooting the exercise's scripts");
            MojoManager.Reboot();
            MojoManager.Execute(StartMethod);
        }

        /// <summary>
        /// Steps are finalized in their initialization order before the list is cleared and the
        /// scripts destroyed; only IsServiceReady drops, and Ditches, objectives and report
        /// variables stay.
        /// </summary>
        public void FinalizeInScene()
        {
            foreach (BaseTrainingManagerStep step in activeSteps)
            {
                step.FinalizeInScene();
            }
            activeSteps.Clear();
            MojoManager?.Destroy();
            MojoManager = null;
            IsServiceReady = false;
        }

        /// <summary>
        /// Ends only the scripts: steps stay in the list and IsServiceReady stays true, but Tick
        /// returns early from now on, so steps stop updating.
        /// </summary>
        public void OnExerciseEndInScene()
        {
            MojoManager?.Destroy();
            MojoManager = null;
        }
    }
}
