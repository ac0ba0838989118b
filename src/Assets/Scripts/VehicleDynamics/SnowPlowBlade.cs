using UnityEngine;

namespace VehicleDynamics
{
    // A blade of the snow plough: its turn, and the snow that it clears as it goes on the ground
    public class SnowPlowBlade : IBlade
    {
        public float MaxTurn;
        public float TurnInput { get; set; }
        public float TurnPercentage => Mathf.Abs(Turn) / MaxTurn;
        public float TurnSpeed { get; set; }
        public float Turn { get; set; }
        public float TurnFromMinimum => Turn + MaxTurn;
        public float Range { get; set; }
        public float AffectedArea => Range * Mathf.Cos(Turn * Mathf.Deg2Rad);
        public float AffectedHeight { get; set; }
        public float RemovingRate { get; set; }
        public float SnowRemovedAccumulated { get; set; }
        public float ThrowingDistance { get; set; }
        public Bounds LocalBounds => new Bounds(Vector3.zero, new Vector3(AffectedArea, AffectedHeight, 0.2f));
        public Vector3 LimitPosition { get; set; }
    }
}
