using UnityEngine;

namespace RouteCreator
{
    /// <summary>Runs the exercise's free routes in the simulation.</summary>
    public class FreeRouteRuntimeManager : MonoBehaviour
    {
    }
}
