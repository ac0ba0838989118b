/*
 * Shows the current cycle's number, time, load, distance and average speed, and keeps a history of
 * finished cycles as rows taken from a pool of seven instantiated row objects. CheckValues polls
 * telemetry every frame after initialization. A change of CycleType moves one pool row under the
 * content parent and fills it from values stored on earlier frames; once five rows are shown, the
 * oldest goes back to the pool first. Each current-cycle field is rewritten only when its
 * telemetry value changes, and -1 sentinels make the first reading count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TellaDor.Services.Telemetry;
using TMPro;


namespace TellaDor.HUD

{
    /// <summary>
    /// Component for displaying cycles
    /// </summary>
    public class HCOM_PI_DP_Cycles : GenericPanelHandlerPI
    {
        private HDES_PI_DP_Cycles _descriptor;

        /// <summary>
        /// -1 means no reading yet. Time, distance and speed ignore 0 readings, so these keep the
        /// last non-zero value.
        /// </summary>
        private float actualTruckNum = -1;
        private float actualCycleTime = -1;
        private float actualCycleTons = -1;
        private float actualCycleKM = -1;
        private float actualCycleKMH = -1;

        /// <summary>
        /// Starts at 0, so a first CycleType of 0 adds no history row.
        /// </summary>
        private int actualCycleType;

        private List<GameObject> subcyclesList = new();
        private List<GameObject> cyclesList = new();

        private float actualSubcycleNum = 1;



        /// <summary>
        /// <see cref="GenericPanelHandlerPI"/>
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            this._descriptor = (HDES_PI_DP_Cycles) descriptor;
            base.InitializeComponent(screen, descriptor);

            for (int i = 0; i < 7; i++)
            {
                GameObject go = UnityEngine.Object.Instantiate(_descriptor.cycleGO, _descriptor.cycleGOPool.transform);
            }

            Initialized = true;
        }

        /// <summary>
        /// <see cref="GenericPanelHandlerPI.Update"/>
        /// </summary>
        protected override void Update ()
        {
            if (!Initialized)
            {
                return;
            }
            CheckValues();
            
        }

        /// <summary>
        /// Check and format the values in the screen
        /// </summary>
        private void CheckValues() 
        {
            // The header uses the cycle number stored on earlier frames: odd cycle types read
            // UNLOAD and even types LOAD. It is not rewritten while the number is 0.
            if (_descriptor.actualSubcycleNum.IsNotNull() && actualTruckNum != 0f)
            {
                if (actualCycleType % 2 != 0)
                {
                    _descriptor.actualSubcycleNum.text = "CYCLE " + actualTruckNum.ToString("F0") + "\nUNLOAD";
                }
                else
                {
                    _descriptor.actualSubcycleNum.text = "CYCLE " + actualTruckNum.ToString ("F0") + "\nLOAD";

                }
            }

            if (_telemetryService.TryGetValue (TelemetryId.CycleType, out var outCycleType))
            {
                int intCycleType = (int) outCycleType;
                if ( actualCycleType != intCycleType)
                {
                    actualCycleType = intCycleType;

                    // Keeps at most five visible rows: when five are listed, the oldest is
                    // reparented to the pool and hidden before the new one is added. Reparenting
                    // places it after the pool's other children, so GetChild(0) hands it out last.
                    if (cyclesList.Count > 4)
                    {
                        GameObject subGo = cyclesList[0];
                        cyclesList.RemoveAt(0);
                        subGo.transform.parent = _descriptor.cycleGOPool.transform;
                        subGo.SetActive(false);
                    }

                    // With seven rows instantiated and at most five shown, the pool keeps at least
                    // two children for GetChild(0).
                    GameObject firstCycle = _descriptor.cycleGOPool.transform.GetChild(0).gameObject;

                    firstCycle.transform.parent = _descriptor.cycleGOContent.transform;
                    firstCycle.SetActive(true);
                    
                    //El primero es load, luego unload y repeat

                    //The firts is load, the next is unload and repeat

                    if (intCycleType % 2 == 0)
                    {
                        // The row describes the cycle that just ended, because this frame's load,
                        // time and distance are read further down. A new even type therefore
                        // labels the previous odd phase Unload, which matches the header's
                        // odd-is-UNLOAD rule when types advance by one.
                        firstCycle.transform.GetComponent<UICyclesInfo>().cycleNum.text = "#" + actualTruckNum.ToString("F0") + "Unload";
                    }
                    else
                    {
                        firstCycle.transform.GetComponent<UICyclesInfo>().cycleNum.text = "#" + actualTruckNum.ToString("F0") + "Load";

                    }
                    // Load and distance are divided by 1000 and shown with two decimals: a load of
                    // 12340 shows 12.34t, and a distance of 2500 shows 2.50km.
                    firstCycle.transform.GetComponent<UICyclesInfo>().cycleTons.text = (actualCycleTons / 1000f).ToString ("F2") + "t";
                    OnTime(actualCycleTime, firstCycle.transform.GetComponent<UICyclesInfo>().cycleTime);
                    if (firstCycle.transform.GetComponent<UICyclesInfo>().cycleKM.IsNotNull())
                    {
                        firstCycle.transform.GetComponent<UICyclesInfo>().cycleKM.text = (actualCycleKM / 1000f).ToString("F2") + "km";
                    }

                    if (firstCycle.transform.GetComponent<UICyclesInfo>().cycleKMH.IsNotNull())
                    {
                        firstCycle.transform.GetComponent<UICyclesInfo>().cycleKMH.text = actualCycleKMH.ToString("F0") + "kmh";
                    }

                    cyclesList.Add(firstCycle);

                    actualSubcycleNum++;

                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.CycleNum, out float outValue))
            {
                if (_descriptor.actualSubcycleNum.IsNotNull() && _descriptor.actualSubcycleImage.IsNotNull() && actualTruckNum != outValue)
                {
                    // A cycle number of 0 clears every current-cycle text and hides its image.
                    if (outValue == 0)
                    {
                        actualTruckNum = outValue;
                        _descriptor.actualSubcycleNum.text = "";
                        _descriptor.actualSubcycleTime.text = "";
                        _descriptor.actualSubcycleTons.text = "";
                        _descriptor.actualSubcycleKM.text = "";
                        _descriptor.actualSubcycleKMH.text = "";
                        SetActive(_descriptor.actualSubcycleImage, false);
                    }
                    else
                    {
                        actualTruckNum = outValue;
                        SetActive(_descriptor.actualSubcycleImage, true);
                    }
                }

            }
            if (_telemetryService.TryGetValue(TelemetryId.CycleTime, out outValue))
            {
                if (_descriptor.actualSubcycleTime.IsNotNull() && actualCycleTime != outValue)
                {
                    // Zero times are skipped, so the display keeps the last running time instead
                    // of resetting.
                    if (outValue != 0)
                    {
                        actualCycleTime = outValue;
                        OnTime(GetValue<float>(TelemetryId.CycleTime), _descriptor.actualSubcycleTime);
                    }
                }

            }
            if (_telemetryService.TryGetValue(TelemetryId.CycleLoad, out outValue))
            {
                if (_descriptor.actualSubcycleTons.IsNotNull() && actualCycleTons != outValue)
                {
                    // Loads are stored only after a non-zero time has been seen, because
                    // actualCycleTime stays -1 until then.
                    if (actualCycleTime != -1f)
                    {
                        actualCycleTons = outValue;
                        _descriptor.actualSubcycleTons.text = (outValue / 1000f).ToString ("F2") + "t";
                    }
                }

            }

            if (_telemetryService.TryGetValue(TelemetryId.CycleDistance, out outValue))
            {
                if (_descriptor.actualSubcycleKM.IsNotNull() && actualCycleKM != outValue)
                {
                    if (outValue != 0)
                    {
                        actualCycleKM = outValue;
                        _descriptor.actualSubcycleKM.text = (outValue / 1000f).ToString ("F2") + "km";
                    }
                }
            }



            if (_telemetryService.TryGetValue(TelemetryId.CycleAVGSpeed, out outValue))
            {
                if (_descriptor.actualSubcycleKMH.IsNotNull() && actualCycleKMH != outValue)
                {
                    if (outValue != 0)
                    {
                        actualCycleKMH = outValue;
                        _descriptor.actualSubcycleKMH.text = outValue.ToString ("F0") + "kmh";
                    }
                }
            }
        }

        private void OnTime(float data, TextMeshProUGUI text) 
        {
            SetTimeTextValue(text, data);
        }

        /// <summary>
        /// Minutes are not wrapped at the hour: 125 s gives 02:05 and 3725 s gives 62:05.
        /// </summary>
        internal void SetTimeTextValue(TextMeshProUGUI text, float seconds)
        {
            TimeSpan t = TimeSpan.FromSeconds(seconds);
            text.text = string.Format("{0:00}:{1:00}", (int)t.TotalMinutes, t.Seconds);
        }

        private void OnDestroy()
        {
            // Only the two tracking lists are emptied here.
            subcyclesList.Clear();
            cyclesList.Clear();
        }
    }
}
