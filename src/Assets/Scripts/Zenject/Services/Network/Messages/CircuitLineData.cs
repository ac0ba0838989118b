using UnityEngine;

namespace TellaDor.Services.Network.Messages
{
    /// <summary>A circuit line as the simulator sends it to the instructor: the points of its path, its width and colour.</summary>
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
