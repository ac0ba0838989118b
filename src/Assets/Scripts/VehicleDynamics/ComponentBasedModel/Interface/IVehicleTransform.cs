/*
 * A component that gives the vehicle's position, axes, rotation and transform, and converts local
 * points to world space.
 */
using UnityEngine;

namespace VehicleDynamics {
    public interface IVehicleTransform : IComponent
	{
		Vector3 Position { get; }
		Vector3 Forward { get; }
		Vector3 Up { get; }
		Quaternion Rotation { get; }
		Transform Transform { get; }
		Vector3 LocalToWorld(Vector3 local);
	}

}
