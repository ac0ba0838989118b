/*
 * Trailer pieces: the shared vehicle pieces plus one extra slot for the front joint.
 */
using System;

namespace VehicleFactory
{
		[Serializable]
		public class TrailerPieceCollection : VehiclePieceCollection
		{
			public VehiclePiece frontJointPrefab;
		}
}
