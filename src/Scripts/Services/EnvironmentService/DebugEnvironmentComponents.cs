using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>The debug environment places nothing in the scene.</summary>
    public class DebugEnvironmentComponents : IEnvironmentComponents
    {
        public GameObject EnvironmentEvents => null;
        public GameObject DeformableSurface => null;
        public DeformableSurfaceEnvironment DeformableSurfaceEnvironment => null;
    }
}
