using UnityEngine;
using Zenject;

namespace RouteCreator
{
    /// <summary>The object that draws a free route in the training manager's editor.</summary>
    public class FreeRouteLineRenderer : MonoBehaviour
    {
        public class FreeRouteLineRendererFactory : PlaceholderFactory<FreeRouteLineRenderer> { }
    }
}
