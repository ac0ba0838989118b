/*
 * A MonoBehaviour with no members of its own.
 */
using UnityEngine;

namespace RouteCreator
{
    public class FreeRouteRuntimeManager : MonoBehaviour
    {
    }
}
