using System;
using UnityEngine;

namespace VehicleDynamics{
	/// <summary>
	/// Accelerometer, which computes instant acceleration
	/// however, it also contains averaging version, which is 
	/// counted from previous values.
	/// </summary>
	public interface IAccelerometer : IComponent
	{
		/// <summary>
		/// Invoked on spike of high acceleration, which is 
		/// good for collision detection for example. Of course it can be tweaked by 
		/// modifying model curves.
		/// </summary>
		event Action<float> OnHighAcceleration;
		
		/// <summary>
		/// Raw velocity.
		/// </summary>
		Vector3 Velocity { get; }

		/// <summary>
		/// Raw acceleration.
		/// </summary>
		Vector3 Acceleration { get; }

		/// <summary>
		/// Magnitude of computed acceleration,
		/// which is directly proportional to output
		/// of the OnHighAcceleration
		/// </summary>
		float CollisionAccelerationMagnitude { get; }
		
		/// <summary>
		/// Average acceleration over window, which count can be set in 
		/// scriptable object.
		/// </summary>
		float CollisionAccelerationAverage { get; }
	}
}
