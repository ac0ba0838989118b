/*
 * Fixed names that audio code hands to the global audio service. Event names must match a loaded
 * sound file name without its extension. Parameter names are what Shapes.txt lines refer to.
 * Switch and state pairs supply a value that is appended to an event name when a clip is looked
 * up. The objects are created once and shared. AudioID and AudioGroupID compare by reference, but
 * the service reads only their names.
 */
namespace TellaDor.Services.Audio
{
    public static class AudioConstants
    {
        /// <summary>
        /// An event plays only if a clip with its name, or its name plus an underscore and a set
        /// switch or state value, was loaded; otherwise PlayEvent warns once and returns null. An
        /// event loops only if Shapes.txt has a loop line for it.
        /// </summary>
        public static class Event
        {
            /// <summary>
            /// This event shares its name with Parameters.Aquaplaning but is a separate object:
            /// this one names a clip, the other names a stored value.
            /// </summary>
            public static readonly AudioID Aquaplaning = new AudioID("Aquaplaning");
            public static readonly AudioID Arm_Pull_On = new AudioID("Arm_Pull_On");
            public static readonly AudioID Arm_Push_On = new AudioID("Arm_Push_On");
            public static readonly AudioID Chains_Off = new AudioID("Chains_Off");
            public static readonly AudioID Chains_On = new AudioID("Chains_On");
            public static readonly AudioID Collision = new AudioID("Collision");
            public static readonly AudioID Collision_Low = new AudioID("Collision_Low");
            public static readonly AudioID Cough = new AudioID("Cough");
            public static readonly AudioID Crowd_Bus_In = new AudioID("Crowd_Bus_In");
            public static readonly AudioID Drop_Earth_Off = new AudioID("Drop_Earth_Off");
            public static readonly AudioID Entrance_Ramp = new AudioID("Entrance_Ramp");
            public static readonly AudioID Fork_Movement_DOWN = new AudioID("Fork_Movement_DOWN");
            public static readonly AudioID Fork_Movement_L = new AudioID("Fork_Movement_L");
            public static readonly AudioID Fork_Movement_Pitch_DOWN = new AudioID("Fork_Movement_Pitch_DOWN");
            public static readonly AudioID Fork_Movement_Pitch_UP = new AudioID("Fork_Movement_Pitch_UP");
            public static readonly AudioID Fork_Movement_R = new AudioID("Fork_Movement_R");
            public static readonly AudioID Fork_Movement_UP = new AudioID("Fork_Movement_UP");
            public static readonly AudioID Gear = new AudioID("Gear");
            public static readonly AudioID Gear_Grinds = new AudioID("Gear_Grinds");
            public static readonly AudioID Horn_Off = new AudioID("Horn_Off");
            public static readonly AudioID Horn_On = new AudioID("Horn_On");
            public static readonly AudioID Interior_Velocity = new AudioID("Interior_Velocity");
            public static readonly AudioID Joint_In = new AudioID("Joint_In");
            public static readonly AudioID Joint_Out = new AudioID("Joint_Out");
            public static readonly AudioID Marcha_In = new AudioID("Marcha_In");
            public static readonly AudioID Motor_In = new AudioID("Motor_In");
            public static readonly AudioID Motor_Off = new AudioID("Motor_Off");
            public static readonly AudioID Motor_On = new AudioID("Motor_On");
            public static readonly AudioID Piloto_Error = new AudioID("Piloto_Error");
            /// <summary>
            /// With Switch.Rolling_Asphalt set on the emitter, this event first looks for a clip
            /// named Rolling_On_Asphalt and falls back to Rolling_On.
            /// </summary>
            public static readonly AudioID Rolling_On = new AudioID("Rolling_On");
            public static readonly AudioID SholveArm_Stop = new AudioID("SholveArm_Stop");
            public static readonly AudioID Sholve_InOut_Off = new AudioID("Sholve_InOut_Off");
            public static readonly AudioID Sholve_In_On = new AudioID("Sholve_In_On");
            public static readonly AudioID Sholve_On_Pull = new AudioID("Sholve_On_Pull");
            public static readonly AudioID Sholve_On_Push = new AudioID("Sholve_On_Push");
            /// <summary>
            /// With Switch.Skid_Off_Skid_Off_Wet set, the lookup name is Skid_Off_Skid_Off_Wet,
            /// because the switch value already contains Skid_Off.
            /// </summary>
            public static readonly AudioID Skid_Off = new AudioID("Skid_Off");
            public static readonly AudioID Skid_On = new AudioID("Skid_On");
            public static readonly AudioID Telephone = new AudioID("Telephone");
            public static readonly AudioID Weather_Off = new AudioID("Weather_Off");
            public static readonly AudioID Weather_On = new AudioID("Weather_On");
            public static readonly AudioID Wind_On = new AudioID("Wind_On");
            /// <summary>
            /// With Switch.Wiper_Washer_Velocity_2 set, the clip looked for is Wiper_Washer_On_2.
            /// </summary>
            public static readonly AudioID Wiper_Washer_On = new AudioID("Wiper_Washer_On");
        }

        /// <summary>
        /// These are the names under which SetValue stores a float per game object. A Shapes.txt
        /// line maps the value onto volume or pitch with Lerp, which clamps it to 0..1. A parameter
        /// that no shape names has no audible effect.
        /// </summary>
        public static class Parameters
        {
            public static readonly AudioID Aquaplaning = new AudioID("Aquaplaning");
            public static readonly AudioID Crowd_Intensity_Bus_In = new AudioID("Crowd_Intensity_Bus_In");
            /// <summary>
            /// Given the line "Rpm pitch 0.8 1.6", an Rpm of 0.5 gives pitch 1.2, and any value
            /// above 1 gives 1.6.
            /// </summary>
            public static readonly AudioID Rpm = new AudioID("Rpm");
            public static readonly AudioID Skid_Direction = new AudioID("Skid_Direction");
            /// <summary>
            /// Velocidad and Velocity are separate keys: a shape line that names one is driven only
            /// by values set under that name.
            /// </summary>
            public static readonly AudioID Velocidad = new AudioID("Velocidad");
            public static readonly AudioID Velocity = new AudioID("Velocity");
            public static readonly AudioID WeatherVolume = new AudioID("WeatherVolume");
            public static readonly AudioID Wind = new AudioID("Wind");
        }

