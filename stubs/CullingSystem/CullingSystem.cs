// Stand-in for the occlusion culling system (Core.CullingSystem): its behaviours are scene markers; nothing is culled here.
using UnityEngine;

namespace Core.CullingSystem { internal static class Placeholder { } }

namespace Core.CullingSystem.Behaviours
{
    public abstract class BaseCullingBehaviour : MonoBehaviour { }

    public abstract class BaseVolumeBehaviour : MonoBehaviour { }
}
