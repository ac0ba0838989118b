/*
 * Defines the string keys that name the parameters of an exercise. Each constant's value is
 * spelled exactly like its own identifier. The keys cover the scenario, spawn point, time,
 * weather, wind, traffic and snow; the vehicle, its transmission, its cargo and its load position;
 * chains; driving aids such as ABS, ASR, ESP and TC; sensors and assistants; and breathalyzer and
 * tiredness levels.
 */
namespace TellaDor
{
    /// <summary>
    /// These are const fields, so any assembly that uses them copies the values in when it is
    /// compiled. Changing a value therefore needs those users rebuilt as well as this one.
    /// </summary>
    public static class ExerciseParams
    {
        public const string SCENARIO = "SCENARIO";
        public const string SPAWN_POINT = "SPAWN_POINT";
        public const string SESSION_TIME = "SESSION_TIME";
        public const string DAYTIME = "DAYTIME";
        public const string WEATHER_TYPE = "WEATHER_TYPE";
        public const string WEATHER_INTENSITY = "WEATHER_INTENSITY";
        public const string WIND_INTENSITY = "WIND_INTENSITY";
        public const string WIND_DIRECTION = "WIND_DIRECTION";
        public const string TRAFFIC_INTENSITY = "TRAFFIC_INTENSITY";
        public const string SNOW_THICKNESS = "SNOW_THICKNESS";
        public const string VEHICLE_TYPE = "VEHICLE_TYPE";
        public const string TRANSMISSION_TYPE = "TRANSMISSION_TYPE";
        public const string CHARGE_TYPE = "CHARGE_TYPE";
        public const string WEIGHT_CHARGE = "WEIGHT_CHARGE";
        public const string CHARGE_VISCOSITY = "CHARGE_VISCOSITY";
        public const string POSITION_CHARGE = "POSITION_CHARGE";
        public const string LAT_POSITION_CHARGE = "LAT_POSITION_CHARGE";
        public const string VERT_POSITION_CHARGE = "VERT_POSITION_CHARGE";
        public const string LOADABLE_VEHICLE = "LOADABLE_VEHICLE";
        public const string DUMPER_LOAD_POSITION = "DUMPER_LOAD_POSITION";
        public const string CHAINS = "CHAINS";
        public const string ABS = "ABS";
        public const string ASR = "ASR";
        public const string ESP = "ESP";
        public const string TC = "TC";
        public const string SPEED_LIMITER = "SPEED_LIMITER";
        public const string CRUISE_SPEED = "CRUISE_SPEED";
        public const string BLIND_SPOT_SENSOR = "BLIND_SPOT_SENSOR";
        public const string PARKING_SENSOR = "PARKING_SENSOR";
        public const string BRAKE_ASSISTANT = "BRAKE_ASSISTANT";
        public const string INCLINOMETER = "INCLINOMETER";
        public const string BREATHALYZER_LEVEL = "BREATHALYZER_LEVEL";
        public const string TIREDNESS_LEVEL = "TIREDNESS_LEVEL";
    }
}
