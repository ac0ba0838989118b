/*
 * Records, once on the first frame, the Y position of the first pivot of each wheel pivot
 * descriptor under this object. WriteDefaultData writes the descriptor count as a short, and the
 * player reads it back to size each record.
 */
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
	public class ReplayMultipleWheelsPivotRecorder : ReplayBaseRecorder
	{
		private WheelsPivotDescriptor[] _descriptors;
		private ReplayMultipleIntData value;
		
		public override RecorderID ID => RecorderID.MULTIPLE_WHEELS;
		
		protected override void WriteDefaultData()
		{
			Writer.Write((short)_descriptors.Length);
		}

		protected override void Init()
		{
			_descriptors = GetComponentsInChildren<WheelsPivotDescriptor>();
		}

		protected override void DoRecord()
		{
			int[] statusArray = new int[_descriptors.Length];
			for (int i = 0; i < _descriptors.Length; i++)
			{
				statusArray[i] = _descriptors[i].TransformPivots[0].ObjectPositionY;
			}
			value = new ReplayMultipleIntData(statusArray);
			value.Write(Writer);
		}

		protected override bool HasToRecord()
		{
			return FirstFrame;
		}

		public override bool ShouldAddRecorder()
		{
			// The recorder is added only when there are at least two descriptors.
			return GetComponentsInChildren<WheelsPivotDescriptor> ().Length > 1;
		}
		
		public override void DefaultConfiguration()
		{
			base.DefaultConfiguration();
			Rate = 1;
			MemoryReservationInKiloBytes = 1;
		}
	}
}
