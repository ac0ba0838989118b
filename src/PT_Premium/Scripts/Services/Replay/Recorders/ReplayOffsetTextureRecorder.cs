/*
 * Writes no data, because its default-data, init and record steps are empty. It still asks to
 * record on the first frame only.
 */
using TellaDor.Graphics;
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
	public class ReplayOffsetTextureRecorder : ReplayBaseRecorder
	{
		public override RecorderID ID => RecorderID.OFFSET_TEXTURE;
		
		protected override void WriteDefaultData()
		{
			
		}

		protected override void Init()
		{
			
		}

		protected override void DoRecord()
		{
			
		}

		protected override bool HasToRecord()
		{
			return FirstFrame;
		}

		public override bool ShouldAddRecorder()
		{
			// The recorder is added only when an offset texture descriptor exists below this
			// object and the object's name contains "_TM".
			return GetComponentInChildren<OffsetTextureDescriptor>() != null && gameObject.name.Contains("_TM");
		}

		public override void DefaultConfiguration()
		{
			base.DefaultConfiguration();
			Rate = 1;
		}
	}
}
