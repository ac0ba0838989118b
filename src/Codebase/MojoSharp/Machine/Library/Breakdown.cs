/*
 * Script commands that break or repair faults on the main vehicle. Break and Repair each pop one
 * id string and parse it into the breakdown enum on the script thread. Only a successful parse
 * hands the controller call to the main thread; otherwise an error is logged and nothing changes.
 * BreakAll and FixAll take no arguments and pop nothing.
 */
using MojoSharp.Context;
using MojoSharp.SmartObjects;
using VehicleDynamics;
using Zenject;
using UnityEngine;

namespace MojoSharp.Machine {
	public class Breakdown : Class {

		[Inject]
		private IVehicleService vehicleService;

		public Breakdown(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread) : base(vm, stack, context, mainThread) { }

		[ClassMethod("void", "string breakdownId", "Breaks something on the vehicle. Possible values: WheelMisalignment, Puncture, SuspensionFailure, NoFuel, Overheating, BrakeFailure, LightsFailure, GlassBroken, LeftMirrorBroken, RightMirrorBroken, ClutchBroken, EngineFailure, SteeringBroken, FifthWheelBroken, DoorBroken, DirtyGlass, AbsBroken, AsrBroken, EspBroken, FrontBrakeFailure, RearBrakeFailure, SnowPlowHydraulicFailure, TransmissionBroken, BlowoutLeftTire, ForkliftHydraulicFailure, RotaryLightFailure, LiftJoystickFailure, EmptyBatteryFailure, BatteryOverheating, HighCoolingLiquidTemperature, LowMotorOilPreassure, HighMotorOilTemperature, MissingCoolingLiquidTemperatureFeedback, LowTransmissionOilTemperature, HighHydraulicOilTemperature, HighTracksTension, LowBatteryFailure, BatteryFailure, ShotOnArmored, HighBrakeTemperatureDumper, MediumBrakeTemperatureDumper, LowBrakeTemperatureDumper, BrakeTemperatureDumper, UnknownFaultDumper, HighEngineTemperatureDumper, HighTransmissionTemperatureDumper, FuelEmptyDumper, LowBatteryDumper, LowBrakeOilPressureDumper, LowSteeringOilPressureDumper, LowTransmissionOilPressureDumper, LowEngineOilPressureDumper, HighCoolingLiquidTemperatureDummy, HighHydraulicOilTemperatureAGX, HighTransmissionOilTemperatureAGX, HighEngineTemperatureAGX, BatteryFailure, ShotOnArmored, HighBrakeTemperatureDumper, MediumBrakeTemperatureDumper, LowBrakeTemperatureDumper, BrakeTemperatureDumper, UnknownFaultDumper, HighEngineTemperatureDumper, HighTransmissionTemperatureDumper, FuelEmptyDumper, LowBatteryDumper, LowBrakeOilPressureDumper, LowSteeringOilPressureDumper, LowTransmissionOilPressureDumper, LowEngineOilPressureDumper, HighCoolingLiquidTemperatureDummy, HighHydraulicOilTemperatureAGX, HighTransmissionOilTemperatureAGX, HighEngineTemperatureAGX")]
		public void Break() {
			string breakdownId = Stack.PopString();
			// Enum.TryParse here is case-sensitive: "Puncture" matches and "puncture" fails. A
			// numeric string such as "3" also parses, even if no member has that value.
			if (System.Enum.TryParse(breakdownId, out VehicleDynamics.Breakdown.Id id)) {
				MainThread.Execute(() => {
					// MainVehicle is resolved inside the lambda, so it is read on the main thread
					// when the action runs.
					vehicleService.MainVehicle.BreakdownController.Break(id);
				});
			}
			else {
				// The id string has already been popped, so the stack stays balanced even when the
				// id is bad.
				Debug.LogError("Can't convert '" + breakdownId + "' into Id enum.");
			}
		}

		[ClassMethod("void", "string breakdownId", "Repairs something on the vehicle. Possible Values: Same as previous method")]
		public void Repair() {
			string breakdownId = Stack.PopString();
			// Uses the same parse rules as Break, and repairs only the named fault.
			if (System.Enum.TryParse(breakdownId, out VehicleDynamics.Breakdown.Id id)) {
				MainThread.Execute(() => {
					vehicleService.MainVehicle.BreakdownController.Repair(id);
				});
			}
			else {
				Debug.LogError("Can't convert '" + breakdownId + "' into Id enum.");
			}
		}
		
		[ClassMethod("void", "", "Fix the whole vehicle")]
		public void BreakAll() {
			MainThread.Execute(() => {
				// Calls the controller's BreakAll with no arguments popped.
				vehicleService.MainVehicle.BreakdownController.BreakAll();
			});
		}
		
		[ClassMethod("void", "", "Fix the whole vehicle")]
		public void FixAll() {
			MainThread.Execute(() => {
				// Calls RepairAll on the controller; no arguments are popped.
				vehicleService.MainVehicle.BreakdownController.RepairAll();
			});
		}
	}
}
