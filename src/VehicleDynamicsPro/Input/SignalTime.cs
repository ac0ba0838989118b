/*
 * Classifies how long a signal is held across calls. Letting go before longTime gives a short
 * pulse, and crossing longTime sets the long flag for that one call.
 */
namespace VehicleDynamics.Input
{
	public class SignalTime
	{
		private readonly float longTime;
		private double lastTime;

		public SignalTime( float longTime )
		{
			this.longTime = longTime;
		}

		public bool IsShortTimePulse { get; private set; }

		public bool IsLongTime { get; private set; }

		public void SetSignalTime( double time )
		{
			IsShortTimePulse = time <= 0 && lastTime > 0 && lastTime < longTime;
			IsLongTime = time >= longTime && lastTime < longTime;
			lastTime = time;
		}
	}
}
