using System;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The environment's event of the deformable surface (the component on its prefab): the snow's thickness, which the
    /// instructor's panel shows; OnEnvEvent tells that the event was enabled or disabled.
    /// </summary>
    public class DeformableSurfaceEnvironment : MonoBehaviour, IEnvironmentEvent
    {
        public ThicknessSnowMode ThicknessSnowDefault;

        public event Action<IEnvironmentEvent, bool> OnEnvEvent;
    }
}
