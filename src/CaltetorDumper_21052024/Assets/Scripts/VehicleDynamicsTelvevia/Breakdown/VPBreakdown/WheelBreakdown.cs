using TellaDor.Vehicles;
using VehicleDynamics.Components;
using VehiclePhysics;
using UnityEngine;

namespace VehicleDynamics.Breakdown
{
#if UNITY_EDITOR
    using UnityEditor;

    [CustomEditor(typeof(WheelBreakdown), true)]
    public class WheelBreakdownEditor : BreakdownEditor
    {
    }
#endif

    public abstract class WheelBreakdown : Breakdown
    {
        IWheels wheels;
        protected VehicleBase vehicleBase;

        public override void Setup(IUserVehicle usrVehicle)
        {
            base.Setup(usrVehicle);
            vehicleBase = vehicle.VehicleBase;
            wheels = vehicle.GetInteriorComponent<IWheels>();
        }

        /// <summary>
        /// Obtenemos la rueda del vehicle config
        /// </summary>
        protected VPWheelCollider GetWheel()
        {
            int wheelIndex = GetWheelIndex(0, WheelPosition.Default);
            return ((VehicleDynamicWheelState)wheels.WheelStates()[wheelIndex]).wheelCol;
        }

        /// <summary>
        /// Obtiene el numero de la rueda argumentando su eje y side.
        /// </summary>
        protected int GetWheelIndex(int axle, WheelPosition side)
        {
            return vehicleBase.GetWheelIndex(axle, side.Translate2VehicleBaseWheelPos());
        }

        protected float GetWheelRadius(int wheelIndex)
        {
            return vehicleBase.GetWheelRadius(wheelIndex);
        }

        /// <summary>
        /// Obtiene el tipo de friccion de la rueda.
        /// </summary>
        protected TireFriction GetTireFriction()
        {
            var frontRearTires = vehicleBase.GetComponent<FrontRearTires>();
            if (frontRearTires != null)
                return frontRearTires.frontTires;

            if (vehicleBase is VPVehicleController)
                return ((VPVehicleController)vehicleBase).tireFriction;

            if (vehicleBase is VPTwoWheelController)
                return ((VPTwoWheelController)vehicleBase).tireFriction;
            return null;
        }

        /// <summary>
        /// Cambia el radio de la rueda en la wheelindex seteada de su vehicleconfig.
        /// </summary>
        protected void SetWheelRadius(int wheelIndex, float newRadius)
        {
            vehicleBase.SetWheelRadius(wheelIndex, newRadius);
        }

        /// <summary>
        /// Cambia la friccion de la rueda en la wheelindex de su config vehicle
        /// </summary>
        protected void SetWheelTireFriction(int wheelIndex, TireFriction newTyreFriction)
        {
            vehicleBase.SetWheelTireFriction(wheelIndex, newTyreFriction);
        }

        protected TireFriction GetWheelTireFriction(int wheelIndex)
        {
            return vehicleBase.GetWheelTireFriction(wheelIndex);
        }

    }
}
