/*
 * Records the normalised load value of a child ILoad component on the first frame and whenever the
 * value changes; the load player turns this value into sand mounds. Init caches the starting
 * value, and HasToRecord refreshes the cache before DoRecord writes it.
 */
using TellaDor.Services.Replay.DataTypes;
using VehicleDynamics;

namespace TellaDor.Services.Replay
{
	public class ReplayAGXLoadRecorder : ReplayBaseRecorder
	{
		private float loadValueNorm;
		private ReplayFloatData data;
		private ILoad loadManager;

		public override RecorderID ID
		{
			get { return RecorderID.AGX_BUCKET_LOAD; }
		}

		protected override void Init()
		{
			loadManager = GetComponentInChildren<ILoad>();

			loadValueNorm = loadManager.LoadValueNormalized;
			data = new ReplayFloatData(loadValueNorm);
		}

		protected override void WriteDefaultData()
		{
			
		}

		protected override void Dispose()
		{
			base.Dispose();
		}

		protected override void DoRecord()
		{
			data = new ReplayFloatData(loadValueNorm);
			data.Write(Writer);
		}

		protected override bool HasToRecord()
		{
			// LoadValueChanged is evaluated before FirstFrame, so the cached value is refreshed
			// even on the first frame.
			return LoadValueChanged() || FirstFrame;
		}

		private bool LoadValueChanged()
		{
			// This is an exact float comparison, so any change triggers a record; updating the
			// cache here is what lets DoRecord write the new value.
			if (loadManager.LoadValueNormalized != loadValueNorm)
			{
				loadValueNorm = loadManager.LoadValueNormalized;
				return true;
			}

			return false;
		}

		public override bool ShouldAddRecorder()
		{
			// Both components must be present; Unity's implicit bool conversion treats a missing
			// component as false.
			return GetComponent<LoadHandler>() && GetComponent<ShovelDescriptor>();
		}

		public override void DefaultConfiguration()
		{
			// Does not call the base defaults; the rate and reservation are set directly.
			Rate = 15;
			MemoryReservationInKiloBytes = 6000;
		}
	}
}
