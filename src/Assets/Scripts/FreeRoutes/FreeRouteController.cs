/*
 * Declares only a Zenject factory that builds a FreeRouteController from a Vector3.
 */
using UnityEngine;
using Zenject;

namespace RouteCreator
{
    public class FreeRouteController
    {
        public class FreeRouteFactory : PlaceholderFactory<Vector3, FreeRouteController> { }
    }
}
