namespace VehicleDynamics.Input
{
	/// <summary>
	/// Tells a short press of a button from a long one, fed every frame with the time the button has been held
	/// (0 while it is up): a short pulse when the button is released before the long time, a long time once, when the
	/// button has been held for the long time.
	/// </summary>
	public class SignalTime
	{
		private readonly float longTime;
		private double lastTime;

		public SignalTime( float longTime )
		{
			this.longTime = longTime;
		}

		/// <summary>True in the frame the button is released after a press shorter than the long time.</summary>
		public bool IsShortTimePulse { get; private set; }

		/// <summary>True in the frame the button has been held for the long time.</summary>
		public bool IsLongTime { get; private set; }

		public void SetSignalTime( double time )
		{
			IsShortTimePulse = time <= 0 && lastTime > 0 && lastTime < longTime;
			IsLongTime = time >= longTime && lastTime < longTime;
			lastTime = time;
		}
	}
}
