/*
 * Instantiates the exercise's item prefab from Resources/Exercises/<id> through the Zenject
 * container, so the items receive their injections, and destroys them on Dispose. The id comes
 * from the configuration plugin: the template id when a configuration has a template, otherwise
 * the EXERCISE_ID parameter. A missing id or prefab is only logged, and the plugin still reports
 * itself initialized. If the configuration plugin has not initialized yet, its parameters are
 * empty, so no items load.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public class ExerciseInstantiatorPlugin : BaseOrchestratorPlugin, IExerciseInstantiatorPlugin
    {
        private const string ExerciseIdParam = "EXERCISE_ID";
        private const string ExercisesFolder = "Exercises/";

        [Inject] private DiContainer container;
        [Inject] private IExerciseConfigurationPlugin exercisePlugin;

        private readonly List<GameObject> items = new List<GameObject>();

        public override void Initialize(HUD.IHUDMessage progressMessage)
        {
            base.Initialize(progressMessage);

            string exerciseId = GetExerciseId();
            GameObject prefab = string.IsNullOrEmpty(exerciseId) ? null : Resources.Load<GameObject>(ExercisesFolder + exerciseId);

            if (prefab != null)
            {
                PrintProgress("Items of " + exerciseId);
                GameObject exerciseItems = container.InstantiatePrefab(prefab);
                // Naming the instance after its prefab drops the '(Clone)' suffix that Unity adds.
                exerciseItems.name = prefab.name;
                items.Add(exerciseItems);
            }
            else
            {
                Log("No items for the exercise " + exerciseId);
            }

            Initialized();
        }

        private string GetExerciseId()
        {
            if (exercisePlugin.ExerciseConfiguration != null && exercisePlugin.ExerciseConfiguration.ExerciseTemplate != null)
            {
                return exercisePlugin.ExerciseConfiguration.ExerciseTemplate.Id;
            }

            // TryGetValue leaves exerciseId null when the parameter is absent, which the caller
            // treats as no exercise.
            exercisePlugin.ExerciseParams.TryGetValue(ExerciseIdParam, out string exerciseId);
            return exerciseId;
        }

        public override void Dispose()
        {
            foreach (GameObject item in items)
            {
                // Items already destroyed elsewhere compare equal to null in Unity and are
                // skipped.
                if (item != null)
                {
                    Object.Destroy(item);
                }
            }
            // Clearing the list keeps a later Dispose from touching the same objects again.
            items.Clear();
            Disposed();
        }
    }
}
