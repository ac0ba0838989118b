namespace VehicleDatabase{
	
	/// <summary>
	/// Values cover 0 through 15, each used once, though not declared in numeric order. The next
	/// free value is 16.
	/// </summary>
	public static class VariableId {
		/* WARNING!!!! If you add a new variable AFTER a release, make sure 
		 * to not change the VariableId value of the other variables, otherwise
		 * recordings get corrupted !!!!!
		 */
		public const int IsBus = 1;
		public const int HUDDataVehicle = 8;
		public const int Infractions = 9;
		public const int Telemetry = 11;
		public const int AllowedLanes = 12;
		public const int HUDConfigurationParameters = 13;
		public const int SerializableSettings = 2;
		public const int CameraVehicleData = 0;
		public const int VehicleSounds = 3;
		public const int Statistics = 4;
		public const int CameraSettings = 5;
		public const int TelemetryForBabel = 6;
		public const int CommonGraph = 7;
		public const int HandicappedGraph = 10;
		public const int CustomServiceImpl = 14;
		public const int AGXVehicleParameters = 15;
	}
}
