/*
 * A component exposing its LineRenderer to CircuitLineController, with a Zenject factory for new
 * instances.
 */
using UnityEngine;
using Zenject;

namespace RouteCreator
{
    public class CircuitLineRenderer : MonoBehaviour
    {
        public class CircuitLineRendererFactory : PlaceholderFactory<CircuitLineRenderer> { }

        public LineRenderer _unityEngineLineRender;
    }
}
