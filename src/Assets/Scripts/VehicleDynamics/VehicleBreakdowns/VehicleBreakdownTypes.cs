using Sirenix.OdinInspector;
using System;
using VehicleDynamics.Breakdown;

namespace VehicleDynamics.Breakdown
{
    /// <summary>
    /// Values follow declaration order. Unity serializes enums as integers, so inserting or
    /// reordering entries shifts every stored value after that point.
    /// </summary>
    public enum Id
    {
		/// <summary>
		/// The two tyre Ids map to classes that read the same wheel index.
		/// </summary>
		BlowoutRightTire,
		BlowoutLeftTire, 
		/// <summary>
		/// The brake Ids need a two-wheel vehicle base, or Setup throws.
		/// </summary>
		RightBrakeFailure,
		LeftBrakeFailure,
		RightMirrorBroken,
		LeftMirrorBroken,
		// iluminación frontal: halogenos
		LightsFailure,
		// trabajo lado izq
		LeftWorkLightFailure,
		// trabajo lado der
		RightWorkLightFailure,
		// Trabajo Frontal
		WorkLightsFailure,
		// Trabajo Trasero
		BackWorkLightsFailure,
		// Avisa de que no quedan pastillas, pierde la frenada
		NoBrakePads,
		// El freno de mano no funciona
		HandBrakeFailure,
		// El seguro en la cubeta no funciona
		HatchEngageFailure,
		// Fallo del encendido del sistemas
		NoIgnition,
		// Sin combustible
		NoFuel,
		// Joystick de elevación
		LiftJoystickFailure,
		/// <summary>
		/// Maps to a class whose only effect is state and events.
		/// </summary>
		HighCoolingLiquidTemperatureDummy,
		// Sin indicación de temperatura liquido refrigerante
		MissingCoolingLiquidTemperatureFeedback,
		// Temperatura alta de liquido refrigerante
		HighCoolingLiquidTemperature,
		// Temperatura media de aceite de motor
		HighMotorOilTemperature,
		// Presion baja de aceite de motor
		LowMotorOilPreassure,
		// Temperatura baja de aceite de transmisión
		LowTransmissionOilTemperature,
		HighTracksTension,
		// Temperatura alta de aceite hidráulico
		HighHydraulicOilTemperature,
		// Voltaje de Bateria bajo
		LowBatteryFailure,


		// Nuevas averias para AGX
		// Averia de HighEngineTemperatureDumper
		HighEngineTemperatureAGX,

		// Averia de HighHydraulicOilTemperatureDumper
		HighHydraulicOilTemperatureAGX,

		// Averia de HighTransmissionOilTemperatureDumper
		HighTransmissionOilTemperatureAGX,


		// Desde aqui son averias Dumper
		BrakeOverRide ,
		/// <summary>
		/// BrakeOverRide, BrakesLocked and HydraulicLockedDumper have no factory case, so Get
		/// throws for them.
		/// </summary>
		LowEngineOilPressureDumper, 
		HighEngineTemperatureDumper,
		LowTransmissionOilPressureDumper,
		HighTransmissionTemperatureDumper,
		/// <summary>
		/// UserVehicleLowBrakeOilPressureDumper also reports this Id.
		/// </summary>
		LowBrakeOilPressureDumper,
		LowSteeringOilPressureDumper,
		BrakesLocked, 
		// Aqui la bateria del Dumper
		LowBatteryDumper,
		HydraulicLockedDumper,
		HighBrakeTemperatureDumper,
		LowBrakeTemperatureDumper,
		MediumBrakeTemperatureDumper,
    }
}

namespace VehicleDynamics
{
    /// <summary>
    /// Turns an Id into a new breakdown instance.
    /// </summary>
    static public class BreakdownFactory
    {
        /// <summary>
        /// Each call returns a fresh instance. It still needs injection and Setup before Break or
        /// Repair.
        /// </summary>
        public static Breakdown.Breakdown Get(Id id)
        {
            switch(id)
            {
                case Id.BlowoutRightTire:return new RightTireBlast();
                case Id.BlowoutLeftTire: return new LeftTireBlast();
                case Id.RightBrakeFailure:return new TwoWheelRightBrakeFailure();
                case Id.LeftBrakeFailure: return new TwoWheelLeftBrakeFailure();
                case Id.RightMirrorBroken:return new RightMirrorsBroken();
                case Id.LeftMirrorBroken:return new LeftMirrorsBroken();
                case Id.LightsFailure:return new LightsFailure();
                case Id.WorkLightsFailure:return new WorkLightsFailure();
                // These three Ids leave the switch and return null instead of throwing.
                case Id.LeftWorkLightFailure:break;
				case Id.RightWorkLightFailure:break;
                case Id.BackWorkLightsFailure:break;
                case Id.HandBrakeFailure:return new UserVehicleHandBrakeFailure();
                case Id.LowEngineOilPressureDumper:return new LowEngineOilPressureDumper();
				case Id.HighEngineTemperatureDumper:return new HighEngineTemperatureDumper();
				case Id.LowTransmissionOilPressureDumper:return new LowTransmissionOilPressureDumper();
				case Id.HighTransmissionTemperatureDumper:return new HighTransmissionTemperatureDumper();
				case Id.LowBrakeOilPressureDumper:return new LowBrakeOilPressureDumper();
				case Id.LowSteeringOilPressureDumper:return new LowSteeringOilPressureDumper();
                case Id.LowBatteryDumper:return new LowBatteryDumper();
                case Id.HighBrakeTemperatureDumper:return new HighBrakeTemperatureDumper();
                case Id.LowBrakeTemperatureDumper:return new LowBrakeTemperatureDumper();
                case Id.MediumBrakeTemperatureDumper:return new MediumBrakeTemperatureDumper();
                case Id.NoFuel:return new NoFuel();
                case Id.LiftJoystickFailure: return new LiftJoystickFailure();
				case Id.HighCoolingLiquidTemperatureDummy:return new HighCoolingLiquidTempDummy();
				case Id.MissingCoolingLiquidTemperatureFeedback:return new MissingCoolingLiquidTemperatureFeedback();
				case Id.HighCoolingLiquidTemperature:return new HighCoolingLiquidTemperature();
				case Id.HighMotorOilTemperature:return new HighMotorOilTemperature();
                case Id.LowMotorOilPreassure:return new LowMotorOilPreassure();
				case Id.LowTransmissionOilTemperature:return new LowTransmissionOilTemperature();
				case Id.HighTracksTension:return new HighTracksTension();
				case Id.HighHydraulicOilTemperature:return new HighHydraulicOilTemperature();
                case Id.LowBatteryFailure:return new LowBatteryFailure();

				// Nuevas averias para AGX
				case Id.HighEngineTemperatureAGX:return new HighEngineTemperatureAGX();
				case Id.HighHydraulicOilTemperatureAGX:return new HighHydraulicOilTemperatureAGX();
				case Id.HighTransmissionOilTemperatureAGX:return new HighTransmissionOilTemperatureAGX();

                // Every Id without a case throws, including NoBrakePads, HatchEngageFailure and
                // NoIgnition.
                default: throw new System.Exception("the break down with: "+id.ToString()+", not exists!");
            }
            // Reached only through the three break cases above.
            return null;
        }
    }
}
