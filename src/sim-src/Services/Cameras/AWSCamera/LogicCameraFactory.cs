using TellaDor.Services.VR;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// Creates a logic camera from the logic camera template of the scene's context, injected with the setting it
    /// renders with, the exercise's camera parameters and whether the simulator runs in virtual reality; its camera
    /// FSM's actions are injected too.
    /// </summary>
    public class LogicCameraFactory : IFactory<LogicCameraSetting, CamParams, ILogicCamera>
    {
        private readonly DiContainer _container;
        private readonly GameObject _logicCameraTemplate;
        private readonly IGlobalVRService _vrService;

        public LogicCameraFactory(DiContainer container, GameObject logicCameraTemplate, IGlobalVRService vrService)
        {
            _container = container;
            _logicCameraTemplate = logicCameraTemplate;
            _vrService = vrService;
        }

        public ILogicCamera Create(LogicCameraSetting setting, CamParams camParams)
        {
            var logicCamera = _container.InstantiatePrefabForComponent<ILogicCamera>(_logicCameraTemplate, new object[] { setting, camParams, _vrService.IsVR() });
            // The camera FSM's actions get the scene's services, as FsmFactory has the simulator FSM's injected
            ((Component)logicCamera).GetComponent<FsmInjector>()?.InjectFsmActions();
            return logicCamera;
        }
    }
}
