/*
 * Serializable line description: floor points, a width, and a colour that defaults to white.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RouteCreator
{
    [System.Serializable]
    public class LineData
    {
        public List<Vector3> floorPoints = new List<Vector3>();
        public float LineWidth;
        public Color LineColor = Color.white;
    }
}
