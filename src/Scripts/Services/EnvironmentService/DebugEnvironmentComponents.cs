/*
 * Implements the environment components contract with every member returning null.
 */
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public class DebugEnvironmentComponents : IEnvironmentComponents
    {
        public GameObject EnvironmentEvents => null;
        public GameObject DeformableSurface => null;
        public DeformableSurfaceEnvironment DeformableSurfaceEnvironment => null;
    }
}
