using agx;
using UnityEngine;
using VehicleDynamics.AGX;
using VehicleDynamics.ComponentBasedModel;
using AGXUnity;

namespace VehicleDynamics {
    /// <summary>
    /// Shifts the center of mass by roll angle, but only while the boom is above
    /// thresholdBoomValue.
    /// </summary>
    public class WheelloaderStabilityComponent : BaseVehicleComponent {

        [SerializeField]
        float thresholdBoomValue = 0.5f;
        private WheelLoaderXEController _wheelLoaderController;
        private InclinometerAGX _inclinometer;

        [SerializeField]
        private AGXUnity.RigidBody _body;

        [SerializeField]
        private AnimationCurve centerOfMassYCurve;

        private bool init;
        public override void Init()
        {
            _body.MassProperties.CenterOfMassOffset.UseDefault = false;
            // Both components must be on the same GameObject.
            _wheelLoaderController = GetComponent<WheelLoaderXEController>();
            _inclinometer = GetComponent<InclinometerAGX>();
            init = true;

        }

        private void Update()
        {
            if (!init)
            {
                return;
            }

            SetBodyCenterOfMassDependingOnBoomValue();

        }

        /// <summary>
        /// Seteamos el body.CenterOfMass segun una curva que hemos creado, en vez de tenerlo de manera fija como estaba con el 0.5f;
        /// Hay que tener en cuenta que tenemos que definir el CenterOfMass por defecto en el body
        /// </summary>
        public void SetBodyCenterOfMassDependingOnBoomValue()
        {
            // The curve input is the roll magnitude, so left and right roll give the same offset.
            // With the boom at or below the threshold, the curve is read at 0.
            var yValue = _wheelLoaderController.BoomValue > thresholdBoomValue ? centerOfMassYCurve.Evaluate(Mathf.Abs(_inclinometer.Rolling)) : centerOfMassYCurve.Evaluate(0);


            // The X and Z offsets are always 0.
            var y = new Vector3(0, yValue, 0);
            _body.MassProperties.CenterOfMassOffset.UserValue = y;

        }


    }
}
