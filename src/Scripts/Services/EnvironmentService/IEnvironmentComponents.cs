/*
 * Exposes the environment-events and deformable-surface objects of a scene; either one may be
 * null.
 */
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public interface IEnvironmentComponents
    {
        GameObject EnvironmentEvents { get; }
        GameObject DeformableSurface { get; }
        DeformableSurfaceEnvironment DeformableSurfaceEnvironment { get; }
    }
}
