/*
 * Turns adhesion on a granular contact material on or off each frame from the loader's boom value.
 * The configured force and overlap are applied only while BoomValue is below the threshold;
 * otherwise both are written as zero.
 */
using AGXUnity;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics.AGX;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics {
    public class BucketParticleRetainerComponent: BaseVehicleComponent {

        [SerializeField] private ContactMaterial contactMatWithGranular;
        [SerializeField] private float _adhesiveForce = 1000000;
        [SerializeField] private float _adhesiveOverlap = 0.01f;
        [SerializeField] private float _bucketTiltThreshold;

        private WheelLoaderController _wheelLoaderController;

        public override void Init() {
            // The WheelLoaderController must be on the same GameObject, and Init has to run before
            // the first OnUpdate reads it.
            _wheelLoaderController =
                this.GetComponent<WheelLoaderController>();
        }

        public override void OnUpdate() {
            this.SetMatAdhesiveForce();
        }

        private void SetMatAdhesiveForce() {
            
            float adhesiveForce = 0;
            float adhesiveOverlap = 0;

            // With the default threshold of 0, adhesion applies only while BoomValue is negative.
            if (_wheelLoaderController.BoomValue < _bucketTiltThreshold) {
                adhesiveForce = _adhesiveForce;
                adhesiveOverlap = _adhesiveOverlap;
            }

            contactMatWithGranular.AdhesiveForce = adhesiveForce;
            contactMatWithGranular.AdhesiveOverlap = adhesiveOverlap;

        }
    }
}
