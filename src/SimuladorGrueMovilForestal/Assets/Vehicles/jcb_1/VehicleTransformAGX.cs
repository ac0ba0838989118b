/*
 * Exposes the position, orientation and point conversion of a single Unity Transform through
 * IVehicleTransform, reading the transform live on every access.
 */
using AGXUnity;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.AGX
{
    public class VehicleTransformAGX : BaseVehicleComponent, IVehicleTransform
    {
        Transform _baseTransform;

		/// <summary>
		/// Components created with AddComponent, as ExtendedAlgoryxInternalInterfaces does, get
		/// their transform from SetBaseTransform rather than from this constructor.
		/// </summary>
		public VehicleTransformAGX(Transform algoryxPhysicsRigidbody)
        {
            _baseTransform = algoryxPhysicsRigidbody;
        }

        public void SetBaseTransform (Transform t)
        {
            _baseTransform = t;
        }
   
	
		#region IVehicleTransform implementation
		public Vector3 Position 
		{
			get{ 
				return _baseTransform.position;
			}
		}

		public Vector3 Forward 
		{
			get
			{
				// Only Forward checks for a missing or destroyed transform, logging a warning and
				// returning Vector3.zero. The other members use the transform directly.
				if(_baseTransform)
					return _baseTransform.forward;
				else
				{
					Debug.LogWarning("Trying to get the Forward of a VehicleTransformAGX that does not exist");
					return Vector3.zero;
				}
			}
		}

		public Vector3 Up 
		{
			get{ 
				return _baseTransform.up;
			}
		}

		public Quaternion Rotation 
		{
			get{ 
				return _baseTransform.rotation;
			}
		}

		public Transform Transform 
		{
			get{ return _baseTransform; }
		}

		public Vector3 LocalToWorld(Vector3 local)
		{
			return _baseTransform.TransformPoint(local);
		}
		#endregion
        
    }
}
