namespace VehicleDynamics.Breakdown
{
    public enum Id
    {
        WheelMisalignment,
        Puncture,
        SuspensionFailure,
        NoFuel,
        Overheating,
        BrakeFailure,
        LightsFailure,
        GlassBroken,
        LeftMirrorBroken,
        RightMirrorBroken,
        ClutchBroken,
        EngineFailure,
        SteeringBroken,
        FifthWheelBroken,
        DoorBroken,
        DirtyGlass,
        AbsBroken,
        AsrBroken,
        EspBroken,
        FrontBrakeFailure,
        RearBrakeFailure,
        SnowPlowHydraulicFailure,
        TransmissionBroken,
        BlowoutLeftTire,
        ForkliftHydraulicFailure,
        RotaryLightFailure,
        LiftJoystickFailure,
        EmptyBatteryFailure,
        BatteryOverheating,

        HighCoolingLiquidTemperature,
        LowMotorOilPreassure,
        HighMotorOilTemperature,
        MissingCoolingLiquidTemperatureFeedback,
        LowTransmissionOilTemperature,
        HighHydraulicOilTemperature,
        HighTracksTension,

        LowBatteryFailure,
        BatteryFailure,

        ShotOnArmored,

        HighBrakeTemperatureDumper,
        MediumBrakeTemperatureDumper,
        LowBrakeTemperatureDumper,
        BrakeTemperatureDumper,
        UnknownFaultDumper,
        HighEngineTemperatureDumper,
        HighTransmissionTemperatureDumper,
        FuelEmptyDumper,
        LowBatteryDumper,

        LowBrakeOilPressureDumper,
        LowSteeringOilPressureDumper,
        LowTransmissionOilPressureDumper,
        LowEngineOilPressureDumper,

        HighCoolingLiquidTemperatureDummy,
        HighHydraulicOilTemperatureAGX,
        HighTransmissionOilTemperatureAGX,
        HighEngineTemperatureAGX,
        None = 99
    }
}
