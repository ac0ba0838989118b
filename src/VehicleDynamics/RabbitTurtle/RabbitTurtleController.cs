/*
 * Mode storage is delegated to the IRabbitTurtleComponent taken from the container, so
 * InjectDependencies must run before any other member is used. Every mode request goes through
 * SetMode, which raises OnModeChanged only when the mode actually flips.
 */
using System;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics {
    // The machine's hare and turtle as one switch over its rabbit-turtle component
    public class RabbitTurtleController : BaseVehicleComponent, IRabbitTurtleController {
        private IRabbitTurtleComponent _rabbitTurtle;

        public event Action OnModeChanged;

        public bool IsRabbit => _rabbitTurtle.IsRabbitModeActive;
        public bool IsTurtle => !_rabbitTurtle.IsRabbitModeActive;

        public override void InjectDependencies(IContainer container) {
            base.InjectDependencies(container);
            _rabbitTurtle = container.GetVehicleComponent<IRabbitTurtleComponent>();
        }

        public void ToggleMode() => SetMode(IsRabbit ? RabbitTurtleControl.Mode.Turtle : RabbitTurtleControl.Mode.Rabbit);
        public void SetTurtleMode() => SetMode(RabbitTurtleControl.Mode.Turtle);
        public void SetRabbitMode() => SetMode(RabbitTurtleControl.Mode.Rabbit);

        private void SetMode(RabbitTurtleControl.Mode mode) {
            // Comparing the mode before and after means a repeated SetRabbitMode while already in
            // rabbit mode raises no event.
            bool wasRabbit = IsRabbit;
            _rabbitTurtle.SetMode(mode);
            if (wasRabbit != IsRabbit)
                OnModeChanged?.Invoke();
        }
    }
}
