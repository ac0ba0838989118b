/*
 * Declares only a Zenject factory that builds a FreeRouteNode from a Vector3 and two ints.
 */
using UnityEngine;
using Zenject;

namespace RouteCreator
{
    public class FreeRouteNode : MonoBehaviour
    {
        public class NodeFactory : PlaceholderFactory<Vector3, int, int, FreeRouteNode> { }
    }
}
