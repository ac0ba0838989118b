/*
 * Models a snow plow of the wedge or plow type with left and right blades. It covers lift input
 * and readings, floating mode, hydraulic failure and blade control. It also exposes force, drag
 * and an attached salt spreader.
 */
using System;
using UnityEngine;

namespace VehicleDynamics {
    /// <summary>
    /// Selects the blade layout that ISnowPlow reports through Type.
    /// </summary>
    public enum SnowPlowType {
        Wedge = 0,
        Plow = 1
    }

    public interface ISnowPlow {
        SnowPlowType Type { get; }
        Vector3 Position { get; }
        Vector3 Forward { get; }
        IBlade LeftBlade { get; }
        IBlade RightBlade { get; }
        float LiftInput { get; }
        float LiftPercentage { get; }
        float LiftSpeed { get; }
        float Lift { get; }
        float LiftFromMinimum { get; }
        float Range { get; }
        void SetFloatingMode(bool isInFloatingMode);
        bool IsInFloatingMode { get; }

        float Force { get; }
        float DragCoefficient { get; }

        void SetSnowHeight(float snowHeight);
        ISaltSpreader SaltSpreader { get; }
        void SetLiftInput(float lift);
        /// <summary>
        /// The left and right turn inputs are passed together in one call.
        /// </summary>
        void SetTurnInput(float left, float right);

        void SetHydraulicFailure(bool isFailure);
        bool IsHydraulicFailure { get; }

        void EnableBladeControl(bool bladeControlEnabled);
        bool BladeControlEnabled { get; }
        event Action OnChangeBladeMode;
    }
}
