/*
 * Drives the left and right stabilizers by input and reports their positions, position ratios,
 * current inputs and whether they are moving.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public interface IStabilizers 
    {
        void SetLeftInput(float input);
        void SetRightInput(float input);
        Vector3 LeftPosition { get; }
        Vector3 RightPosition { get; }
        float LeftPositionRatio { get; }
        float RightPositionRatio { get; }
        float LefttInput { get; }
        float RightInput { get; }
        bool IsMoving();
    }
}
