using UnityEngine;
using Zenject;

namespace RouteCreator
{
    /// <summary>The object that draws a circuit line.</summary>
    public class CircuitLineRenderer : MonoBehaviour
    {
        public class CircuitLineRendererFactory : PlaceholderFactory<CircuitLineRenderer> { }

        public LineRenderer _unityEngineLineRender;
    }
}
