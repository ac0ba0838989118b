/*
 * Front openable bucket: an input setter and getter, its position and rotation, open and close
 * pedal readings, and a working check.
 */
using UnityEngine;

namespace VehicleDynamics{
	public interface IExcavatorOpenableBucket
	{
		void SetFrontBucketInput (float input);
		float GetFrontBucketInput ();
		float FrontBucketPosition { get; }
		float GetOpenBucketPedal ();
		float GetCloseBucketPedal ();
		Quaternion FrontBucketLocalRotation { get; }
		bool IsBucketOpeningWorking ();
	}
}
