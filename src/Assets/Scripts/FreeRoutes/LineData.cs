using System.Collections.Generic;
using UnityEngine;

namespace RouteCreator
{
    /// <summary>A circuit line as the author drew it: its points on the floor, its width and its colour.</summary>
    [System.Serializable]
    public class LineData
    {
        public List<Vector3> floorPoints = new List<Vector3>();
        public float LineWidth;
        public Color LineColor = Color.white;
    }
}
