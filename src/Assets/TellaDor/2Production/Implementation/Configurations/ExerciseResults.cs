/*
 * Collects the outcome of an exercise for XML exchange. Repeated records such as events,
 * infractions, goals, machine cycles and ditches sit in lists, each wrapped in its own container
 * element. Each measured total, time or average is a string bound to its own element. Nothing is
 * computed or validated here: values arrive already formatted as text, and each list stays null
 * unless the serializer or the caller fills it. ToString flattens most scalar fields and all ten
 * lists into one comma-separated line.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using TellaDor.Serialization;

namespace TellaDor
{
	public class ExerciseResults {

		/// <summary>
		/// Written as an EVENTS element with one EVENT child per item. The other lists follow the
		/// same container/item pattern with their own names.
		/// </summary>
		[XmlArray("EVENTS"), XmlArrayItem("EVENT")] 
		public List<EventHistory> events;

		[XmlArray("INFRACTION_ERRORS"), XmlArrayItem("INFRACTION_ERROR")] 
		public List<HistoryLog> infractions;

        [XmlArray("GOALS"), XmlArrayItem("GOAL")]
        public List<Goal> goals;

		[XmlArray("TM_VARIABLES"), XmlArrayItem("TM_VARIABLE")] 
		public List<TMVariable> tmVariables;

		[XmlArray("CARGO_CYCLES"), XmlArrayItem("CARGO_CYCLE")] 
		public List<MachineryCargoCycle> cargoCycles;

		[XmlArray("SHOVEL_CYCLES"), XmlArrayItem("SHOVEL_CYCLE")]
		public List<ShovelCycle> shovelCycles;

		[XmlArray("DUMPER_CYCLES"), XmlArrayItem("DUMPER_CYCLE")] 
		public List<DumperCycle> dumperCycles;

		/// <summary>
		/// Reuses the ShovelCycle item type under BACKHOE_CYCLE. Backhoe and shovel entries share
		/// one shape and differ only in their XML element names.
		/// </summary>
		[XmlArray("BACKHOE_CYCLES"), XmlArrayItem("BACKHOE_CYCLE")] 
		public List<ShovelCycle> backhoeCycles;

		[XmlArray("CRANE_CYCLES"), XmlArrayItem("CRANE_CYCLE")] 
		public List<CraneCycle> craneCycles;

		[XmlArray("DITCHES"), XmlArrayItem("DITCH")] 
		public List<Ditch> ditches;

		/// <summary>
		/// Scalar results are stored exactly as given. No unit or number format is enforced, so any
		/// reader has to parse the text itself.
		/// </summary>
		[XmlElement("FUEL_CONSUMPTION")]
		public string Fuel { get; set; }

		[XmlElement("FUEL_CONSUMPTION_LITERS_PER_HOUR")]
		public string FuelinLitersPerHour { get; set; }

        [XmlElement("FUEL_RATE")]
        public string FuelRate { get; set; }

        [XmlElement("ACCUMULATED_CONSUMPTION")]
		public string AccumulatedConsumption { get; set; }

		[XmlElement("SPEED")]
		public string Speed { get; set; }

		[XmlElement("DRIVING_TIME")]
		public string DrivingTime { get; set; }

		[XmlElement("DISTANCE_TRAVELED")]
		public string DistanceTraveled { get; set; }

		[XmlElement("EMISSIONS")]
		public string Emissions { get; set; }

		[XmlElement("SNOW_VOL")]
		public string SnowVol { get; set; }

		[XmlElement("RANGE")]
		public string Range { get; set; }

		[XmlElement("CLUTCH_TIME")]
		public string ClutchTime { get; set;}

		[XmlElement("BRAKE_TIME")]
		public string BrakeTime { get; set;}

		[XmlElement("GAS_TIME")]
		public string GasTime { get; set;}

		[XmlElement("HANDBRAKE_TIME")]
		public string HandbrakeTime { get; set;}

		[XmlElement("INCHING_PEDAL_TIME")]
		public string InchingPedalTime { get; set; }

		[XmlElement("DEADMAN_PEDAL_TIME")]
		public string DeadmanPedalTime { get; set; }

		/// <summary>
		/// Per-gear times run from GEAR_BACK_3 through GEAR_0 up to GEAR_18, one element per gear,
		/// 22 in all.
		/// </summary>
		[XmlElement("GEAR_BACK_3_TIME")]
		public string GearTimeB3 { get; set;}

		[XmlElement("GEAR_BACK_2_TIME")]
		public string GearTimeB2 { get; set;}

		[XmlElement("GEAR_BACK_1_TIME")]
		public string GearTimeB1 { get; set;}

		[XmlElement("GEAR_0_TIME")]
		public string GearTime0 { get; set;}

		[XmlElement("GEAR_1_TIME")]
		public string GearTime1 { get; set;}

		[XmlElement("GEAR_2_TIME")]
		public string GearTime2 { get; set;}

		[XmlElement("GEAR_3_TIME")]
		public string GearTime3 { get; set;}

		[XmlElement("GEAR_4_TIME")]
		public string GearTime4 { get; set;}

		[XmlElement("GEAR_5_TIME")]
		public string GearTime5 { get; set;}

		[XmlElement("GEAR_6_TIME")]
		public string GearTime6 { get; set;}

		[XmlElement("GEAR_7_TIME")]
		public string GearTime7 { get; set;}

		[XmlElement("GEAR_8_TIME")]
		public string GearTime8 { get; set;}

		[XmlElement("GEAR_9_TIME")]
		public string GearTime9 { get; set;}

		[XmlElement("GEAR_10_TIME")]
		public string GearTime10 { get; set;}

		[XmlElement("GEAR_11_TIME")]
		public string GearTime11 { get; set;}

		[XmlElement("GEAR_12_TIME")]
		public string GearTime12 { get; set;}

		[XmlElement("GEAR_13_TIME")]
		public string GearTime13 { get; set;}

		[XmlElement("GEAR_14_TIME")]
		public string GearTime14 { get; set;}

		[XmlElement("GEAR_15_TIME")]
		public string GearTime15 { get; set;}
		
		[XmlElement("GEAR_16_TIME")]
		public string GearTime16 { get; set;}

		[XmlElement("GEAR_17_TIME")]
		public string GearTime17 { get; set;}

		[XmlElement("GEAR_18_TIME")]
		public string GearTime18 { get; set;}

		[XmlElement("GEARSHIFTS")]
		public string Gears { get; set;}

		[XmlElement("WRONG_GEARSHIFTS")]
		public string WrongGearShifts { get; set;}

		[XmlElement("CLUTCHES")]
		public string Clutches { get; set;}

		[XmlElement("SAND_GRO")]
		public string SandGro { get; set;}

		[XmlElement("SAND_DUM")]
		public string SandDum { get; set;}

		[XmlElement("ROCK_GRO")]
		public string RockGro { get; set;}

		[XmlElement("ROCK_DUM")]
		public string RockDum { get; set;}

		[XmlElement("MAT_CRU")]
		public string MatCru { get; set;}

		[XmlElement("MAX_ROLLING")]
		public string MaxRolling { get; set;}

		[XmlElement("MAX_PITCHING")]
		public string MaxPitching { get; set;}

		[XmlElement("CARGOS_MOVED")]
		public string CargosMoved { get; set; }

		[XmlElement("LIFT_DISPLACEMENT")]
		public string LiftDisplacement { get; set; }

		[XmlElement("WHEEL_ANGLE")]
		public string WheelEulerAngle { get; set; }

		[XmlElement("COL_ACCEL")]
		public string CollisionAccelerationAverage { get; set; }

		[XmlElement("CRUISE_CONTROL_SPEED")]
		public string CruiseControlSpeed { get; set; }

		[XmlElement("ENGINE_IDLE")]
		public string EngineIdle { get; set; }

		[XmlElement("ENGINE_INERTIA")]
		public string EngineInertia { get; set;}

		[XmlElement("LEFT_TRACK_TIME")]
		public string LeftTrackPedalTime { get; set; }

		[XmlElement("RIGHT_TRACK_TIME")]
		public string RightTrackPedalTime { get; set; }

		[XmlElement("OPEN_BUCKET_TIME")]
		public string OpenBucketPedalTime { get; set; }

		[XmlElement("CLOSE_BUCKET_TIME")]
		public string CloseBucketPedalTime { get; set; }

		[XmlElement("RETARDER_TIME")]
		public string RetarderPedalTime { get; set; }

		[XmlElement("AVERAGE_LOAD_PERCENT")]
		public string AverageLoadPercent { get; set;}

		[XmlElement("BRAKE_IN_MOVEMENT")]
		public string BrakeInMovement { get; set; }

		/// <summary>
		/// The AVG_ fields hold averages supplied from outside. Nothing in this class derives them
		/// from the cycle lists.
		/// </summary>
		[XmlElement("AVG_TRUCK_TIME")]
		public string AVGTruckTime { get; set;}

		[XmlElement("AVG_CYCLE_TIME")]
		public string AVGCycleTime { get; set;}

		[XmlElement("AVG_TRUCK_LOAD")]
		public string AVGTruckLoad { get; set;}

		[XmlElement("AVG_TRUCK_DISTANCE")]
		public string AVGTruckDistance { get; set;}

		[XmlElement("AVG_CYCLE_SPEED")]
		public string AVGCycleSpeed { get; set;}

		[XmlElement("CRANE_LOADS_MOVED")]
		public string CraneLoadsMoved { get; set;}

		/// <summary>
		/// Each list becomes its items' ToString results joined by commas. For example, two events
		/// printing as A and B give A,B. A null list and an empty list both print as empty text.
		/// Because the same comma also separates fields, list items and field boundaries cannot be
		/// told apart in the output.
		/// </summary>
		override
		public string ToString()
		{
			// The 62 arguments are matched to {0} through {61} by position. Inserting a field
			// means renumbering every later placeholder, or values shift into the wrong labels.
			// Only fields that have a placeholder appear in the output.
			return string.Format ("ExerciseConfig: FuelConsumption={0}, FuelRate={1}, " +
				"AccumulatedConsumption={2}, Speed={3}, DrivingTime={4}, DistanceTraveled={5}, " +
				"Emissions={6}, SnowVol={7}, Range={8}, ClutchTime={9}, " +
				"GearTimeB3={10}, GearTimeB2={11}, GearTimeB1={12}, GearTime0={13}, GearTime1={14}, GearTime2={15}, GearTime3={16}, GearTime4={17}, GearTime5={18}, GearTime6={19}, GearTime7={20}, GearTime8={21}, GearTime9={22}, GearTime10={23}, GearTime11={24}, GearTime12={25}, GearTime13={26}, GearTime14={27}, GearTime15={28}, GearTime16={29}, GearTime17={30}, GearTime18={31}," +
				"WrongGearShifts={32}, Clutches={33}, SandGro={34}, SandDum={35}, " +
				"RockGro={36}, RockDum={37}, MatCru={38}, MaxRolling={39}, " +
				"MaxPitching={40}, CruiseControlSpeed={41}, EngineIdle={42}, " +
				"EngineInertia={43}, events={44}, infractions={45}, goals={46}, cargoCycles={47}, tmVariables={48}, " +
				"BrakeInMovement={49}, shovelCycles={50},dumperCycles={51}, BackhoeCycles={52}," +
				"CargosMoved={53}, AVGTruckTime={54}, AVGCycleTime={55}, AVGTruckLoad={56}," +
				"AVGTruckDistance={57}, AVGCycleSpeed={58}, ditches={59}, CraneCycles={60}, CraneLoadsMoved={61}",
				Fuel,
				FuelRate,
				AccumulatedConsumption,
				Speed,
				DrivingTime,
				DistanceTraveled,
				Emissions,
				SnowVol,
				Range,
				ClutchTime,
				GearTimeB3,
				GearTimeB2,
				GearTimeB1,
				GearTime0,
				GearTime1,
				GearTime2,
				GearTime3,
				GearTime4,
				GearTime5,
				GearTime6,
				GearTime7,
				GearTime8,
				GearTime9,
				GearTime10,
				GearTime11,
				GearTime12,
				GearTime13,
				GearTime14,
				GearTime15,
				GearTime16,
				GearTime17,
				GearTime18,
				WrongGearShifts,
				Clutches,
				SandGro,
				SandDum,
				RockGro,
				RockDum,
				MatCru,
				MaxRolling,
				MaxPitching,
				CruiseControlSpeed,
				EngineIdle,
				EngineInertia,
				events != null ? string.Join(",", events.ToArray().Select(x => x.ToString()).ToArray()) : string.Empty,
                infractions != null ? string.Join(",", infractions.ToArray().Select(x => x.ToString()).ToArray()) : string.Empty,
                goals != null ? string.Join(",", goals.ToArray().Select(x => x.ToString()).ToArray()) : string.Empty,
                cargoCycles != null ? string.Join(",", cargoCycles.ToArray().Select(x => x.ToString()).ToArray()) : string.Empty,
                tmVariables != null ? string.Join(",", tmVariables.ToArray().Select(x => x.ToString()).ToArray()) : string.Empty,
				BrakeInMovement,
				shovelCycles != null ? string.Join(",", shovelCycles.ToArray().Select(x => x.ToString()).ToArray()) : string.Empty,
				dumperCycles != null ? string.Join(",", dumperCycles.ToArray().Select(x => x.ToString()).ToArray()) : string.Empty,
				backhoeCycles != null ? string.Join(",", backhoeCycles.ToArray().Select(x => x.ToString()).ToArray()) : string.Empty,
				CargosMoved,
				AVGTruckTime,
				AVGCycleTime,
				AVGTruckLoad,
				AVGTruckDistance,
				AVGCycleSpeed,
				ditches != null ? string.Join(",", ditches.ToArray().Select(x => x.ToString()).ToArray()) : string.Empty,
                craneCycles != null ? string.Join(",", craneCycles.ToArray().Select(x => x.ToString()).ToArray()) : string.Empty,
                CraneLoadsMoved
            );
		}
	}
}
