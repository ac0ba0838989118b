using agx;
using UnityEngine;
using VehicleDynamics.AGX;
using VehicleDynamics.ComponentBasedModel;
using AGXUnity;

namespace VehicleDynamics {
    /// <summary>
    /// Moves the body's center of mass vertically with the boom value every frame.
    /// </summary>
    public class SkidSteerLoaderStabilityComponent : BaseVehicleComponent
    {
        private WheelLoaderController _wheelLoaderController;
        [SerializeField]
        private AGXUnity.RigidBody _body;

        [SerializeField]
        private AnimationCurve centerOfMassYCurve;

        private bool init;

        public override void InjectDependencies(IContainer container)
        {
            base.InjectDependencies(container);
            _wheelLoaderController = container.GetVehicleComponent<WheelLoaderController>();
        }

        public override void Init()
        {
            // The user offset only takes effect once the default offset is switched off.
            _body.MassProperties.CenterOfMassOffset.UseDefault = false;
            init = true;
        }

        private void Update()
        {
            // Nothing is written before Init has switched off the default offset.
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
            float yValue = centerOfMassYCurve.Evaluate(_wheelLoaderController.BoomValue);
            // Only Y is set; the X and Z offsets are always 0.
            var y = new Vector3(0, yValue, 0);
            _body.MassProperties.CenterOfMassOffset.UserValue = y;

        }


    }
}
