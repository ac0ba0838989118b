/*
 * Bus writer for driver controls. It publishes the retarder level, retarder torque and clutch
 * pedal from the main vehicle's components, and a combined trailer brake flag. Steer, gas, brake,
 * horn and hand accelerator values come from the input service. Components are resolved once at
 * construction, so vehicles or trailers added later are not seen.
 */
using System.Linq;

using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class VehicleInputWriter : IBusWriter
    {
        private IVehicleInput mainVehicleInput;

        private IVehicleInput[] trailersInput;

        private IDataBusService bus;
        
        private IInputService inputService;

        private IVehicleBrakes vehicleBrakes;

        public static VehicleInputWriter Create(IDataBusService bus, IVehicleService vehicleService, IInputService inputService) {
            return new VehicleInputWriter(bus, vehicleService, inputService);
        }


        public VehicleInputWriter(IDataBusService bus, IVehicleService vehicleService, IInputService inputService) {
            this.bus = bus;
            this.inputService = inputService;
            mainVehicleInput = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleInput>();
            trailersInput = vehicleService.Trailers.Select(t => t.Dynamics.GetInteriorComponent<IVehicleInput>()).ToArray();
            vehicleBrakes = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleBrakes>();
        }

        public void Write() {

            // Retarder and clutch values are written only when the main vehicle has an input
            // component.
            if (mainVehicleInput != null) {

                bus.Write(DataBusKey.Retarder, vehicleBrakes.RetarderLevel());
                bus.Write(DataBusKey.RetarderTorque, vehicleBrakes.RetarderTorque());
                bus.Write(DataBusKey.ClutchPedal, mainVehicleInput.ClutchPedal());
            }

            // True only when at least one trailer exists and every trailer reports a trailer
            // brake; with no trailers it stays false.
            var isTrailerBrake = false || trailersInput.Length > 0;
            for (int i = 0; i < trailersInput.Length; i++){
                isTrailerBrake &= trailersInput[i].IsTrailerBrake();
            }
            bus.Write(DataBusKey.IsTrailerBrake, isTrailerBrake);

            WriteWithInputService();

        }

        private void WriteWithInputService() {

            // Without an input service, these control values are not written.
            if (inputService != null) {

                bus.Write(DataBusKey.SteerPosition, inputService.GetAxis(Input.SteerInput));
                bus.Write(DataBusKey.GasPedal, inputService.GetAxis(Input.TorqueInput));
                bus.Write(DataBusKey.BrakePedal, inputService.GetAxis(Input.BreakInput));
                bus.Write(DataBusKey.Horn, inputService.GetAxis(Input.HornInput));               
                // The LED is on when the axis exceeds 0.01; for example, 0.005 gives false.
                bus.Write(DataBusKey.HandAcceleratorLED, inputService.GetAxis(Input.AnalogBrakeLightKey) > 0.01f);
            } 
        }

        public void Dispose()
        {
            // Write must not be called after Dispose, since it reads the length of this array.
            trailersInput = null;
        }
    }
}
