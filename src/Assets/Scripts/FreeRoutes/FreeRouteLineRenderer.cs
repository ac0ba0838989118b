/*
 * Declares only a Zenject factory for FreeRouteLineRenderer components.
 */
using UnityEngine;
using Zenject;

namespace RouteCreator
{
    public class FreeRouteLineRenderer : MonoBehaviour
    {
        public class FreeRouteLineRendererFactory : PlaceholderFactory<FreeRouteLineRenderer> { }
    }
}
