using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Zenject;

namespace VehicleDynamics
{
    [System.Serializable]
    public class RearCameraComponent : ComponentBasedModel.BaseVehicleComponent, IRearCamera
    {
        private VehiclePhysics.VehicleBase _vehicle; 
        private AuxCamerasDescriptor _auxCamerasDescriptor; 
        
        // time until the rear camera shuts down again after being enabled by input
        private int timeToShutdown = 30;

        [Inject]
        protected TellaDor.Services.IDataBusService databus;
        public bool IsRearCamera { get; set; }
        
        private bool enableByInput;

        /// <summary>
        /// databus must already be injected here, because SubscribeToBus uses it immediately.
        /// </summary>
        public override void InjectDependencies(ComponentBasedModel.IContainer container)
        {
            _vehicle = container.GetVehicleComponent<Vehicle>().VehicleBase;
            _auxCamerasDescriptor = _vehicle.GetComponentInChildren<AuxCamerasDescriptor>();

            SubscribeToBus();
        }

        public void RearCamera(bool enable)
        {
            // Acts only on a change. The coroutine is started and stopped by the same name string,
            // so StopCoroutine matches it.
            if (enableByInput != enable)
            {
                _auxCamerasDescriptor.enableByInput = enable;
                enableByInput = enable;
                IsRearCamera = enable;

                // Turning the camera off cancels the pending automatic shutdown.
                if (IsRearCamera)
                    StartCoroutine("ShutdownCameras");
                else
                    StopCoroutine("ShutdownCameras");
            }
        }
        
        /// <summary>
        /// Shutdown REAR camera when switching back from rear view
        /// </summary>
        /// <returns></returns>
        private IEnumerator ShutdownCameras()
        {
            yield return new WaitForSeconds(timeToShutdown);
                
            // Only the descriptor and IsRearCamera are reset; enableByInput keeps its value.
            _auxCamerasDescriptor.enableByInput = false;
            IsRearCamera = false;
        }

        /// <summary>
        /// Register to manual and automatic gears in order to Activate Rear Camera when gear is R
        /// </summary>
        protected void SubscribeToBus()
        {
            databus.SubscribeOnChangeValue(DataBusKey.AutomaticGear, HandleAutomaticRearGear);
            databus.SubscribeOnChangeValue(DataBusKey.Gear, HandleManualRearGear);
        }

        protected void UnsubscribeToBus()
        {
            databus.UnsubscribeOnChangeValue(DataBusKey.AutomaticGear, HandleAutomaticRearGear);
            databus.UnsubscribeOnChangeValue(DataBusKey.Gear, HandleManualRearGear);
        }
        
        /// <summary>
        /// used to handle auxiliary camera activation pushed by manual gearbox(R)
        /// </summary>
        /// <param name="obj"></param>
        private void HandleManualRearGear(TellaDor.Services.DataBusObject obj)
        {
            // The manual gear value -1 means reverse. It only counts when the descriptor's
            // manualGearAffects is set.
            if (_auxCamerasDescriptor.manualGearAffects)
                IsRearCamera = (int)obj.Value == -1;
        }

        /// <summary>
        /// used to handle auxiliary camera activation pushed by automatic gearbox(R)
        /// </summary>
        /// <param name="obj"></param>
        private void HandleAutomaticRearGear(TellaDor.Services.DataBusObject obj)
        {
            // Unlike the manual gear, the automatic gear always drives IsRearCamera. Neither gear
            // handler touches the input-driven timer.
            IsRearCamera = (GearboxAutomaticGear) obj.Value == GearboxAutomaticGear.R;
        }

        private void OnDestroy()
        {
            // Must pass the same method groups used in SubscribeToBus so the handlers are actually
            // removed.
            UnsubscribeToBus();
        }
    }
}
