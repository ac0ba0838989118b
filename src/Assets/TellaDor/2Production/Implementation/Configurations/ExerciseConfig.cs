/*
 * Holds one exercise's settings as a flat set of strings, each property bound by XmlSerializer to
 * an upper-case XML element. An instance is filled in one of two ways: the serializer uses the
 * parameterless constructor, or the dictionary constructor copies values whose keys match those
 * element names, with SetParameter turning each missing key into null. No value is parsed or
 * checked here. Numbers, flags and choices all stay as text, so any conversion falls to the code
 * that reads the properties. ToString renders most fields as one bracketed line.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TellaDor
{
	/// <summary>
	/// Every property is a string and starts as null. When writing, XmlSerializer leaves out the
	/// element of any property that is still null. When reading, a property whose element is absent
	/// stays null.
	/// </summary>
	public class ExerciseConfig {

		[XmlElement("SESSION_ID")]
		public string SessionID { get; set; }

		[XmlElement("EXERCISE_ID")]
		public string ExerciseID { get; set; }

		[XmlElement("EXERCISE_TYPE")]
		public string ExerciseType { get; set; }

		[XmlElement("SESSION_TIME")]
		public string SessionTime { get; set; }

		[XmlElement("SCENARIO")]
		public string Scenario { get; set; }

        [XmlElement("SPAWN_POINT")]
        public string SpawnPoint { get; set; }

		[XmlElement("DAYTIME")]
		public string DayTime { get; set; }

		[XmlElement("WEATHER_TYPE")]
		public string WeatherType { get; set; }

		[XmlElement("WEATHER_INTENSITY")]
		public string WeatherIntensity { get; set; }

		[XmlElement("WIND_INTENSITY")]
		public string WindIntensity { get; set; }

		[XmlElement("WIND_DIRECTION")]
		public string WindDirection { get; set; }

		[XmlElement("TRAFFIC_INTENSITY")]
		public string TrafficIntensity { get; set; }

		[XmlElement("VEHICLE_TYPE")]
		public string VehicleType { get; set; }

		[XmlElement("TRANSMISSION_TYPE")]
		public string TransmissionType { get; set; }

		[XmlElement("CHARGE_TYPE")]
		public string ChargeType { get; set; }

		[XmlElement("POSITION_CHARGE")]
		public string PositionCharge { get; set;}

		[XmlElement("LAT_POSITION_CHARGE")]
		public string LateralPositionCharge { get; set;}

		[XmlElement("VERT_POSITION_CHARGE")]
		public string VerticalPositionCharge { get; set;}

		[XmlElement("WEIGHT_CHARGE")]
		public string WeightCharge { get; set;}

		[XmlElement("ABS")]
		public string ABS { get; set;}

		[XmlElement("ASR")]
		public string ASR { get; set;}

		[XmlElement("ESP")]
		public string ESP { get; set;}

        [XmlElement("TC")]
        public string TC { get; set; }
        
		[XmlElement("CHARGE_VISCOSITY")]
		public string ChargeViscosity { get; set;}

		[XmlElement("SPEED_LIMITER")]
		public string SpeedLimiter { get; set;}

		[XmlElement("CRUISE_SPEED")]
		public string CruiseSpeed { get; set;}

		[XmlElement("BLIND_SPOT_SENSOR")]
		public string BlindSpotSensor { get; set;}

		[XmlElement("PARKING_SENSOR")]
		public string ParkingSensor { get; set;}

		[XmlElement("SNOW_THICKNESS")]
		public string SnowThickness { get; set;}

		[XmlElement("CHAINS")]
		public string Chains { get; set;}

		[XmlElement("INCLINOMETER")]
		public string Inclinometer { get; set;}

		[XmlElement("BREATHALYZER_LEVEL")]
		public string BreathalyzerLevel { get; set;}

		[XmlElement("TIREDNESS_LEVEL")]
		public string TirednessLevel { get; set; }

        [XmlElement("BRAKE_ASSISTANT")]
        public string BrakeAssistant { get; set; }

        [XmlElement("LOADABLE_VEHICLE")]
        public string LoadableVehicle { get; set; }

        [XmlElement("DUMPER_LOAD_POSITION")]
        public string DumperLoadPosition { get; set; }

		override
		public string ToString(){
			// Placeholders {0} to {34} are matched to the arguments below by position. A new field
			// therefore needs a placeholder and an argument in the same slot. An index past the
			// last argument makes string.Format throw FormatException. Null properties print as
			// empty text.
			return string.Format ("[ExerciseConfig: SessionID={0}, ExerciseID={1}, ExerciseType={2}, SessionTime={3}, Scenario={4}, SpawnPoint={5}, Daytime={6}, WeatherType={7}, WeatherIntensity={8}, WindIntensity={9}, WindDirection={10}, TrafficIntensity={11}, VehicleType={12}, TransmissionType={13}, ChargeType={14}, PositionCharge={15} LatPositionCharge={16}, VertPositionCharge={17}, WeightCharge={18}, ABS={19}, ASR={20}, ESP={21}, ChargeViscosity={22}, SpeedLimiter={23}, CruiseSpeed={24}, BlindSpotSensor={25}, ParkingSensor={26}, SnowThickness={27}, Chains={28}, Inclinometer={29}, BreathalyzerLevel={30}, TirednessLevel={31}, BrakeAssistant={32}, LoadableVehicle={33}, DumperLoadPosition={34}]",
				SessionID,
				ExerciseID,
				ExerciseType,
				SessionTime,
				Scenario,
                SpawnPoint,
				DayTime, 
				WeatherType,
				WeatherIntensity,
				WindIntensity,
				WindDirection,
				TrafficIntensity,
				VehicleType,
                TransmissionType,
				ChargeType,
				PositionCharge,
				LateralPositionCharge,
				VerticalPositionCharge,
				WeightCharge,
				ABS,
				ASR,
				ESP,
				ChargeViscosity,
				SpeedLimiter,
				CruiseSpeed,
				BlindSpotSensor,
				ParkingSensor,
				SnowThickness,
				Chains,
				Inclinometer,
				BreathalyzerLevel,
				TirednessLevel,
                BrakeAssistant,
                LoadableVehicle,
                DumperLoadPosition
				);
		}


		/// <summary>
		/// XmlSerializer needs this parameterless constructor to create the object before it
		/// assigns the elements. It leaves every property null.
		/// </summary>
		public ExerciseConfig(){}
		/// <summary>
		/// Each setting is read under the key that equals its XML element name. For example, a
		/// dictionary holding only SCENARIO and DAYTIME sets Scenario and DayTime and leaves every
		/// other property null. SessionID, ExerciseID and ExerciseType are never read here and stay
		/// null. Keys with no matching property are ignored. parameters must not be null, because
		/// SetParameter calls TryGetValue on it.
		/// </summary>
		public ExerciseConfig(Dictionary<string, string> parameters){
			this.Scenario = SetParameter("SCENARIO", parameters);
			this.SpawnPoint = SetParameter("SPAWN_POINT", parameters);
			this.SessionTime = SetParameter ("SESSION_TIME", parameters);

			this.SnowThickness = SetParameter ("SNOW_THICKNESS", parameters);

			this.DayTime = SetParameter ("DAYTIME", parameters);

			this.WindDirection = SetParameter ("WIND_DIRECTION", parameters);
			this.WindIntensity = SetParameter ("WIND_INTENSITY", parameters);
			this.WeatherType = SetParameter ("WEATHER_TYPE", parameters);
			this.WeatherIntensity = SetParameter ("WEATHER_INTENSITY", parameters);

			this.VehicleType = SetParameter ("VEHICLE_TYPE", parameters);
			this.TransmissionType = SetParameter ("TRANSMISSION_TYPE", parameters);
			this.ABS = SetParameter ("ABS", parameters);
			this.ASR = SetParameter ("ASR", parameters);
			this.ESP = SetParameter ("ESP", parameters);
			this.TC = SetParameter("TC", parameters);
			this.SpeedLimiter = SetParameter ("SPEED_LIMITER", parameters);
			this.CruiseSpeed = SetParameter ("CRUISE_SPEED", parameters);
			this.BlindSpotSensor = SetParameter ("BLIND_SPOT_SENSOR", parameters);
			this.ParkingSensor = SetParameter ("PARKING_SENSOR", parameters);
			this.BrakeAssistant = SetParameter ("BRAKE_ASSISTANT", parameters);
			this.Chains = SetParameter ("CHAINS", parameters);
			this.Inclinometer = SetParameter ("INCLINOMETER", parameters);
			this.BreathalyzerLevel = SetParameter ("BREATHALYZER_LEVEL", parameters);
			this.TirednessLevel = SetParameter ("TIREDNESS_LEVEL", parameters);

			this.PositionCharge = SetParameter ("POSITION_CHARGE", parameters);
			this.LateralPositionCharge = SetParameter("LAT_POSITION_CHARGE", parameters);
			this.VerticalPositionCharge = SetParameter("VERT_POSITION_CHARGE", parameters);
			this.WeightCharge = SetParameter("WEIGHT_CHARGE", parameters);
			this.ChargeViscosity = SetParameter ("CHARGE_VISCOSITY", parameters);
			this.ChargeType = SetParameter ("CHARGE_TYPE", parameters);
            this.DumperLoadPosition = SetParameter("DUMPER_LOAD_POSITION", parameters);

            this.LoadableVehicle = SetParameter("LOADABLE_VEHICLE", parameters);
			this.TrafficIntensity = SetParameter ("TRAFFIC_INTENSITY", parameters);
		}

		/// <summary>
		/// Looks the key up once with TryGetValue and returns its value, or null when the key is
		/// absent. A missing key and a key mapped to null therefore give the same result.
		/// </summary>
		private string SetParameter(string key, Dictionary<string,string> parameters){
			string value;

			if(parameters.TryGetValue(key, out value))
				return value;
			else return null;
		}
	}
}
