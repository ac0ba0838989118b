/*
 * Records the poses of the transforms listed by a multiple-transforms descriptor, on the first
 * frame and whenever any of them moves; the transforms player applies these poses. Init destroys
 * any ReplayTransformRecorder on the same object, gathers the transforms in descriptor order and
 * takes an initial snapshot. WriteDefaultData writes their count as a 16-bit value.
 */
using System.Collections.Generic;
using UnityEngine;
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
	public class ReplayAGXTransformsRecorder : ReplayBaseRecorder
	{
		private List<Transform> _palletLoads = new List<Transform>();
		private ReplayMultipleTransformData _data;

		public override RecorderID ID
		{
			get { return RecorderID.AGXTRANSFORMS; }
		}

		protected override void WriteDefaultData()
		{
			Writer.Write((short)_palletLoads.Count);
		}

		protected override void Init()
		{
			AGXMultipleTransformsDescriptor component = GetComponent<AGXMultipleTransformsDescriptor>();
			ReplayTransformRecorder transformRecorder = GetComponent<ReplayTransformRecorder>();

			if (ObjectUtil.IsNotNull(transformRecorder))
			{
				Destroy(transformRecorder);
			}

			// The descriptor order becomes the entry order in each frame, and the player applies
			// entries by that index.
			for (var i = 0; i < component.Transforms.Count; i++)
			{
				_palletLoads.Add(component.Transforms[i]);
			}	

			_data = new ReplayMultipleTransformData(_palletLoads);
		}

		protected override void DoRecord()
		{
			_data = new ReplayMultipleTransformData(_palletLoads);
			// Snapshots all listed transforms together, in list order.
			_data.Write(Writer);
		}

		protected override bool HasToRecord()
		{
			// FirstFrame guarantees one record at the start even if nothing moves.
			return ReplayUtils.AnyHasMoved(_palletLoads) || FirstFrame;
		}

		public override bool ShouldAddRecorder()
		{
			return ObjectUtil.IsNotNull(GetComponent<AGXMultipleTransformsDescriptor>());
		}

		protected override void Dispose()
		{
			base.Dispose();

			// The null check lets Dispose run more than once without throwing.
			if (_palletLoads != null)
			{
				_palletLoads.Clear();
				_palletLoads = null;
			}
		}

		public override void DefaultConfiguration()
		{
			base.DefaultConfiguration();
			MemoryReservationInKiloBytes = 500;
		}
	}
}
