using TellaDor.Services.VR;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// Creates a logic camera from the logic camera template of the scene's context, injected with the setting it
    /// renders with, the exercise's camera parameters and whether the simulator runs in virtual reality.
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
            return _container.InstantiatePrefabForComponent<ILogicCamera>(_logicCameraTemplate, new object[] { setting, camParams, _vrService.IsVR() });
        }
    }
}
