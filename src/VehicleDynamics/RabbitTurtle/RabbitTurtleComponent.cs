/*
 * Stores whether rabbit mode is active, exposed only through the explicit interface property; any
 * mode other than Rabbit clears it.
 */
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics {
    public class RabbitTurtleComponent : BaseVehicleComponent, IRabbitTurtleComponent {
        private bool _isRabbitModeActive;

        bool IRabbitTurtleComponent.IsRabbitModeActive {
            get { return this._isRabbitModeActive; }
        }

        public void SetMode(RabbitTurtleControl.Mode newMode) {
            this._isRabbitModeActive = newMode == RabbitTurtleControl.Mode.Rabbit;
        }
    }
}
