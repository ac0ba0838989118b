namespace VehicleDynamics {
	/// <summary>
	/// Off is -1, so a default-initialised IgnitionState is Drive, not Off.
	/// </summary>
	public enum IgnitionState {
		Off = -1,
		Drive = 0, 
		Ignite = 1,
		On = 2 
	}


	/// <summary>
	/// Delegate method for the OnKeyStatusChange Action of the IIgnitionController.
	/// </summary>
	/// <param name="newStatus">The new status the key is taking as a result of the change of state.</param>
	public delegate void KeyStatusChange( IgnitionState newStatus );


}
