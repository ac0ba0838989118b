/*
 * Records the forklift's part transforms whenever any of them moves; the forklift player reads
 * these records. Init gathers the transforms from the fork parts descriptor in a fixed order.
 * WriteDefaultData writes their count as a 16-bit value, and DoRecord snapshots all of them into
 * one multiple-transform record. The gathering order and count define the frame layout the player
 * reads, so changing one side without the other misplaces parts.
 */
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics.Descriptors.Algoryx;
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
	public class  ReplayAGXForkliftRecorder : ReplayBaseRecorder
	{
		private List<Transform> _forkliftComponents = new List<Transform>();

		private ReplayMultipleTransformData _data;
		
		public override RecorderID ID
		{
			get { return RecorderID.AGXFORKLIFT; }
		}

		protected override void WriteDefaultData()
		{
			Writer.Write((short)_forkliftComponents.Count);
		}

		protected override void Init()
		{
			AGXFrontForkPartsDescriptor component = GetComponent<AGXFrontForkPartsDescriptor>();
			// Outer nails are added only when both are assigned, which changes the count written
			// by WriteDefaultData.
			bool hasExternalSelectors = component.OuterLeftForkNail != null && component.OuterRightForkNail != null;

			_forkliftComponents.Add(component.Back.transform);
			_forkliftComponents.Add(component.Chasis.transform);
			_forkliftComponents.Add(component.ExtColumn.transform);
			_forkliftComponents.Add(component.IntColumn.transform);
			_forkliftComponents.Add(component.LeftForkNail.transform);
			_forkliftComponents.Add(component.MidColumn.transform);
			_forkliftComponents.Add(component.RightForkNail.transform);
			_forkliftComponents.Add(component.LeftForkNail.transform);

			if (hasExternalSelectors)
			{
				_forkliftComponents.Add(component.OuterRightForkNail.transform);
				_forkliftComponents.Add(component.OuterLeftForkNail.transform);
			}

			for (var i = 0; i < component.Wheels.Count; i++)
			{
				_forkliftComponents.Add(component.Wheels[i]);
			}

			// An initial snapshot is built here; DoRecord replaces it with a fresh snapshot on
			// every recorded frame.
			_data = new ReplayMultipleTransformData(_forkliftComponents);
		}

		protected override void DoRecord()
		{
			_data = new ReplayMultipleTransformData(_forkliftComponents);
			_data.Write(Writer);
		}

		protected override bool HasToRecord()
		{
			// A record is written only when ReplayUtils reports that at least one tracked
			// transform has moved.
			return ReplayUtils.AnyHasMoved(_forkliftComponents);
		}

		public override bool ShouldAddRecorder()
		{
			// Init reads this descriptor, so the recorder is added only to objects that carry it.
			return ObjectUtil.IsNotNull(GetComponent<AGXFrontForkPartsDescriptor>());
		}

		public override void DefaultConfiguration()
		{
			base.DefaultConfiguration();
			// Keeps the base defaults and raises the memory reservation to 500 KB.
			MemoryReservationInKiloBytes = 500;
		}

		protected override void Dispose()
		{
			base.Dispose();

			if (_forkliftComponents != null)
			{
				_forkliftComponents.Clear();
				_forkliftComponents = null;
			}
		}
	}
}
