/*
 * Initializes the injected global services one at a time in list order, waiting for each to report
 * ready or failed before it moves on. InitNextService skips services that are already ready,
 * subscribes to the next one's events and calls its GlobalInitialization. The ready event calls
 * InitNextService again, so a service that reports ready synchronously continues the chain inside
 * its own call. A failure stops the chain and raises OnLoadFailed; when no services are left,
 * OnInitializationComplete fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    public class GlobalOrchestratorFromList
    {
        private const string LOG_CAT = "GlobalOrchestrator";

        [Inject] private List<IGlobalService> globalServices;

        private int currentLoadingServiceIndex = -1;
        /// <summary>
        /// Blocks a second Initialize while a chain is running; it is cleared on completion and on
        /// failure.
        /// </summary>
        private bool initializing;

        public bool AreServiceInitialized { get; private set; }

        public event Action OnInitializationComplete;
        public event Action<int, int, string> OnLoadFailed;

        public void Initialize()
        {
            // A caller that arrives after completion still receives the completion event at once.
            if (AreServiceInitialized)
            {
                OnInitializationComplete?.Invoke();
                return;
            }

            if (initializing)
            {
                return;
            }

            initializing = true;
            // Distinct drops a service that appears more than once in the list, so no service is
            // initialized twice.
            globalServices = globalServices.Distinct().ToList();
            // The index starts at -1 because InitNextService pre-increments it. After a failure,
            // calling Initialize again restarts from the top and skips services that are already
            // ready.
            currentLoadingServiceIndex = -1;
            InitNextService();
        }

        private void InitNextService()
        {
            while (++currentLoadingServiceIndex < globalServices.Count)
            {
                IGlobalService service = globalServices[currentLoadingServiceIndex];
                if (service.IsServiceReady)
                {
                    continue;
                }

                Debug.Log(LOG_CAT + " Initializing " + service.ServiceName + " (" + (currentLoadingServiceIndex + 1) + "/" + globalServices.Count + ")");
                service.OnServiceReady += OnServiceReady;
                service.OnServiceFailed += OnServiceFailed;
                try
                {
                    service.GlobalInitialization();
                }
                catch (Exception e)
                {
                    // An exception from GlobalInitialization is handled like a failure event, with
                    // group code 0 and the exception text as the reason.
                    OnServiceFailed(service, 0, (int)TellaDorOrchestratorErrorCodes.ErrorInServiceInitialization, e.ToString());
                }
                return;
            }

            initializing = false;
            AreServiceInitialized = true;
            Debug.Log(LOG_CAT + " All the global services are initialized");
            OnInitializationComplete?.Invoke();
        }

        private void OnServiceReady(IService service)
        {
            // Unsubscribing before going on keeps a later event from this service from moving the
            // chain forward a second time.
            service.OnServiceReady -= OnServiceReady;
            service.OnServiceFailed -= OnServiceFailed;
            InitNextService();
        }

        private void OnServiceFailed(IService service, int groupCode, int errorCode, string reason)
        {
            service.OnServiceReady -= OnServiceReady;
            service.OnServiceFailed -= OnServiceFailed;
            initializing = false;
            Debug.LogError(LOG_CAT + " Service " + service.ServiceName + " failed (" + groupCode + ", " + errorCode + "): " + reason);
            OnLoadFailed?.Invoke(groupCode, errorCode, reason);
        }
    }
}
