/*
 * Records whether this object is active in the hierarchy. It writes a bool on the first frame and
 * whenever the state differs from the last written value. HasToRecord compares the current state
 * against currentStatus, which Init sets and DoRecord refreshes.
 */
using TellaDor.Services.Passengers;
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
	public class ReplayPassengerActiveRecorder : ReplayBaseRecorder
	{
		private ReplayBoolData currentStatus;

		public override RecorderID ID => RecorderID.PASSENGER_ACTIVE;
      
		protected override void Init()
		{
            currentStatus = GetCurrentStatus();
		}

		protected override void WriteDefaultData()
		{

		}

		protected override void DoRecord()
		{
			currentStatus = GetCurrentStatus();
			currentStatus.Write(Writer);
		}

        private ReplayBoolData GetCurrentStatus()
        {
            return new ReplayBoolData(gameObject.activeInHierarchy);
        }

		protected override bool HasToRecord()
		{
			return !currentStatus.Equals(GetCurrentStatus()) || FirstFrame;
		}

		public override bool ShouldAddRecorder()
		{
			// The recorder is added for passengers and for objects whose name contains
			// "Wheelchair".
			return GetComponent<PassengerDescriptor>() != null || name.Contains("Wheelchair");
		}
      
		public override void DefaultConfiguration()
		{
			base.DefaultConfiguration();
			Rate = 3;
		}
	}
}
