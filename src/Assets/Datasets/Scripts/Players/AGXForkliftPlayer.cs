/*
 * Replays recorded forklift motion by writing stored world positions and Euler rotations back onto
 * the forklift's part transforms. InitPlayer gathers the transforms from the fork parts descriptor
 * in a fixed order. LoadData reads a part count and then keyed frames until a -1 key. Play copies
 * a frame's entries onto the gathered transforms by index. The gathering order must match the
 * forklift recorder's order, because frame entry i is applied to list entry i.
 */
using System.Collections.Generic;
using System.IO;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;
using VehicleDynamics.Descriptors.Algoryx;

namespace TellaDor.Services.Replay
{
	public class ReplayAGXForkliftPlayer : ReplayBasePlayer<ReplayMultipleTransformData>
	{
		private List<Transform> _forkliftComponents = new List<Transform>();
		
		private int _length;

		public override void InitPlayer()
		{
			AGXFrontForkPartsDescriptor component = GetComponent<AGXFrontForkPartsDescriptor>();
			// Both outer nails must be assigned for either to be added; if one is missing, neither
			// is tracked, so the list length depends on this check.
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

			// Wheels are added last, so their indices follow the fixed parts and any outer nails.
			for (var i = 0; i < component.Wheels.Count; i++)
			{
				_forkliftComponents.Add(component.Wheels[i]);
			}
		}

		public override void Play(int index)
		{
			ReplayMultipleTransformData data = RecordData.Get(index);

			// Iterates the count read from the stream, not the list size; the two are expected to
			// agree with the recorder's component count.
			for (var i = 0; i < _length; i++)
			{
				_forkliftComponents[i].position = data.Transforms[i].Position;
				_forkliftComponents[i].eulerAngles = data.Transforms[i].Rotation;
			}
		}

		public override void LoadDefaultData(BinaryReader reader)
		{
			// The count is stored as a 16-bit value and widened to int here.
			_length = reader.ReadInt16();
		}

		protected override void DoDestroy()
		{
			base.DoDestroy();

			_forkliftComponents.Clear();
			_forkliftComponents = null;
		}

		public override void LoadData(BinaryReader reader, int lastIndex)
		{
			// LoadDefaultData must run first because the size of each frame record depends on
			// _length.
			LoadDefaultData(reader);
			int key = reader.ReadInt32();

			// A key of -1 ends the frame list; every other key is a frame index paired with one
			// record of _length transforms.
			while (key != -1)
			{
				ReplayMultipleTransformData data = new ReplayMultipleTransformData(_length);
				data.Read(reader);

				RecordData.Add(key, data);

				key = reader.ReadInt32();
			}

			RecordData.FinishTimeline(lastIndex);
		}
	}
}
