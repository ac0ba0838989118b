/*
 * Initializes the scene services one at a time in the order set by the injected
 * initializationOrder list of interface types. LoadServicesMap maps each listed interface to the
 * first injected service implementing it. InitNextService advances currentLoadingServiceIndex,
 * subscribes to the service's ready and failed events and starts it. OnServiceReady continues
 * after a delay until Finished is true. A failure or a missing mapping reports Failed and stops
 * the chain. The finalize methods walk the order in reverse, and Reboot runs rebootable services
 * in forward order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zenject;
using UnityEngine;

namespace TellaDor.Services.Orchestrator.Plugins {
    public class ServicesLoaderPlugin : BaseOrchestratorPlugin, IServicesLoaderPlugin {
        [Inject] List<ISceneService> sceneServices;

        [Inject] IExerciseConfigurationPlugin configurationPlugin;
        [Inject(Id = "initializationOrder")] List<Type> initializationOrder;

        private const string LOG_CAT = "SMKServicesLoader";

        private Dictionary<Type, ISceneService> servicesMap = new Dictionary<Type, ISceneService>();
        /// <summary>
        /// Starts at -1 so the first pre-increment selects index 0; afterwards it holds the index
        /// of the service currently initializing.
        /// </summary>
        private int currentLoadingServiceIndex = -1;

        public override void Initialize(HUD.IHUDMessage progressMessage) {
            base.Initialize(progressMessage);

            LoadServicesMap(sceneServices);

            InitNextService();
        }

        private void LoadServicesMap(List<ISceneService> sceneServices) {
            foreach (ISceneService service in sceneServices)
                foreach (Type interfaceType in service.GetType().GetInterfaces())
                    if (initializationOrder.Contains(interfaceType) && !servicesMap.ContainsKey(interfaceType)) {
                        Log("Map [" + interfaceType + "] -> [" + service + "]");
                        servicesMap.Add(interfaceType, service);
                    }
        }

        private void InitNextService() {
            // Each call moves one step forward. ContinueInitialization checks Finished before
            // calling again, so after the last service it reports initialized instead. With 3
            // entries, the indices used are 0, 1 and 2.
            if (servicesMap.TryGetValue(initializationOrder[++currentLoadingServiceIndex], out ISceneService serviceToLoad) && serviceToLoad != null) {
                PrintProgress(serviceToLoad.GetType().ToString());
                serviceToLoad.OnServiceReady += OnServiceReady;
                serviceToLoad.OnServiceFailed += OnServiceFailed;
                serviceToLoad.InitializeInScene(configurationPlugin.ExerciseConfiguration);
            } else {
                string msg = serviceToLoad == null
                    ? string.Format("Service {0} is null", currentLoadingServiceIndex)
                    : string.Format("Service [{0}] not found", initializationOrder[currentLoadingServiceIndex]);

                this.Failed((int)TellaDorOrchestratorErrorCodes.ErrorInServiceInitialization, msg);
            }
        }

        private void OnServiceReady(IService service) {
            this.Log(string.Format("Service:[{0}] initialization completed in Scene ({1}/{2})", service.GetType(), (currentLoadingServiceIndex + 1), servicesMap.Count));
            // Unsubscribing here means a later event from the same service cannot restart the
            // continuation.
            service.OnServiceReady -= OnServiceReady;
            service.OnServiceFailed -= OnServiceFailed;
            DoDelay("Loaded: " + service.GetType(), ContinueInitialization);
        }

        void ContinueInitialization() {
            if (Finished()) {
                Initialized();
            }
            else {
                InitNextService();
            }
        }

        private void OnServiceFailed(IService service, int groupcode, int errorcode, string reason) {
            // Failure unsubscribes both handlers too, so a service that fails cannot later advance
            // the chain.
            service.OnServiceReady -= OnServiceReady;
            service.OnServiceFailed -= OnServiceFailed;
            this.Failed((int)TellaDorOrchestratorErrorCodes.ErrorInServiceInitialization, reason);
        }

        private bool Finished() {
            // For example, with 3 entries and index 2, 2+1 >= 3, so the chain is finished.
            return (currentLoadingServiceIndex + 1) >= initializationOrder.Count;
        }

        public override void Dispose() {
            // The map and service list are dropped here, so FinalizeInScene, FinalizeInExercise
            // and Reboot need to be called before Dispose.
            servicesMap.Clear();
            servicesMap = null;
            sceneServices.Clear();
            sceneServices = null;
            Disposed();
        }

        public void FinalizeInScene() {
            // Walks back from the service reached so far down to 0. Only services that were
            // started are finalized, in reverse order of initialization. At -1 the loop does not
            // run.
            for (int i = Math.Min(currentLoadingServiceIndex, initializationOrder.Count - 1); i >= 0; i--)
                if (servicesMap.TryGetValue(initializationOrder[i], out ISceneService serviceToFinalize)) {
                    Debug.Log("SMKServicesLoaderGo to FinalizeInScene: " + serviceToFinalize.ServiceName + "( " + i + " )");
                    serviceToFinalize.FinalizeInScene();
                }
        }

        public void FinalizeInExercise() {
            // Unlike FinalizeInScene, this notifies every mapped service, in reverse order,
            // whatever the loading progress.
            for (int i = initializationOrder.Count - 1; i >= 0; i--)
                if (servicesMap.TryGetValue(initializationOrder[i], out ISceneService serviceToFinalize))
                    serviceToFinalize.OnExerciseEndInScene();
        }

        public IEnumerator Reboot() {
            // Only rebootable services are kept, sorted by their interface's position in
            // initializationOrder. The sequence is lazy, so each Reboot is requested only after
            // the previous result has been yielded.
            var rebootables = servicesMap.Where(element => initializationOrder.Contains(element.Key))
                .Where(element => element.Value is IRebootable).OrderBy(element => element.Key, new ComparerBySortedArray<Type>(initializationOrder))
                .Select(element => element.Value as IRebootable);

            foreach (var rebootable in rebootables)
            {
                yield return rebootable.Reboot();
            }
        }
    }
}
