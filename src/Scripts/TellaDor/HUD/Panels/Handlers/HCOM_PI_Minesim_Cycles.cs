/*
 * Shows the current truck cycle and its loading subcycles, along with short histories of completed
 * ones. InitializeComponent fills two pools with seven row objects each. It then seeds the
 * completed counters from telemetry, so counts that already exist at start add no rows. Each
 * frame, CheckValues updates the live labels. When TruckNum or CycleNum rises above its last
 * completed value, a row is taken from the pool, filled and appended, and the oldest row is
 * returned once five are shown. A finished truck cycle also returns every subcycle row and resets
 * the subcycle counting.
 */
using System;
using System.Collections.Generic;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VehicleDatabase;
using VehicleDynamics;
using Zenject;
using Debug = UnityEngine.Debug;

namespace TellaDor.HUD
{
    /// <summary>
    /// Este Handler de widget muestra los ciclos y subciclos de carga
    /// </summary>
    public class HCOM_PI_Minesim_Cycles : GenericPanelHandlerPI
    {
        private HDES_PI_Minesim_Cycles _descriptor;

        /// <summary>
        /// The -1 makes a first CycleNum of 0 differ, so the subcycle texts and image are hidden on
        /// the first frame.
        /// </summary>
        private float actualSubcycleNumImage = -1;   //SUBCICLOS
        private float actualSubcycleNum;   //SUBCICLOS
        private float actualSubcycleTime;   //SUBCICLOS
        private float actualSubcyclePercentage;   //SUBCICLOS
        private float actualSubcycleTons;   //SUBCICLOS
        
        /// <summary>
        /// The -1 values differ from any real first reading, so each label is written on its first
        /// poll.
        /// </summary>
        private float actualCycleTime = -1;   //CICLOS
        private float actualCycleTons = -1;   //CICLOS
        private float actualCycleKM = -1;   //CICLOS
        private float actualCycleKMH = -1;   //CICLOS

        /// <summary>
        /// -1000 serves the same purpose for the steer reading.
        /// </summary>
        private float catTopDegrees = -1000; 
        
        private float actualCompletedSubcycleNum;   //subciclo completado
        private float actualCompletedDumperNum;   //CICLO completado

        /// <summary>
        /// Rows currently shown. Each list holds at most five, taken from a pool of seven, so
        /// GetChild(0) always finds a pooled row.
        /// </summary>
        private List<GameObject> subcyclesList = new List<GameObject>();

        private List<GameObject> cyclesList = new List<GameObject>();

        private float actualDumperNum = -1;   //CICLOS

        /// <summary>
        /// Truck load recorded at the previous subcycle completion. Each new subcycle's tonnage is
        /// the difference from it.
        /// </summary>
        private float lastDumperTonsValue; //valor para mostrar los subciclos
        private float totalDumperTonsValue; //valor para mostrar la carga acumulada de los subciclos
        
        /// <summary>
        /// Starting at 1 means the counter reaching 2 creates the row for subcycle 1. The value is
        /// reset to 1 whenever a truck cycle completes.
        /// </summary>
        private float lastCompletedSubcycleNum = 1;   //subciclo completado
        private float lastCompletedDumperNum = 1;   //CICLO completado

        /// <summary>
        /// Seeding the completed counters from current telemetry keeps counts reached before this
        /// panel existed from producing rows.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_Minesim_Cycles) descriptor;
            
            base.InitializeComponent(screen, descriptor);
            
            for (int i = 0; i < 7; i++)
            {
                GameObject.Instantiate(_descriptor.subcycleGO, _descriptor.subcycleGOPool.transform);
            }
            
            for (int i = 0; i < 7; i++)
            {
                GameObject.Instantiate(_descriptor.cycleGO, _descriptor.cycleGOPool.transform);
            }

            if (_telemetryService.TryGetValue(TelemetryId.CycleNum, out float subcyclesValue))
            {
                actualCompletedSubcycleNum = subcyclesValue;
                if (subcyclesValue > 0)
                {
                    lastCompletedSubcycleNum = subcyclesValue;
                }
            }
            
            if (_telemetryService.TryGetValue(TelemetryId.TruckNum, out float cyclesValue))
            {
                actualCompletedDumperNum = cyclesValue;
                if (cyclesValue > 0)
                {
                    lastCompletedDumperNum = cyclesValue;
                }
            }
            Initialized = true;
        }

        protected override void Update()
        {
            if(!Initialized) return;
            CheckValues();
        }
        
