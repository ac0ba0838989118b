/*
 * Scene node built through a Zenject factory from a Vector3 and two ints.
 */
using UnityEngine;
using Zenject;

namespace RouteCreator
{
    public class TmCircuitLineNode : MonoBehaviour
    {
        public class NodeFactory : PlaceholderFactory<Vector3, int, int, TmCircuitLineNode> { }
    }
}
