/*
 * Records the poses of a backhoe loader's moving parts whenever any of them moves. Init gathers 36
 * transforms from the backhoe descriptor in a fixed order: nine pivot axes first, then the parts
 * of each bellcrank and cylinder group. WriteDefaultData writes that count as a 16-bit value.
 * DoRecord writes one multiple-transform snapshot of all parts in that same order, so anything
 * that reads this data must use the same layout.
 */
using System.Collections.Generic;
using UnityEngine;
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
	public class ReplayBackhoeLoaderRecorder : ReplayBaseRecorder
	{
		/// <summary>
		/// The order of entries defines the frame layout: entry i of every snapshot is entry i of
		/// this list.
		/// </summary>
		private List<Transform> _backhoeLoaderComponents = new List<Transform>();	
		private ReplayMultipleTransformData _data;
		private ReplayMultipleTransformData _lastCompared;

		public override RecorderID ID
		{
			get { return RecorderID.BACKHOE_TRANSFORMS; }
		}

		public override bool ShouldAddRecorder()
		{
			return ObjectUtil.IsNotNull(GetComponent<BackhoeLoaderDescriptor>());
		}

		protected override void WriteDefaultData()
		{
			Writer.Write((short)_backhoeLoaderComponents.Count);
		}

		protected override void Init()
		{
			BackhoeLoaderDescriptor component = GetComponent<BackhoeLoaderDescriptor>();

			// The nine pivot axes take indices 0 to 8.
			_backhoeLoaderComponents.Add(component.ExcavatorBoomAxis);
			_backhoeLoaderComponents.Add(component.ExcavatorBucketAxis);
			_backhoeLoaderComponents.Add(component.ExcavatorSideshiftAxis);
			_backhoeLoaderComponents.Add(component.ExcavatorStickAxis);
			_backhoeLoaderComponents.Add(component.ExcavatorSwingAxis);	
			_backhoeLoaderComponents.Add(component.LeftStabilizerAxis);
			_backhoeLoaderComponents.Add(component.RightStabilizerAxis);
			_backhoeLoaderComponents.Add(component.LoaderBoomAxis);
			_backhoeLoaderComponents.Add(component.LoaderBucketAxis);

			// The excavator bellcrank takes indices 9 to 12, in the order axis, front, bucket
			// axis, bucket link. The loader bellcranks below put front last instead, so each
			// group's order must be kept exactly as written.
			_backhoeLoaderComponents.Add(component.ExcavatorBellcrank.axis);
			_backhoeLoaderComponents.Add(component.ExcavatorBellcrank.front);
			_backhoeLoaderComponents.Add(component.ExcavatorBellcrank.bucketAxis);
			_backhoeLoaderComponents.Add(component.ExcavatorBellcrank.bucketLink);

			// Each cylinder adds axis, link and piston. The excavator bucket cylinder takes
			// indices 13 to 15, the stick cylinder 16 to 18 and the swing cylinder 19 to 21.
			_backhoeLoaderComponents.Add(component.ExcavatorBucketCylinder.axis);
			_backhoeLoaderComponents.Add(component.ExcavatorBucketCylinder.link);
			_backhoeLoaderComponents.Add(component.ExcavatorBucketCylinder.piston);
			
			_backhoeLoaderComponents.Add(component.ExcavatorStickCylinder.axis);
			_backhoeLoaderComponents.Add(component.ExcavatorStickCylinder.link);
			_backhoeLoaderComponents.Add(component.ExcavatorStickCylinder.piston);
			
			_backhoeLoaderComponents.Add(component.ExcavatorSwingCylinder.axis);
			_backhoeLoaderComponents.Add(component.ExcavatorSwingCylinder.link);
			_backhoeLoaderComponents.Add(component.ExcavatorSwingCylinder.piston);

			// The loader boom bellcrank takes indices 22 to 25, followed by the loader boom
			// cylinder at 26 to 28 and the loader bucket cylinder at 29 to 31.
			_backhoeLoaderComponents.Add(component.LoaderBoomBellcrank.axis);
			_backhoeLoaderComponents.Add(component.LoaderBoomBellcrank.bucketAxis);
			_backhoeLoaderComponents.Add(component.LoaderBoomBellcrank.bucketLink);
			_backhoeLoaderComponents.Add(component.LoaderBoomBellcrank.front);
			
			_backhoeLoaderComponents.Add(component.LoaderBoomCylinder.axis);
			_backhoeLoaderComponents.Add(component.LoaderBoomCylinder.link);
			_backhoeLoaderComponents.Add(component.LoaderBoomCylinder.piston);
			
			_backhoeLoaderComponents.Add(component.LoaderBucketCylinder.axis);
			_backhoeLoaderComponents.Add(component.LoaderBucketCylinder.link);
			_backhoeLoaderComponents.Add(component.LoaderBucketCylinder.piston);

			// The last group takes indices 32 to 35, bringing the total to 36.
			_backhoeLoaderComponents.Add(component.LoaderShovelBellcrank.axis);
			_backhoeLoaderComponents.Add(component.LoaderShovelBellcrank.bucketAxis);
			_backhoeLoaderComponents.Add(component.LoaderShovelBellcrank.bucketLink);
			_backhoeLoaderComponents.Add(component.LoaderShovelBellcrank.front);

			// Initial snapshot; DoRecord replaces _data with a fresh snapshot on every recorded
			// frame.
			_data = new ReplayMultipleTransformData(_backhoeLoaderComponents);
			_lastCompared = new ReplayMultipleTransformData(_backhoeLoaderComponents);
		}

		protected override void DoRecord()
		{
			_data = new ReplayMultipleTransformData(_backhoeLoaderComponents);
			_data.Write(Writer);
		}

		protected override bool HasToRecord()
		{
			// A record is written only when ReplayUtils reports that at least one part has moved.
			return ReplayUtils.AnyHasMoved(_backhoeLoaderComponents);
		}

		protected override void Dispose()
		{
			// The list is released before base.Dispose runs, and the null check makes a second
			// call harmless.
			if (_backhoeLoaderComponents != null)
			{
				_backhoeLoaderComponents.Clear();
				_backhoeLoaderComponents = null;
			}

			base.Dispose();
		}

		public override void DefaultConfiguration()
		{
			base.DefaultConfiguration();
			// The rate of 6 and the 500 KB reservation override the base defaults after those are
			// applied.
			Rate = 6;
			MemoryReservationInKiloBytes = 500;
		}
	}
}