        private void CheckValues()
        {
            if (_telemetryService.TryGetValue(TelemetryId.CycleNum, out float subcyclesValue))
            {
                // A zero counter keeps the previous "CYCLE n" text here; the block further down
                // blanks the texts when the counter is zero.
                if (_descriptor.actualSubcycleNum != null && actualSubcycleNum != subcyclesValue && subcyclesValue != 0)
                {
                    actualSubcycleNum = (int)subcyclesValue;
                    _descriptor.actualSubcycleNum.text = "CYCLE " + subcyclesValue.ToString("F0");
                }
            }
            
            if (_telemetryService.TryGetValue(TelemetryId.CycleTime, out float cyclesTimeValue))
            {
                if (_descriptor.actualSubcycleTime != null && actualSubcycleTime != cyclesTimeValue && cyclesTimeValue != 0)
                {
                    actualSubcycleTime = cyclesTimeValue;
                    OnTime(GetValue<float>(TelemetryId.CycleTime), _descriptor.actualSubcycleTime);
                }
            }
            
            if (_telemetryService.TryGetValue(TelemetryId.CyclePercentLoad, out float cyclesPercentageValue))
            {
                if (_descriptor.actualSubcyclePercentage != null && actualSubcyclePercentage != cyclesPercentageValue)
                {
                    actualSubcyclePercentage = cyclesPercentageValue;
                    _descriptor.actualSubcyclePercentage.text = cyclesPercentageValue.ToString("F2") + "%";
                }
            }
            
            if (_telemetryService.TryGetValue(TelemetryId.MassLoaded, out float subcycleTonsValue))
            {
                if (_descriptor.actualSubcycleTons != null && actualSubcycleTons != subcycleTonsValue)
                {
                    actualSubcycleTons = subcycleTonsValue;
                    _descriptor.actualSubcycleTons.text = (subcycleTonsValue/1000).ToString("F2") + "t";
                }
            }
            
            // This block runs before the TruckNum, TruckTime, TruckLoad and TruckDistance blocks
            // below. The new row therefore uses values cached on earlier frames, which belong to
            // the cycle that just ended.
            if (_telemetryService.TryGetValue(TelemetryId.TruckNum, out float dumperNumValue))
            {
                
                actualCompletedDumperNum = (int)dumperNumValue;
                
                if (actualCompletedDumperNum > lastCompletedDumperNum)
                {

                    lastCompletedDumperNum = actualCompletedDumperNum;
                    
                    // With five rows already shown, the oldest goes back to the pool hidden before
                    // a new one is added.
                    if (cyclesList.Count > 4)
                    {
                        GameObject objtoDelete = cyclesList[0];
                        cyclesList.RemoveAt(0);
                        objtoDelete.transform.parent = _descriptor.cycleGOPool.transform;
                        objtoDelete.SetActive(false);
                    }

                    GameObject cycleObject = _descriptor.cycleGOPool.transform.GetChild(0).gameObject;
                    cycleObject.transform.parent = _descriptor.cycleGOContent.transform;
                    cycleObject.SetActive(true);
                    
                    cycleObject.transform.GetComponent<UICyclesInfo>().cycleNum.text = "#" + actualDumperNum.ToString("F0");
                    cycleObject.transform.GetComponent<UICyclesInfo>().cycleTons.text = (actualCycleTons/1000).ToString("F2") + "t";
                    OnTime(actualCycleTime, cycleObject.transform.GetComponent<UICyclesInfo>().cycleTime);
                    if (cycleObject.transform.GetComponent<UICyclesInfo>().cycleKM != null)
                        cycleObject.transform.GetComponent<UICyclesInfo>().cycleKM.text = actualCycleKM.ToString("F2") + "km";
                    // Speed is km over hours: 2.5 km in 600 s gives 2.5 / (600 / 3600) = 15 kmh.
                    // With no positive time or a negative distance, the previous speed is kept; it
                    // starts at -1.
                    if (actualCycleTime > 0 && actualCycleKM >= 0)
                        actualCycleKMH = actualCycleKM / (actualCycleTime / 3600f);
                    if (cycleObject.transform.GetComponent<UICyclesInfo>().cycleKMH != null)
                        cycleObject.transform.GetComponent<UICyclesInfo>().cycleKMH.text = actualCycleKMH.ToString("F2") + "kmh";
                    
                    cyclesList.Add(cycleObject);

                    // Prepares for the next truck: the tonnage baselines are cleared, subcycle
                    // counting restarts at 1, and every subcycle row returns to the pool.
                    lastDumperTonsValue = 0;
                    totalDumperTonsValue = 0;
                    
                    lastCompletedSubcycleNum = 1;

                    foreach (GameObject objtoDestroy in subcyclesList)
                    {
                        objtoDestroy.transform.parent = _descriptor.subcycleGOPool.transform;
                        objtoDestroy.SetActive(false);
                    }
                    
                    subcyclesList.Clear();
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.TruckNum, out float actualDumperNumValue))
            {
                if (_descriptor.actualDumperNum != null && actualDumperNum != actualDumperNumValue)
                {
                    actualDumperNum = (int)actualDumperNumValue;
                    _descriptor.actualDumperNum.text = actualDumperNumValue.ToString("F0");
                }
            }
            
            if (_telemetryService.TryGetValue(TelemetryId.CycleNum, out float actualSubcycleNumValue))
            {
                // Truncation makes a value such as 2.0 compare equal to the cached integer.
                actualSubcycleNumValue = (int) actualSubcycleNumValue;
                if (_descriptor.actualSubcycleNum != null && _descriptor.actualSubcycleImage != null && actualSubcycleNumImage != actualSubcycleNumValue)
                {
                   // A zero counter means no subcycle is in progress, so the texts are blanked and
                   // the image is hidden.
                   if (actualSubcycleNumValue == 0)
                   {
                       actualSubcycleNumImage = (int) actualSubcycleNumValue;
                       _descriptor.actualSubcycleNum.text = "";
                       _descriptor.actualSubcycleTime.text = "";
                       _descriptor.actualSubcycleTons.text = "";
                       _descriptor.actualSubcyclePercentage.text = "";
                       SetActive(_descriptor.actualSubcycleImage,false);
                   }
                   else
                   {
                       actualSubcycleNumImage = (int) actualSubcycleNumValue;
                       SetActive(_descriptor.actualSubcycleImage,true);
                   } 
                }
            }


             if (_telemetryService.TryGetValue(TelemetryId.TruckTime, out float actualTimeValue))
            {
                if (_descriptor.actualCycleTime != null && actualCycleTime != actualTimeValue)
                {
                    actualCycleTime = actualTimeValue;
                    OnTime(GetValue<float>(TelemetryId.TruckTime), _descriptor.actualCycleTime);
                }
            }
            
            if (_telemetryService.TryGetValue(TelemetryId.TruckLoad, out float actualTonsValue))
            {
                if (_descriptor.actualCycleTons != null && actualCycleTons != actualTonsValue)
                {
                    actualCycleTons = actualTonsValue;
                    _descriptor.actualCycleTons.text = (actualTonsValue/1000).ToString("F2") + "t";
                }
            }
            // TruckLoad has already been refreshed above in this frame, so actualCycleTons holds
            // the load at the moment of completion.
            if (_telemetryService.TryGetValue(TelemetryId.CycleNum, out float subcyclesValue2))
            {
                actualCompletedSubcycleNum = (int) subcyclesValue2;

                if (actualCompletedSubcycleNum > lastCompletedSubcycleNum)
                {

                    lastCompletedSubcycleNum = actualCompletedSubcycleNum;

                    // Subcycle tonnage is the current load minus the load at the previous
                    // completion: 30000 minus 12000 gives 18000, shown as "18.0t".
                    lastDumperTonsValue = actualCycleTons - lastDumperTonsValue;
                    
                    if (subcyclesList.Count > 4)
                    {
                        GameObject objtoDelete = subcyclesList[0];
                        subcyclesList.RemoveAt(0);
                        objtoDelete.transform.parent = _descriptor.subcycleGOPool.transform;
                        objtoDelete.SetActive(false);
                    }

                    GameObject subcycleObject = _descriptor.subcycleGOPool.transform.GetChild(0).gameObject;
                    subcycleObject.transform.parent = _descriptor.subcycleGOContent.transform;
                    subcycleObject.SetActive(true);
                    
                    // actualSubcycleNum already holds the new counter from the first block, so
                    // subtracting one labels the subcycle just completed.
                    subcycleObject.transform.GetComponent<UICyclesInfo>().cycleNum.text = "#" + (actualSubcycleNum-1).ToString("F0");
                    subcycleObject.transform.GetComponent<UICyclesInfo>().cycleTons.text = (lastDumperTonsValue/1000).ToString("F1") + "t";
                    
                    subcyclesList.Add(subcycleObject);
                    
                    lastDumperTonsValue = actualCycleTons;
                        
                    totalDumperTonsValue += lastDumperTonsValue;
                    
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.SteerPosition, out float catTopValue))
            {
                if (_descriptor.CATTopDegrees != null && catTopDegrees != catTopValue)
                {
                    catTopDegrees = catTopValue;
                    _descriptor.CATTopDegrees.text = catTopValue.ToString("F2");
                }
                
            }

            // actualCycleKM is also read when a truck cycle completes, both for the row's distance
            // and for its speed.
            if (_telemetryService.TryGetValue(TelemetryId.TruckDistance, out float actualKMValue))
            {
                if (_descriptor.actualCycleKM != null && actualCycleKM != actualKMValue)
                {
                    actualCycleKM = actualKMValue;
                    _descriptor.actualCycleKM.text = actualKMValue.ToString("F2") + "km";
                }
            }
        }

        private void OnTime(float data, TextMeshProUGUI text)
        {
            SetTimeTextValue(text, data);
        }
        
        internal void SetTimeTextValue(TextMeshProUGUI text, float seconds)
        {
            TimeSpan t = TimeSpan.FromSeconds(seconds);
            // Same format as the session panel: 3725.8 seconds becomes "62:05".
            text.text = String.Format("{0:00}:{1:00}", (int) t.TotalMinutes, t.Seconds);
        }

        private void OnDestroy()
        {
            // Only the lists are emptied; this method does not destroy the row objects.
            subcyclesList.Clear();
            cyclesList.Clear();
        }

    }
}
