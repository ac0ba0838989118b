/*
 * Serializable route: info plus node positions; Clear empties the nodes but keeps info.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RouteCreator
{
    [System.Serializable]
    public class Route
    {
        public RouteInfo info = new RouteInfo();
        public List<Vector3> nodes = new List<Vector3>();

        public void Clear()
        {
            nodes.Clear();
        }
    }
}
