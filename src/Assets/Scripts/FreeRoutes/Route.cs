using System.Collections.Generic;
using UnityEngine;

namespace RouteCreator
{
    /// <summary>A route of the exercise: its settings and the points that it goes through, in order.</summary>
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
