/*
 * Drives the bus interior sounds through the global audio service. A crowd event and an interior
 * velocity event start in InitManager, a ramp event follows the entrance ramp's movement, and a
 * coroutine plays an occasional cough or telephone event while passengers are aboard. The cargo
 * fill level sets the crowd intensity parameter at start and on every load change, and the vehicle
 * speed sets the velocity parameter on every update. FinalizeManager stops the coroutine and the
 * crowd event, then calls the base class.
 */
using System.Collections;
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class BusAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService vehicleService;

        private ICargo cargo;
        private IRampControl ramp;

        private PlayingAudioId PassengersAudio = null;
        private PlayingAudioId InteriorAudio = null;

        private PlayingAudioId RampMoving = null;

        private AudioID[] randomEvents = new AudioID[]
        {
            AudioConstants.Event.Cough,
            AudioConstants.Event.Telephone
        };

        protected override void InitManager()
        {
            cargo = vehicleService.MainVehicle.GetComponentInVehicle<ICargo>();
            ramp = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IRampControl>();
            PassengersAudio = PlayEvent(AudioConstants.Event.Crowd_Bus_In, gameObject);
            InteriorAudio = PlayEvent(AudioConstants.Event.Interior_Velocity, gameObject);
            // Called once directly so the crowd intensity matches the starting load before the
            // first OnLoadChanged event.
            Cargo_OnLoadChanged();

            cargo.OnLoadChanged += Cargo_OnLoadChanged;

            //Sincronizamos con la posicion del modelo del vehiculo
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(
                vehicleService.MainVehicle.Model3D.transform, this.transform);

            StartCoroutine(Co_RandomEvents());
        }

        protected override void UpdateManager()
        {
            // The speed is taken as an absolute value and mapped from the 0–130 km/h range onto
            // 0–1, so reversing counts the same as driving forward and 65 km/h gives 0.5.
            float referenciaKM = 130f;
            //Actualizamos el sonido segun la velocidad del vehiculo
            var velocidad = MathUtils.Scale(Mathf.Abs(vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour()), 0f, referenciaKM, 0f, 1f);
            globalAudioService.SetValue(AudioConstants.Parameters.Velocity, velocidad, gameObject);

            UpdateRampSound();
        }

        private void UpdateRampSound()
        {
            if (ramp == null) return;

            // RampMoving also serves as the playing flag. An event starts only when none is held,
            // and it is stopped and cleared when the ramp halts, so only one ramp event plays at a
            // time.
            if (ramp.IsMoving && ObjectUtil.IsNull(RampMoving))
            {
                RampMoving = PlayEvent(AudioConstants.Event.Entrance_Ramp, gameObject);
            }
            else if (!ramp.IsMoving && ObjectUtil.IsNotNull(RampMoving))
            {
                StopEvent(RampMoving);
                RampMoving = null;
            }
        }

        private void Cargo_OnLoadChanged()
        {
            globalAudioService.SetValue(AudioConstants.Parameters.Crowd_Intensity_Bus_In, cargo.FillLevel());
        }

        IEnumerator Co_RandomEvents()
        {
            while (true)
            {
                // The delay in seconds is drawn with the float overload, and its upper bound grows
                // with the fill level: a full bus waits between 30 and 60 seconds.
                yield return new WaitForSeconds(Random.Range(30f, 60f * cargo.FillLevel()));
                if (cargo.FillLevel() > 0f)
                {
                    // The integer overload excludes its upper bound, so the index is 0 or 1 and
                    // either event can be chosen.
                    PlayEvent(randomEvents[Random.Range(0, randomEvents.Length)], gameObject);
                }
            }
        }

        protected override void FinalizeManager()
        {
            StopAllCoroutines();

            if (ObjectUtil.IsNotNull(PassengersAudio))
            {
                StopEvent(PassengersAudio);
                PassengersAudio = null;
            }

            base.FinalizeManager();
        }
    }
}
