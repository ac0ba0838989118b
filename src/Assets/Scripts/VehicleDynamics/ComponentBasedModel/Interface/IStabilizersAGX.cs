/*
 * Sets the left and right stabilizer inputs and reports those inputs, the position ratios and
 * whether they are moving.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public interface IStabilizersAGX 
    {
        void SetLeftInput(float value);
        void SetRightInput(float value);
        float LeftInput { get; }
        float RightInput { get; }
        float LeftPositionRatio { get; }
        float RightPositionRatio { get; }
        bool IsMoving();
    }
}
