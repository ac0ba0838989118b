/*
 * Two signal payloads for spawn requests: one carries a Transform, the other a position and
 * rotation. Each property has a private setter and is set only by its constructor.
 */
using UnityEngine;

namespace TellaDor.Signals
{
	public class SpawnRequestedSignalByTransform
	{
		public Transform Value { get; private set; }

		public SpawnRequestedSignalByTransform(Transform value)
		{
			Value = value;
		}
	}

	public class SpawnRequestedSignalByVectorQuaternion
	{
		public Vector3 Position { get; private set; }
		public Quaternion Rotation { get; private set; }

		public SpawnRequestedSignalByVectorQuaternion(Vector3 vector3, Quaternion quaternion)
		{
			Position = vector3;
			Rotation = quaternion;
		}
	}
}
