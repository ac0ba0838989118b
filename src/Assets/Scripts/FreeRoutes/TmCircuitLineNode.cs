using UnityEngine;
using Zenject;

namespace RouteCreator
{
    /// <summary>A node of a route in the training manager's editor, made at a point with its index and its route's.</summary>
    public class TmCircuitLineNode : MonoBehaviour
    {
        public class NodeFactory : PlaceholderFactory<Vector3, int, int, TmCircuitLineNode> { }
    }
}
