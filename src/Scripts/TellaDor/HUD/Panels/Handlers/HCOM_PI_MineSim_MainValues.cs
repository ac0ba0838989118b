/*
 * Shows session statistics as text labels: session time, speed, distance, moved load, truck and
 * cycle counts, and several averages. Every frame, CheckValues reads each telemetry id. It
 * rewrites a label only when that label exists and the reading differs from the value cached in
 * the matching field. Masses and one distance are divided by 1000 before display, and times are
 * shown as minutes and seconds.
 */
using System;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using TMPro;
using UnityEngine;
using VehicleDatabase;
using VehicleDynamics;
using Zenject;
using Debug = UnityEngine.Debug;

namespace TellaDor.HUD
{
    /// <summary>
    /// Este Handler de widget muestra los valores principales de la sesión
    /// </summary>
    public class HCOM_PI_MineSim_MainValues : GenericPanelHandlerPI
    {
        private HDES_PI_MineSim_MainValues _descriptor;
        
        /// <summary>
        /// One cached value per label. Each starts at 0, so a first reading of 0 leaves its label
        /// unchanged.
        /// </summary>
        private float timeSession;
        private float velocity;
        private float distanceTraveled;
        private float earthMoved;
        private float cycles;
        private float avgTruckTime;
        private float avgCycleTime;
        private float avgLoadTruck;
        private float avgTruckDst;
        private float avgSpeed;
        private float trucksNum;
        private float cycleNum;
        private float totalCycleNum;
        private float avgDumperCycleDist;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_MineSim_MainValues) descriptor;

            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }


        /// <summary>
        /// There is no Initialized check here; CheckValues reads _descriptor, so
        /// InitializeComponent must run before the first Update.
        /// </summary>
        protected override void Update()
        {
            CheckValues();
        }
        
        private void CheckValues()
        {
            if (_telemetryService.TryGetValue(TelemetryId.TimeSession, out float timeSessionValue))
            {
                if (_descriptor.sessionTime != null && timeSessionValue != timeSession)
                {
                    timeSession = timeSessionValue;
                    OnTimeSession(GetValue<float>(TelemetryId.TimeSession));
                }
            }
            
            if (_telemetryService.TryGetValue(TelemetryId.Velocity, out float velocityValue))
            {
                if (_descriptor.speed != null && velocityValue != velocity)
                {
                    velocity = velocityValue;
                    // Abs shows reversing speed as positive: -12.4 becomes "12kmh".
                    _descriptor.speed.text = Mathf.Abs(velocity).ToString("F0") + "kmh";
                }
            }
            
            if (_telemetryService.TryGetValue(TelemetryId.DistanceTraveled, out float distanceValue))
            {
                if (_descriptor.odo != null && distanceValue != distanceTraveled)
                {
                    distanceTraveled = distanceValue;
                    _descriptor.odo.text = distanceTraveled.ToString("F2") + "km";
                }
            }
            
            if (_telemetryService.TryGetValue(TelemetryId.CargosMoved, out float cargoValue))
            {
                if (_descriptor.earthMoved != null && cargoValue != earthMoved)
                {
                    earthMoved = cargoValue;
                    // Converts the raw mass to tonnes with two decimals: 45230 becomes "45.23t".
                    _descriptor.earthMoved.text = (earthMoved/1000).ToString("F2") + "t";
                }
            }
            
            if (_telemetryService.TryGetValue(TelemetryId.TruckNum, out float truckValue))
            {
                if (_descriptor.trucksCycles != null && truckValue != trucksNum)
                {
                    trucksNum = truckValue;
                    // This label combines trucksNum and totalCycleNum, so each of the two blocks
                    // rebuilds it in full, keeping the other field's last value.
                    _descriptor.trucksCycles.text = trucksNum.ToString("F0") + " / " + totalCycleNum.ToString("F0"); 
                }
            }
            
            if (_telemetryService.TryGetValue(TelemetryId.TotalSubcyclesCounter, out float subcyclesValue))
            {
                if (_descriptor.trucksCycles != null && subcyclesValue != cycleNum)
                {
                    totalCycleNum = subcyclesValue;
                    _descriptor.trucksCycles.text = trucksNum.ToString("F0") + " / " + totalCycleNum.ToString("F0"); 
                }
            }
            
            if (_telemetryService.TryGetValue(TelemetryId.AVGTruckTime, out float avgTruckTimeValue))
            {
                if (_descriptor.avgTruckTime != null && avgTruckTimeValue != avgTruckTime)
                {
                    avgTruckTime = avgTruckTimeValue;
                    OnTime(GetValue<float>(TelemetryId.AVGTruckTime), _descriptor.avgTruckTime);
                }
            }
            
            if (_telemetryService.TryGetValue(TelemetryId.AVGCycleTime, out float avgCycleTimeValue))
            {
                if (_descriptor.avgCycleTime != null && avgCycleTimeValue != avgCycleTime)
                {
                    avgCycleTime = avgCycleTimeValue;
                    OnTime(GetValue<float>(TelemetryId.AVGCycleTime), _descriptor.avgCycleTime);
                }
            }
            
            if (_telemetryService.TryGetValue(TelemetryId.AVGTruckLoad, out float avgTruckLoadValue))
            {
                if (_descriptor.avgLoadTruck != null && avgTruckLoadValue != avgLoadTruck)
                {
                    avgLoadTruck = avgTruckLoadValue;
                    _descriptor.avgLoadTruck.text = (avgLoadTruck/1000).ToString("F2") + "t";
                }
            }
            
            if (_telemetryService.TryGetValue(TelemetryId.AVGTruckDistance, out float avgTruckDistanceValue))
            {
                if (_descriptor.avgTruckDst != null && avgTruckDistanceValue != avgTruckDst)
                {
                    avgTruckDst = avgTruckDistanceValue;
                    // The average truck distance is shown as it arrives, in "m", while the
                    // dumper-cycle distance below is divided by 1000: 2350 becomes "2.35km".
                    _descriptor.avgTruckDst.text = avgTruckDst.ToString("F0") + "m";
                }
            }
            
            if (_telemetryService.TryGetValue(TelemetryId.AVGCycleDistance, out float avgDumperCycleDistanceValue))
            {
                if (_descriptor.avgDumperCycleDistance != null && avgDumperCycleDistanceValue != avgDumperCycleDist)
                {
                    avgDumperCycleDist = avgDumperCycleDistanceValue;
                    _descriptor.avgDumperCycleDistance.text = (avgDumperCycleDist/1000).ToString("F2") + "km";
                }
            }
            
            if (_telemetryService.TryGetValue(TelemetryId.AverageVelocity, out float avgSpeedValue))
            {
                if (_descriptor.avgSpeed != null && avgSpeedValue != avgSpeed)
                {
                    avgSpeed = avgSpeedValue;
                    _descriptor.avgSpeed.text = Mathf.Abs(avgSpeed).ToString("F2") + "kmh";
                }
            }
            
            if (_telemetryService.TryGetValue(TelemetryId.CycleNum, out float cycleValue))
            {
                if (_descriptor.cycles != null && cycleValue != cycles)
                {
                    cycles = cycleValue;
                    _descriptor.cycles.text = cycles.ToString("F0");
                }
            }
        }

        private void OnTime(float data, TextMeshProUGUI text)
        {
            SetTimeTextValue(text, data);
        }

        private void OnTimeSession(float data)
        {
            SetTimeTextValue(_descriptor.sessionTime, data);
        }
        
        internal void SetTimeTextValue(TextMeshProUGUI text, float seconds)
        {
            TimeSpan t = TimeSpan.FromSeconds(seconds);
            // Minutes come from TotalMinutes and are not wrapped into hours, and Seconds drops the
            // fraction: 3725.8 seconds becomes "62:05".
            text.text = String.Format("{0:00}:{1:00}", (int) t.TotalMinutes, t.Seconds);
        }
    }
}
