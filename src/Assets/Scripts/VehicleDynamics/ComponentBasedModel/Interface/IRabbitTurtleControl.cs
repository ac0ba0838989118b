/*
 * Defines three contracts for rabbit and turtle modes. The first is a plain mode setter with a
 * current-mode getter. The second is a prioritized variant whose extra flag marks automatic
 * changes. The third is a controller with a toggle, explicit setters and a change event.
 */
using System;

namespace VehicleDynamics {

    public interface IRabbitTurtleControl
    {
        void SetMode(RabbitTurtleControl.Mode newMode);
        RabbitTurtleControl.Mode CurrentMode { get; }
    }

    public interface IRabbitTurtleControlPrioritized : IRabbitTurtleControl {
        void SetMode(RabbitTurtleControl.Mode newMode, bool automatic);
    }

    public interface IRabbitTurtleController 
    {
        bool IsTurtle { get; }
        bool IsRabbit { get; }

        void ToggleMode();
        void SetTurtleMode();
        void SetRabbitMode();

        event Action OnModeChanged;
    }
}
