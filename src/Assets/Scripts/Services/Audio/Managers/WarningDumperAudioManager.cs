/*
 * Sounds warning tones for specific breakdown ids through two AudioSources. The intermittent
 * source covers the four low-oil-pressure dumper ids, and the continuous source covers low
 * battery. Once the vehicle service is ready, the object parents itself to the vehicle model and
 * fetches the breakdown controller, destroying itself if there is none. It then subscribes to
 * writes of the Breakdown data bus key. Each write either picks the tone from the written id when
 * it is broken down, or from the last entry of the controller's breakdown list when it is cleared.
 * PlayAudioSource stops both sources before playing, so only one tone sounds at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics.Breakdown;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class WarningDumperAudioManager : BaseAudioManager
    {
        [Inject] VehicleDynamics.IVehicleService vehicleService;
        [Inject] IDataBusService databus;

        public AudioSource audioSourceIntermittent;
        public AudioSource audioSourceContinuous;

        VehicleDynamics.Breakdown.IBreakdownController _breakdown;
        List<Breakdown> breakdowns = new List<Breakdown>();
        bool isBreakdown = false;

        protected override void InitManager()
        {
            // If the service is already ready the setup runs now; otherwise it is deferred to the
            // ready event.
            if (vehicleService.IsServiceReady)
            {
                InitializeWarningDumperDevice();
            }
            else
            {
                vehicleService.OnServiceReady += OnVehicleServiceReady;
            }

            // Both sources are enabled whichever path was taken, before any breakdown arrives.
            audioSourceIntermittent.enabled = true;
            audioSourceContinuous.enabled = true;
        }

        void OnVehicleServiceReady(IService service)
        {
            // Unsubscribes at once, so the setup runs only one time.
            vehicleService.OnServiceReady -= OnVehicleServiceReady;
            InitializeWarningDumperDevice();
        }

        private void InitializeWarningDumperDevice()
        {
            transform.SetParent(vehicleService.MainVehicle.Model3D.transform);
            // Sets world position to the origin and identity rotation after parenting.
            transform.SetPositionAndRotation(Vector3.zero, Quaternion.identity);

            _breakdown = vehicleService.MainVehicle.GetComponentInVehicle<VehicleDynamics.Breakdown.IBreakdownController>();

            // Without a controller the object is destroyed and returns before subscribing, so no
            // breakdown handler is registered.
            if(_breakdown == null)
            {
                Destroy(gameObject);
                return;
            }

            databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
        }

        void OnVehicleBreakdown(DataBusObject dataBusObject)
        {
            // Values that are not a Breakdown are ignored.
            if (dataBusObject.Value is Breakdown)
            {
                isBreakdown = ((Breakdown)dataBusObject.Value).IsBrokenDown;
                // The list is refreshed on every write but is read only in the cleared branch
                // below.
                breakdowns = _breakdown.GetBrokendowns();

                if (isBreakdown)
                {
                    // Any of the four oil-pressure ids selects the intermittent tone. Ids other
                    // than these and low battery change neither source.
                    if(((Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.LowSteeringOilPressureDumper || (((Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.LowBrakeOilPressureDumper ||
                       (((Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.LowTransmissionOilPressureDumper || (((Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.LowEngineOilPressureDumper))))
                    {
                        if (audioSourceContinuous.isPlaying)
                        {
                            audioSourceContinuous.Stop();
                        }
                        
                        // Starts only when it is not already playing, so repeated writes do not
                        // restart the tone.
                        if (!audioSourceIntermittent.isPlaying)
                        {
                            PlayAudioSource(audioSourceIntermittent);
                        }
                    }
                    else if (isBreakdown && ((Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.LowBatteryDumper)
                    {
                        if (audioSourceIntermittent.isPlaying)
                        {
                            audioSourceIntermittent.Stop();
                        }

                        if (!audioSourceContinuous.isPlaying)
                        {
                            PlayAudioSource(audioSourceContinuous);
                        }
                    }

                }
                else if(!isBreakdown)
                {
                    // The cleared breakdown leaves others active, so the last list entry decides
                    // which tone remains. For example, [LowBattery, LowEngineOilPressure] keeps
                    // the intermittent tone.
                    if(breakdowns.Count > 0)
                    {
                        // Stops the intermittent source if any entry is not an oil id, and the
                        // continuous source if any entry is not low battery. The check below then
                        // restarts the one the last entry needs.
                        foreach(Breakdown breakdown in breakdowns)
                        {
                            if(breakdown.Id != VehicleDynamics.Breakdown.Id.LowSteeringOilPressureDumper && breakdown.Id != VehicleDynamics.Breakdown.Id.LowBrakeOilPressureDumper &&
                               breakdown.Id != VehicleDynamics.Breakdown.Id.LowTransmissionOilPressureDumper && breakdown.Id != VehicleDynamics.Breakdown.Id.LowEngineOilPressureDumper)
                            {
                                StopAudioSource(audioSourceIntermittent);
                            }

                            if(breakdown.Id != VehicleDynamics.Breakdown.Id.LowBatteryDumper)
                            {
                                StopAudioSource(audioSourceContinuous);
                            }                                
                        }

                        if (breakdowns[breakdowns.Count - 1].Id == VehicleDynamics.Breakdown.Id.LowSteeringOilPressureDumper || breakdowns[breakdowns.Count - 1].Id == VehicleDynamics.Breakdown.Id.LowBrakeOilPressureDumper ||
                            breakdowns[breakdowns.Count - 1].Id == VehicleDynamics.Breakdown.Id.LowTransmissionOilPressureDumper || breakdowns[breakdowns.Count - 1].Id == VehicleDynamics.Breakdown.Id.LowEngineOilPressureDumper)
                        {
                            if (!audioSourceIntermittent.isPlaying)
                            {
                                PlayAudioSource(audioSourceIntermittent);
                            }
                        }
                        else if (breakdowns[breakdowns.Count - 1].Id == VehicleDynamics.Breakdown.Id.LowBatteryDumper)
                        {
                            if (!audioSourceContinuous.isPlaying)
                            {
                                PlayAudioSource(audioSourceContinuous);
                            }
                        }
                    }
                    else
                    {
                        // An empty list silences both tones.
                        StopAudioSources();
                    }
                }
            }
        }

        protected override void FinalizeManager()
        {
            // Unity's object bool test skips sources that were never assigned or are destroyed.
            if (audioSourceIntermittent)
            {
                audioSourceIntermittent.enabled = false;
            }

            if (audioSourceContinuous)
            {
                audioSourceContinuous.enabled = false;
            }
        }

        private void PlayAudioSource(AudioSource audioSource)
        {
            // Stopping both first means starting one tone always ends the other.
            StopAudioSources();
            audioSource.Play();
        }

        private void StopAudioSources()
        {
            audioSourceIntermittent.Stop();
            audioSourceContinuous.Stop();
        }

        private void StopAudioSource(AudioSource audioSource)
        {
            audioSource.Stop();
        }

    }
}
