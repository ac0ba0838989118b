/*
 * Drives a WheelLoaderControl found on the vehicle root. Boom input passes only while the engine
 * works and the arm is enabled, and bucket input additionally needs the bucket enabled; otherwise
 * 0 is sent. Toggling either flag changes nothing already written, so it takes effect on the next
 * Set call.
 */
using UnityEngine;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    public class WheelLoader : IWheelLoader
    {
        private WheelLoaderControl wheelLoaderControl;
        private IEngine engine;

        public static WheelLoader CreateIfWheelLoader(Vehicle vehicle)
        {
            // Only the root object is searched. Returns null when the component is absent.
            WheelLoaderControl wheelLoaderControl = vehicle.VehicleBase.GetComponent<WheelLoaderControl>();
            if(wheelLoaderControl != null)
            {
                var engine = vehicle.GetInteriorComponent<IEngine>();
                return new WheelLoader(wheelLoaderControl, engine);

            }
            return null;
        }
        private bool armEnabled = true;
        private bool bucketEnabled = true;
        private WheelLoader(WheelLoaderControl wheelLoaderControl, IEngine engine)
        {
            this.engine = engine;
            this.wheelLoaderControl = wheelLoaderControl;
        }

        public Quaternion BoomLocalRotation => wheelLoaderControl.boomJoint.transform.localRotation;

        public Quaternion BucketLocalRotation => wheelLoaderControl.bucketJoint.transform.localRotation;

        public Quaternion SteeringLocalRotation => wheelLoaderControl.steeringJoint.transform.localRotation;


        public void SetBoomInput(float input)
        {
           wheelLoaderControl.boomInput = engine.IsWorking() && armEnabled ? input : 0;
        }

        public void SetBucketInput(float input)
        {
            // Disabling the arm also zeroes bucket input, even with BucketEnabled true.
            wheelLoaderControl.bucketInput = engine.IsWorking() && armEnabled && bucketEnabled ? input : 0;
        }


        public float BoomPosition => wheelLoaderControl.boomPosition;

        public float BucketPosition => wheelLoaderControl.bucketPosition;

        public bool ArmEnabled
        {
            get
            {
                return armEnabled;
            }

            set
            {
                armEnabled = value;
            }
        }

        public bool BucketEnabled
        {
            get
            {
                return bucketEnabled;
            }

            set
            {
                bucketEnabled = value;
            }
        }
    }
}
