/*
 * Replays recorded poses of several AGX rigid bodies by setting their native physics position and
 * rotation rather than their Unity transforms. InitPlayer switches an attached AlgoryxRigidBodies
 * component to replay physics when one is present, then gathers transforms from the rigid bodies
 * descriptor. LoadData reads the entry count and the keyed frames, and Play applies frame entry i
 * to transform i.
 */
using System.Collections.Generic;
using System.IO;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;
using VehicleDynamics.AGX;
using AGXUnity.Utils;
using TextureArrayInspector;

namespace TellaDor.Services.Replay
{
	public class ReplayAGXRigidbodiesPlayer : ReplayBasePlayer<ReplayMultipleTransformData>
	{
		private List<Transform> _palletLoads = new List<Transform>();

		private int _length;

		public override void InitPlayer()
		{
			AlgoryxRigidBodies algoryxRigidBodies = GetComponent<AlgoryxRigidBodies>();

			if (ObjectUtil.IsNotNull(algoryxRigidBodies))
			{
				algoryxRigidBodies.SetReplayAGXPhysics();
			}

			AGXMultipleRigidbodiesDescriptor component = GetComponent<AGXMultipleRigidbodiesDescriptor>();

			for (var i = 0; i < component.Transforms.Count; i++)
			{
				_palletLoads.Add(component.Transforms[i]);
			}
		}
		public override void Play(int index)
		{
			ReplayMultipleTransformData data = RecordData.Get(index);

			for (var i = 0; i < _length; i++)
			{
				Transform _transform = _palletLoads[i];

				// Transforms without an AGX rigid body are skipped, so their recorded entries have
				// no effect.
				AGXUnity.RigidBody _rigidBody = _transform.GetComponent<AGXUnity.RigidBody>();

				if (_rigidBody != null)
				{
					// Position and rotation go through the handed conversion helpers before
					// reaching the native body; the stored Euler rotation is first turned into a
					// quaternion.
					_rigidBody.Native.setPosition(data.Transforms[i].Position.ToHandedVec3());
					_rigidBody.Native.setRotation(
						(data.Transforms[i].Rotation.EulerToQuat()).ToHandedQuat()
						);

				}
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
			// The count must be read before the frames, because each frame record is sized by
			// _length.
			LoadDefaultData(reader);
			int key = reader.ReadInt32();

			// Reads keyed frames until the -1 key; each frame holds _length transforms.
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
