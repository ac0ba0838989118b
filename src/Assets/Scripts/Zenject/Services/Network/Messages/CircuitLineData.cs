/*
 * A line drawn through path points with a width and colour. The constructor holds the given array
 * itself, not a copy.
 */
using UnityEngine;

namespace TellaDor.Services.Network.Messages
{
    public class CircuitLineData
    {
        public Vector3[] pathPoints;
        public float lineWidth;
        public Color lineColor;

        public CircuitLineData(Vector3[] pathPoints, float lineWidth, Color lineColor)
        {
            this.pathPoints = pathPoints;
            this.lineWidth = lineWidth;
            this.lineColor = lineColor;
        }
    }
}
