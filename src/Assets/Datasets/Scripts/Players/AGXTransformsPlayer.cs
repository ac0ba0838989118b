/*
 * Replays recorded poses of the transforms listed by a multiple-transforms descriptor, writing
 * world position and Euler angles straight onto each transform. InitPlayer disables any AGX rigid
 * body component on those transforms while gathering them. LoadData reads the count and then keyed
 * frames up to a -1 key.
 */
using System.Collections.Generic;
using System.IO;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
	public class ReplayAGXTransformsPlayer : ReplayBasePlayer<ReplayMultipleTransformData>
	{
		private List<Transform> _palletLoads = new List<Transform>();

		private int _length;

		public override void InitPlayer()
		{
			AGXMultipleTransformsDescriptor component = GetComponent<AGXMultipleTransformsDescriptor>();

			for (var i = 0; i < component.Transforms.Count; i++)
			{
				_palletLoads.Add(component.Transforms[i]);

				AGXUnity.RigidBody _rigidBody = component.Transforms[i].GetComponent<AGXUnity.RigidBody>();

				// The check lets transforms that have no rigid body be tracked as well; only the
				// component is disabled, and the object keeps it.
				if (ObjectUtil.IsNotNull(_rigidBody))
				{
					_rigidBody.enabled = false;
				}
			}
		}
		public override void Play(int index)
		{
			ReplayMultipleTransformData data = RecordData.Get(index);

			// Entry i of the frame goes to transform i, so the descriptor order must match the
			// order the recorder used.
			for (var i = 0; i < _length; i++)
			{
				_palletLoads[i].position = data.Transforms[i].Position;
				_palletLoads[i].eulerAngles = data.Transforms[i].Rotation;
			}
		}

		public override void LoadDefaultData(BinaryReader reader)
		{
			_length = reader.ReadInt16();
		}

		protected override void DoDestroy()
		{
			base.DoDestroy();

			_palletLoads.Clear();
			_palletLoads = null;
		}

		public override void LoadData(BinaryReader reader, int lastIndex)
		{
			LoadDefaultData(reader);
			int key = reader.ReadInt32();

			// Each key other than -1 is a frame index followed by _length transform entries.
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
