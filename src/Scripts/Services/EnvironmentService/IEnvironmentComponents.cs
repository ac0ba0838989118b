using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>The objects that the environment places in the scene (its events, the deformable surface).</summary>
    public interface IEnvironmentComponents
    {
        GameObject EnvironmentEvents { get; }
        GameObject DeformableSurface { get; }
        DeformableSurfaceEnvironment DeformableSurfaceEnvironment { get; }
    }
}
