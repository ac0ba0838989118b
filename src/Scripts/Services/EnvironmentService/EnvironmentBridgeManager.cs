/*
 * Base for bridge managers that receive the shared environment configuration and a transform,
 * apply a time of day, and announce once that they are ready. Initialize stores both. When a
 * scenery service is injected and is not ready yet, Initialize waits for its ready event. That
 * handler unsubscribes itself and then, by default, sends the bridge-ready signal. SendBridgeReady
 * sets IsBridgeReady and raises OnBridgeReady at most once per instance. With no scenery service,
 * or one that is already ready, the base never signals, so the subclass must call SendBridgeReady
 * itself.
 */
using System;
using TellaDor.Configuration;
using TellaDor.Services.SceneryService;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.EnvironmentService
{
    public abstract class EnvironmentBridgeManager : IEnvironmentBridgeManager
    {
        protected IConfiguration _configuration;
        protected EnvironmentConfigurationParams _environmentConfiguration;
        protected Transform _transform;

        [InjectOptional] private ISceneryService _sceneryService;

        public bool IsBridgeReady { get; private set; }
        public event Action<IEnvironmentBridgeManager> OnBridgeReady;

        protected EnvironmentBridgeManager(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        public virtual void Initialize(EnvironmentConfigurationParams environmentConfiguration, Transform transform)
        {
            _environmentConfiguration = environmentConfiguration;
            _transform = transform;
            if (_sceneryService != null && !_sceneryService.IsServiceReady)
            {
                _sceneryService.OnServiceReady += SceneryServiceReady;
            }
        }

        private void SceneryServiceReady(IService service)
        {
            service.OnServiceReady -= SceneryServiceReady;
            OnSceneryServiceReady(service);
        }

        protected virtual void OnSceneryServiceReady(IService service)
        {
            SendBridgeReady();
        }

        protected void SendBridgeReady()
        {
            if (IsBridgeReady)
            {
                return;
            }

            IsBridgeReady = true;
            OnBridgeReady?.Invoke(this);
        }

        public abstract void Apply(EnvironmentParams.TDaytime daytime);

        public virtual void SetActive(bool isOn)
        {
        }
    }
}