        /// <summary>
        /// Switch values are kept per emitter, one per group, so setting Rolling_Grass replaces
        /// Rolling_Asphalt on the same object. Only the value part enters the clip name.
        /// </summary>
        public static class Switch
        {
            /// <summary>
            /// Its value None produces lookups such as Rolling_On_None. Without such a file, the
            /// search moves on to the other switch values, then the states, then the plain name.
            /// </summary>
            public static readonly AudioGroupID None_ = new AudioGroupID("", "None");
            public static readonly AudioGroupID Rolling_Asphalt = new AudioGroupID("Rolling", "Asphalt");
            public static readonly AudioGroupID Rolling_Bad_Asphalt = new AudioGroupID("Rolling", "Bad_Asphalt");
            public static readonly AudioGroupID Rolling_Earth = new AudioGroupID("Rolling", "Earth");
            public static readonly AudioGroupID Rolling_Frozen = new AudioGroupID("Rolling", "Frozen");
            public static readonly AudioGroupID Rolling_Grass = new AudioGroupID("Rolling", "Grass");
            public static readonly AudioGroupID Rolling_Oil = new AudioGroupID("Rolling", "Oil");
            public static readonly AudioGroupID Rolling_Water = new AudioGroupID("Rolling", "Water");
            public static readonly AudioGroupID Skid_Off_Skid_Off_Dry = new AudioGroupID("Skid_Off", "Skid_Off_Dry");
            public static readonly AudioGroupID Skid_Off_Skid_Off_Earth = new AudioGroupID("Skid_Off", "Skid_Off_Earth");
            public static readonly AudioGroupID Skid_Off_Skid_Off_Wet = new AudioGroupID("Skid_Off", "Skid_Off_Wet");
            public static readonly AudioGroupID Skid_Surface_Skid_Bad_Asphalt = new AudioGroupID("Skid_Surface", "Skid_Bad_Asphalt");
            public static readonly AudioGroupID Skid_Surface_Skid_Dry = new AudioGroupID("Skid_Surface", "Skid_Dry");
            public static readonly AudioGroupID Skid_Surface_Skid_Earth = new AudioGroupID("Skid_Surface", "Skid_Earth");
            public static readonly AudioGroupID Skid_Surface_Skid_Frozen = new AudioGroupID("Skid_Surface", "Skid_Frozen");
            public static readonly AudioGroupID Skid_Surface_Skid_Grass = new AudioGroupID("Skid_Surface", "Skid_Grass");
            public static readonly AudioGroupID Skid_Surface_Skid_Oil = new AudioGroupID("Skid_Surface", "Skid_Oil");
            public static readonly AudioGroupID Skid_Surface_Skid_Wet = new AudioGroupID("Skid_Surface", "Skid_Wet");
            /// <summary>
            /// Weather_On with Weather_Snow_Mid set looks for a clip named Weather_On_Snow_Mid.
            /// </summary>
            public static readonly AudioGroupID Weather_Hail_High = new AudioGroupID("Weather", "Hail_High");
            public static readonly AudioGroupID Weather_Hail_Low = new AudioGroupID("Weather", "Hail_Low");
            public static readonly AudioGroupID Weather_Hail_Mid = new AudioGroupID("Weather", "Hail_Mid");
            public static readonly AudioGroupID Weather_Rain_High = new AudioGroupID("Weather", "Rain_High");
            public static readonly AudioGroupID Weather_Rain_Low = new AudioGroupID("Weather", "Rain_Low");
            public static readonly AudioGroupID Weather_Rain_Mid = new AudioGroupID("Weather", "Rain_Mid");
            public static readonly AudioGroupID Weather_Snow_High = new AudioGroupID("Weather", "Snow_High");
            public static readonly AudioGroupID Weather_Snow_Low = new AudioGroupID("Weather", "Snow_Low");
            public static readonly AudioGroupID Weather_Snow_Mid = new AudioGroupID("Weather", "Snow_Mid");
            public static readonly AudioGroupID Wind_High_Wind = new AudioGroupID("Wind", "High_Wind");
            public static readonly AudioGroupID Wind_Low_Wind = new AudioGroupID("Wind", "Low_Wind");
            public static readonly AudioGroupID Wind_Mid_Wind = new AudioGroupID("Wind", "Mid_Wind");
            public static readonly AudioGroupID Wiper_Washer_Velocity_1 = new AudioGroupID("Wiper_Washer_Velocity", "1");
            public static readonly AudioGroupID Wiper_Washer_Velocity_2 = new AudioGroupID("Wiper_Washer_Velocity", "2");
            public static readonly AudioGroupID Wiper_Washer_Velocity_3 = new AudioGroupID("Wiper_Washer_Velocity", "3");
        }

        /// <summary>
        /// States are global rather than per emitter, and they are tried after all of the emitter's
        /// switch values. Tunnel_In makes an event X look for X_In; Tunnel_Out then replaces it, so
        /// X looks for X_Out.
        /// </summary>
        public static class State
        {
            public static readonly AudioGroupID Tunnel_In = new AudioGroupID("Tunnel", "In");
            public static readonly AudioGroupID Tunnel_Out = new AudioGroupID("Tunnel", "Out");
        }
    }
}
