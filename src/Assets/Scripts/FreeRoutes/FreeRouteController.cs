using UnityEngine;
using Zenject;

namespace RouteCreator
{
    /// <summary>A free route in the training manager's editor, started at a point.</summary>
    public class FreeRouteController
    {
        public class FreeRouteFactory : PlaceholderFactory<Vector3, FreeRouteController> { }
    }
}
