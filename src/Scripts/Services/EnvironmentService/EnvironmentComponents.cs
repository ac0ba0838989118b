/*
 * Creates the environment-events prefab and, when enabled, the deformable-surface prefab through
 * the Zenject container during construction, so the new instances get their injections.
 */
using UnityEngine;
using Zenject;

namespace TellaDor.Services.EnvironmentService
{
    public class EnvironmentComponents : IEnvironmentComponents
    {
        public GameObject EnvironmentEvents { get; }
        public GameObject DeformableSurface { get; }
        /// <summary>
        /// Calls GetComponent on each read. Returns null when no surface was created or the surface
        /// lacks the component.
        /// </summary>
        public DeformableSurfaceEnvironment DeformableSurfaceEnvironment => DeformableSurface != null ? DeformableSurface.GetComponent<DeformableSurfaceEnvironment>() : null;

        public EnvironmentComponents(EnvironmentInstaller.Settings settings, DiContainer container)
        {
            if (settings._envEvents != null)
            {
                EnvironmentEvents = container.InstantiatePrefab(settings._envEvents);
            }

            // Needs both the flag and a prefab; a prefab is not created while the flag is off.
            if (settings.hasDeformableSurface && settings._deformableSurface != null)
            {
                DeformableSurface = container.InstantiatePrefab(settings._deformableSurface);
            }
        }
    }
}
