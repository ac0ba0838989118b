namespace VehicleDynamics{
	/// <summary>
	/// Speed commands go in as values in [-1, 1]. Joint values come back in radians, so convert
	/// them before showing degrees.
	/// </summary>
	public interface IExcavatorAGX
	{
		// ---------- EXCAVATOR MODE ----------
		bool ExcavatorModeEnabled { get; set; }

		// ---------- SPEED COMMANDS ----------
		float NormalizedSwingSpeedCmd  { get; set; }       // [-1, 1]
		float NormalizedBoomSpeedCmd   { get; set; }       // [-1, 1]
		float NormalizedStickSpeedCmd  { get; set; }       // [-1, 1]
		float NormalizedBucketSpeedCmd { get; set; }       // [-1, 1]

		// ---------- RAW ANGULAR OUTPUTS ----------
		float SwingValue { get; }        // radians
		/// <summary>
		/// Reported alongside SwingValue, and also in radians.
		/// </summary>
		float RawSwingValue { get; }        // radians
		float BoomValue { get; }        // radians
		float StickValue { get; }        // radians
		float BucketValue { get; }       // radians

		// ---------- DERIVED VALUES ----------
		float BucketHorizAngle { get; }
		/// <summary>
		/// These three are writable, unlike the derived BucketHorizAngle.
		/// </summary>
		float BucketPositionDif { get; set; }
		float BucketDistanceDif { get; set; }
		bool BenchmarkSet { get; set; }
		bool IsoSaeMode { get; set; }

		// ---------- ACTIVITY FLAGS (for FMOD) ----------
		bool IsSwingActive { get; }
		bool IsBoomActive { get; }
		bool IsStickActive { get; }
		bool IsBucketActive { get; }
		/// <summary>
		/// Indicates whether excavator hydraulics are active, based on RPM and excavator mode state.
		/// </summary>
		bool HydraulicLock { get; }
	}
}
