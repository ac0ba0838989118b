/*
 * Exposes the physics vehicle's Transform through IVehicleTransform. Every property reads the live
 * transform, so values always reflect the current frame. Before SetVehiclePhysics runs, the stored
 * transform is null and any access throws NullReferenceException.
 */
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics {
	
	public class VehicleTransform : IVehicleTransform, IVehiclePhysicsReliant {

		private Transform vehicle;

		#region IVehiclePhysicsReliant implementation
		public void SetVehiclePhysics (VehicleBase vehiclebase)
		{			
			this.vehicle = vehiclebase.transform;
		}
		#endregion

		#region IVehicleTransform implementation
		public Vector3 Position {
			get {
				return vehicle.position;
			}
		}

        public Vector3 Forward {
            get {
                return vehicle.forward;
            }
        }

        public Vector3 Up {
            get {
                return vehicle.up;
            }
        }

        public Transform Transform
        {
            get
            {
                return vehicle;
            }
        }

        /// <summary>
        /// TransformPoint applies position, rotation and scale, so a local offset is scaled with
        /// the vehicle.
        /// </summary>
        public Vector3 LocalToWorld(Vector3 local)
        {
            return vehicle.TransformPoint(local);
        }

        public Quaternion Rotation {
			get {
				return vehicle.rotation;
			}
		}
		#endregion		
	}
}
