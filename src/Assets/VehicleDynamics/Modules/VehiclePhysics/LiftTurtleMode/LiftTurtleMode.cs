/*
 * Switches the vehicle's engine to a separate torque and RPM profile while the Turtle_Mode button
 * is held. Start saves the engine's current idle torque, peak torque, peak RPM and maximum RPM as
 * the normal profile. It then subscribes to the press and release of that action: pressing writes
 * the serialized turtle values, and releasing writes the saved values back. FinalizeInScene
 * removes both subscriptions.
 */
using Rewired;
using UnityEngine;
using VehiclePhysics;
using Zenject;
using TellaDor.Services;

namespace VehicleDynamics
{
    public class LiftTurtleMode : MonoBehaviour
    {
        float normalTorque;
        [SerializeField] float turtleTorque;

        float normalPeakTorque;
        [SerializeField] float turtlePeakTorque;

        float normalPeakRPM;
        [SerializeField] float turtlePeakRPM;

        float normalMaxRPM;
        [SerializeField] float turtleMaxRPM;
        
        private VPVehicleController m_vehicle;

        [Inject]
        private IInputService inputService;


        /// <summary>
        /// The normal values are saved before subscribing, so a release can never write back unset
        /// zeros. Subscription is skipped if no input service was injected.
        /// </summary>
        void Start()
        {
            m_vehicle = GetComponent<VPVehicleController>();

            normalTorque = m_vehicle.engine.idleRpmTorque;
            normalPeakTorque = m_vehicle.engine.peakRpmTorque;
            normalPeakRPM = m_vehicle.engine.peakRpm;
            normalMaxRPM = m_vehicle.engine.maxRpm;

            if (ObjectUtil.IsNotNull(inputService))
            {
                inputService.SubscribeButtonPressed(TurtleActive, (int) InputAction.TYPE.Turtle_Mode);
                inputService.SubscribeButtonReleased(TurtleInactive, (int) InputAction.TYPE.Turtle_Mode);
            }
        }

        /// <summary>
        /// Overwrites the engine settings in place; the original values survive only in the normal*
        /// fields saved in Start.
        /// </summary>
        private void TurtleActive(InputEventData obj)
        {
            m_vehicle.engine.idleRpmTorque = turtleTorque;
            m_vehicle.engine.peakRpmTorque = turtlePeakTorque;
            m_vehicle.engine.peakRpm = turtlePeakRPM;
            m_vehicle.engine.maxRpm = turtleMaxRPM;
        }

        private void TurtleInactive(InputEventData obj)
        {
            m_vehicle.engine.idleRpmTorque = normalTorque;
            m_vehicle.engine.peakRpmTorque = normalPeakTorque;
            m_vehicle.engine.peakRpm = normalPeakRPM;
            m_vehicle.engine.maxRpm = normalMaxRPM;
        }

        /// <summary>
        /// Unlike Start, this uses inputService without checking that it is set.
        /// </summary>
        public void FinalizeInScene()
        {
            inputService.UnsubscribeButtonPressed(TurtleActive, (int) InputAction.TYPE.Turtle_Mode);
            inputService.UnsubscribeButtonReleased(TurtleInactive, (int) InputAction.TYPE.Turtle_Mode);
        }
    }
}
