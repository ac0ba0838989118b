/*
 * Each fixed update reads the AGX rigid body's velocity and acceleration, converts them to Unity
 * handedness and the body's local frame, then applies the optional X and Z flips and the X/Z swap.
 * InjectDependencies subscribes to the vehicle rigidbody's collision event. Each collision records
 * the current acceleration magnitude, which feeds CollisionAccelerationAverage and is raised
 * through OnHighAcceleration.
 */
using System.Collections.Generic;
using System.Linq;
using agxCollide;
using AGXUnity.Utils;
using UnityEngine;
using VehicleDynamics.Components;
using static VehicleDynamics.Utils;

namespace VehicleDynamics.AGX
{
	public class AccelerometerAGX : VehicleDynamics.ComponentBasedModel.BaseVehicleComponent, IAccelerometer
	{
		public AGXUnity.RigidBody rb;

		[SerializeField]
		private Vector3 acceleration;
		Vector3 acceleration2;

		[SerializeField]
		private Vector3 velocity;

		[SerializeField]
		private bool invertX;
		
		[SerializeField]
		private bool invertZ;

		[SerializeField]
		private bool swapXZ;

		private float _collisionAccelerationMagnitude;
		
		[Range(0, 10)]
		[SerializeField]
		[Tooltip("Threshold in m/s^2")]
		private float accelerationThresholdToNotify = 3.0f;
		
		/// <summary>
		/// Acceleration magnitudes recorded at collisions. The average covers every value since
		/// creation, and Shutdown discards the list.
		/// </summary>
		private List<float> _accelerationValues = new List<float>();

		public Vector3 Velocity
		{
			get => velocity;
			private set => velocity = value;
		}

		Vector3 prevVelocity;

		public Vector3 Acceleration
		{
			get => acceleration;
			set => acceleration = value;
		}

		public float CollisionAccelerationMagnitude { get; private set; }

		public float CollisionAccelerationAverage
		{
			get
			{
				// LINQ Average throws on an empty sequence, so no recorded collisions yields 0.
				if (_accelerationValues.Count == 0)
					return 0f;
				return _accelerationValues.Average();
			}
		}

		public event System.Action<float> OnHighAcceleration;

		public override void OnFixedUpdate()
		{
			if (rb == null)
				return;

			// The previous velocity is saved before Velocity is overwritten.
			prevVelocity = velocity;

			Velocity = rb.transform.InverseTransformDirection(rb.Native.getVelocity().ToHandedVector3());
			acceleration = rb.transform.InverseTransformDirection(rb.Native.getAcceleration().ToHandedVector3());

			// Flips happen before the swap: (1, 0, 2) with invertX and swapXZ becomes (-1, 0, 2),
			// then (2, 0, -1). Velocity gets none of these adjustments.
			if (invertX)
				acceleration.x = -acceleration.x;
			if (invertZ)
				acceleration.z = -acceleration.z;

			if (swapXZ)
			{
				var temp = acceleration.x;
				acceleration.x = acceleration.z;
				acceleration.z = temp;
			}
		}

		public override void Shutdown()
		{
			_accelerationValues.Clear();
			_accelerationValues = null;
		}

		void CheckVehicleCollision()
		{
			float accelMag = acceleration.magnitude;
			if (accelMag > accelerationThresholdToNotify)
			{
				_accelerationValues.Add(accelMag);
			}
		}

		private
			bool _startedCheck;

		private VehicleDynamics.Components.AlgoryxVehicleRigidbody _algoryxRigidbody;

		public override void InjectDependencies(ComponentBasedModel.IContainer container)
		{
			// The cast requires the vehicle's IVehicleRigidbody to be an AlgoryxVehicleRigidbody;
			// any other type throws InvalidCastException.
			_algoryxRigidbody = (VehicleDynamics.Components.AlgoryxVehicleRigidbody) container.GetVehicleComponent<IVehicleRigidbody>();
			_algoryxRigidbody.OnAlgoryxCollision += HandleCollision;
		}

		/// <summary>
		/// Uses the acceleration from the latest fixed update with no threshold, so every collision
		/// is recorded and raised regardless of size.
		/// </summary>
		void HandleCollision(GeometryContact arg1, Tags[] arg2)
		{
			float accelMag = acceleration.magnitude;
			_accelerationValues.Add(accelMag);
			OnHighAcceleration?.Invoke(accelMag);
		}

		void OnDestroy()
		{
			_algoryxRigidbody.OnAlgoryxCollision -= HandleCollision;
		}
	}
}
