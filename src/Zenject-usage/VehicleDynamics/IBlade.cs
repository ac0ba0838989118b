using UnityEngine;

namespace VehicleDynamics{
	/// <summary>
	/// Read-only view of a blade: input, angle, reach and snow-removal totals. No setters are
	/// declared here.
	/// </summary>
	public interface IBlade
	{
		/// <summary>
		/// Input between -1, 1.
		/// </summary>
		float TurnInput { get; }

		/// <summary>
		/// Between 0 and normal of max blade turn angle.
		/// </summary>
		float TurnPercentage { get; }

		/// <summary>
		/// Benchmark angle per second.
		/// In the case of snowplow, it means the amount is mechanically set together with
		/// the blade position.
		/// </summary>
		float TurnSpeed { get; }

		/// <summary>
		/// Blade angle.
		/// </summary>
		float Turn { get; }


		float TurnFromMinimum {get;}

		/// <summary>
		/// Blade range from center to side.
		/// </summary>
		float Range { get; }

		/// <summary>
		/// Affected area on the plane beneath the blade.
		/// </summary>
		float AffectedArea { get; }

		/// <summary>
		/// Affected area above the plane beneath the blade.
		/// </summary>
		float AffectedHeight { get; }

		/// <summary>
		/// Could be also (blade.RemovingRate * blade.ThrowingDistance).
		/// High number of removing positions, that would cause FPS drops.
		/// That HashSet helps modifying only few positions.
		/// The uniqueness of the positions could have been done the same,
		/// by appending all positions to the HashSet with lookup ~
		/// performance cost wasteful. Precision delta for that purposes is 
		/// 0.1 -> Vector3 is therefore rounded.
		/// But it helps getting the removal rate (1 % change a second) for example.
		/// </summary>
		float RemovingRate { get; }

		/// <summary>
		/// Total amount of snow removed.
		/// If snow was thrown to another place, it doesn't apply.
		/// </summary>
		float SnowRemovedAccumulated { get; }

		/// <summary>
		/// Put before meters of snow, before throwing snow with simulated air-flow.
		/// </summary>
		float ThrowingDistance { get; }
		/// <summary>
		/// Bounds is a struct, so callers get a copy. Changing that copy does not change the blade.
		/// </summary>
		Bounds LocalBounds { get; }


		/// <summary>
		/// Vector3 is a struct, so this is returned by value. Writing to the result has no effect
		/// on the source.
		/// </summary>
		Vector3 LimitPosition { get; }
	}
}
