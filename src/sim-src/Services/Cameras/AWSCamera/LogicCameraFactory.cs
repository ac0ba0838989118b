/*
 * Builds logic cameras for the container. Each Create instantiates the bound template prefab
 * through Zenject, passing the setting, the camera options and the VR service's current VR flag as
 * extra arguments. It takes the ILogicCamera component from the result, then lets an FsmInjector
 * on that object, if there is one, inject its FSM actions.
 */
using TellaDor.Services.VR;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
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
