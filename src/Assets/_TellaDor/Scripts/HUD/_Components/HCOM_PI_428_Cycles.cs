/*
 * Drives a HUD panel that shows the live loading cycle and sub-cycle readouts, and keeps short
 * scrolling histories of completed trucks and completed sub-cycles. InitializeComponent fills
 * per-mode object pools with row prefabs and seeds the completion counters from telemetry. After
 * that, Update polls telemetry every frame through CheckValues, but only once Initialized is set.
 * CheckValues compares each reading with a cached value and rewrites text only on change. When the
 * truck or cycle counter rises past its last recorded value, it moves a row from the pool into the
 * visible list. The BackhoeMode reading picks which cyclesParam entry supplies every text, pool
 * and container, and whether the front or back row lists are used.
 */
using System.Collections.Generic;
using TellaDor.Services.Telemetry;
using TMPro;
using UnityEngine;

namespace TellaDor.HUD {
    public class HCOM_PI_428_Cycles : GenericPanelHandlerPI {
        /// <summary>
        /// Cached display values: the -1 starts make the first telemetry reading count as a change
        /// so it gets drawn, while fields starting at 0 skip a first reading of 0.
        /// </summary>
        private float actualSubcycleNum = -1;
        private float actualSubcycleTime;
        private float actualSubcyclePercentage;
        private float actualSubcycleTons;
        /// <summary>
        /// Last cycle number used for the sub-cycle image visibility, kept apart from
        /// actualSubcycleNum so the two CycleNum checks track changes independently.
        /// </summary>
        private float actualSubcycleNumImage = -1;
        private float actualCompletedSubcycleNum;
        private float actualCycleTime = -1;
        private float actualCycleTons = -1;
        private float actualCycleKM = -1;
        private float actualCycleKMH = -1;
        /// <summary>
        /// Rows currently on screen, split by mode: front lists hold rows added outside excavator
        /// mode and back lists hold rows added in excavator mode. Each list is trimmed to five
        /// entries by the Remove*Checker methods.
        /// </summary>
        private List<GameObject> frontSubcyclesList = new List<GameObject>();
        private List<GameObject> backSubcyclesList = new List<GameObject>();
        private List<GameObject> frontCyclesList = new List<GameObject>();
        private List<GameObject> backCyclesList = new List<GameObject>();
        private HDES_PI_428_Cycles _descriptor;
        private float actualDumperNum = -1;
        private float actualCompletedDumperNum;
        /// <summary>
        /// Truck load recorded at the last sub-cycle completion, used as the baseline for how much
        /// mass the next sub-cycle added.
        /// </summary>
        private float lastDumperTonsValue;
        private float totalDumperTonsValue;
        /// <summary>
        /// Index into _descriptor.cyclesParam, so every value read from BackhoeMode must be a valid
        /// index.
        /// </summary>
        private int _backhoeMode;
        private bool _excavatorModeOn;
        /// <summary>
        /// Set on the first MassLoaded change while in mode 1; after that, switching into mode 1 no
        /// longer blanks the sub-cycle readout.
        /// </summary>
        private bool excavatorSubcycleInit;
        /// <summary>
        /// Counters start at 1, so a reading of 2 is the first to count as a completion; they only
        /// move up from telemetry values above this.
        /// </summary>
        private float lastCompletedSubcycleNum = 1;
        private float lastCompletedDumperNum = 1;
        /// <summary>
        /// Truck load and time snapshotted when switching to mode 1. While non-zero, they replace
        /// the live totals on the next completed-truck row and are then cleared.
        /// </summary>
        private float frontActualCycleTons;
        private float frontActualCycleTime;
        /// <summary>
        /// Set by MassLoaded changes in mode 0; it forces the next CycleNum pass to rewrite the
        /// cycle label even if the number is unchanged or zero.
        /// </summary>
        private bool modeChangeForSubcycle;

        /// <summary>
        /// Pre-instantiates seven sub-cycle rows and seven truck rows per cyclesParam entry into
        /// their pools. Later completion steps take rows with GetChild(0), so a pool must have a
        /// free child whenever a completion occurs. The initial CycleNum and TruckNum readings
        /// become the completion baselines, so counts reached before the panel existed are not
        /// replayed as new rows.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor) {
            _descriptor = (HDES_PI_428_Cycles) descriptor;
            base.InitializeComponent(screen, descriptor);
            foreach (CyclesParam cyclesParam in _descriptor.cyclesParam) {
                for (var i = 0; i < 7; i++) {
                    Instantiate(cyclesParam.subcycleGO, cyclesParam.subcycleGOPool.transform);
                }
            }
            foreach (CyclesParam cyclesParam in _descriptor.cyclesParam) {
                for (var i = 0; i < 7; i++) {
                    Instantiate(cyclesParam.cycleGO, cyclesParam.cycleGOPool.transform);
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.CycleNum, out var value)) {
                actualCompletedSubcycleNum = value;
                if (value > 0) {
                    lastCompletedSubcycleNum = value;
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.TruckNum, out value)) {
                actualCompletedDumperNum = value;
                if (value > 0) {
                    lastCompletedDumperNum = value;
                }
            }
            Initialized = true;
        }

        protected override void Update() {
            if (!Initialized) {
                return;
            }
            CheckValues();
        }

        /// <summary>
        /// The block order matters for row contents. The truck-completion block runs before
        /// TruckNum, TruckTime and TruckLoad are cached for this frame, so the new row shows the
        /// previous frame's number, time and load, which belong to the truck just finished. The
        /// sub-cycle completion block runs after CycleNum was cached, hence its number minus one.
        /// </summary>
        private void CheckValues() {
            if (_telemetryService.TryGetValue(TelemetryId.BackhoeMode, out var value)) {
                if (_backhoeMode != value) {
                    _backhoeMode = System.Convert.ToInt32(value);
                    // True only when the mode value is exactly 1.
                    _excavatorModeOn = !(value != 1f); //0 loader(backhoe), 1 excavator(backhoe)
                    modeChangeForSubcycle = false;
                    // On entering mode 1, the new entry's sub-cycle readout is blanked until its
                    // first MassLoaded change. The current truck load and time are kept so the
                    // next completed-truck row reports the totals reached before the switch.
                    if (value == 1) {
                        if (!excavatorSubcycleInit) {
                            HideActualSubcycleImage();
                        }
                        frontActualCycleTons = actualCycleTons;
                        frontActualCycleTime = actualCycleTime;
                    }
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.CycleNum, out value)
                && _descriptor.cyclesParam[_backhoeMode].actualSubcycleNum.IsNotNull()) {
                // Written when the number changed and is non-zero, or when forced by
                // modeChangeForSubcycle; in the forced case a 0 is written as "CYCLE 0".
                if (!actualSubcycleNum.Equals(value) && !value.Equals(0) || modeChangeForSubcycle) {
                    modeChangeForSubcycle = false;
                    actualSubcycleNum = (int) value;
                    _descriptor.cyclesParam[_backhoeMode].actualSubcycleNum.text = "CYCLE " + value.ToString("F0");
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.CycleTime, out value)
                && _descriptor.cyclesParam[_backhoeMode].actualSubcycleTime.IsNotNull()) {
                // Zero durations are ignored, so the time text keeps its last value when the cycle
                // timer resets.
                if (!actualSubcycleTime.Equals(value) && !value.Equals(0)) {
                    actualSubcycleTime = value;
                    OnTime(this.GetValue(TelemetryId.CycleTime, 0f), _descriptor.cyclesParam[_backhoeMode].actualSubcycleTime);
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.CyclePercentLoad, out value)
                && _descriptor.cyclesParam[_backhoeMode].actualSubcyclePercentage.IsNotNull()) {
                if (!actualSubcyclePercentage.Equals(value)) {
                    actualSubcyclePercentage = value;
                    // A reading of 45.678 shows as "45.68%".
                    _descriptor.cyclesParam[_backhoeMode].actualSubcyclePercentage.text = value.ToString("F2") + "%";
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.MassLoaded, out value)
                && _descriptor.cyclesParam[_backhoeMode].actualSubcycleTons.IsNotNull()) {
                if (!actualSubcycleTons.Equals(value)) {
                    actualSubcycleTons = value;
                    // Divided by 1000 for display: 12345 shows as "12.35t".
                    _descriptor.cyclesParam[_backhoeMode].actualSubcycleTons.text = (value / 1000).ToString("F2") + "t";
                    // Only the first mass change in mode 1 re-shows the sub-cycle image that the
                    // mode switch hid.
                    if (_backhoeMode == 1 && !excavatorSubcycleInit) {
                        excavatorSubcycleInit = true;
                        SetActive(_descriptor.cyclesParam[_backhoeMode].actualSubcycleImage, true);
                    }

                    if (!modeChangeForSubcycle && _backhoeMode == 0) {
                        modeChangeForSubcycle = true;
                    }
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.TruckNum, out value)) {
                actualCompletedDumperNum = (int) value;
                // A truck counts as completed only when TruckNum rises above the highest value
                // seen; repeated or lower readings add no row.
                if (actualCompletedDumperNum > lastCompletedDumperNum) {
                    lastCompletedDumperNum = actualCompletedDumperNum;
                    // Trims before adding, so the visible list holds at most five rows: with five
                    // shown, the oldest returns to the pool, and the new one makes five again.
                    RemoveFirstCycleChecker();
                    var cyclesList =
                        _descriptor.cyclesParam[_backhoeMode].cycleGOPool.transform.GetChild(0).gameObject;
                    cyclesList.transform.parent = _descriptor.cyclesParam[_backhoeMode].cycleGOContent.transform;
                    cyclesList.SetActive(true);
                    // actualDumperNum still holds the previous truck number because TruckNum is
                    // cached in the next block, so TruckNum going from 3 to 4 labels this row
                    // "#3".
                    cyclesList.transform.GetComponent<UICyclesInfo>().cycleNum.text = "#" + actualDumperNum.ToString("F0");
                    // Uses the live totals unless a mode-1 switch left a snapshot. In that case
                    // the snapshot is shown once and then zeroed, so later trucks use live totals
                    // again.
                    if (frontActualCycleTons.Equals(0) && frontActualCycleTime.Equals(0)) {
                        cyclesList.transform.GetComponent<UICyclesInfo>().cycleTons.text =
                            (actualCycleTons / 1000).ToString("F2") + "t";
                        OnTime(actualCycleTime, cyclesList.transform.GetComponent<UICyclesInfo>().cycleTime);
                    }
                    else {
                        cyclesList.transform.GetComponent<UICyclesInfo>().cycleTons.text =
                            (frontActualCycleTons / 1000).ToString("F2") + "t";
                        OnTime(frontActualCycleTime, cyclesList.transform.GetComponent<UICyclesInfo>().cycleTime);
                        frontActualCycleTime = frontActualCycleTons = 0;
                    }

                    // Distance and speed lines are optional on the row prefab and are filled only
                    // when present.
                    if (cyclesList.transform.GetComponent<UICyclesInfo>().cycleKM.IsNotNull()) {
                        cyclesList.transform.GetComponent<UICyclesInfo>().cycleKM.text =
                            actualCycleKM.ToString("F2") + "km";
                    }

                    if (cyclesList.transform.GetComponent<UICyclesInfo>().cycleKMH.IsNotNull()) {
                        cyclesList.transform.GetComponent<UICyclesInfo>().cycleKMH.text =
                            actualCycleKMH.ToString("F2") + "kmh";
                    }

                    // The row goes into the current mode's list, which decides which list later
                    // trims it.
                    if (!_excavatorModeOn) {
                        frontCyclesList.Add(cyclesList);
                    }

                    else {
                        backCyclesList.Add(cyclesList);
                    }
                    // Resets per-truck state: sub-cycle counting restarts from 1, and
                    // actualCycleTons at -1 makes the next TruckLoad reading count as changed. The
                    // current mode's sub-cycle rows then go back to the pool.
                    lastDumperTonsValue = 0;
                    totalDumperTonsValue = 0;
                    lastCompletedSubcycleNum = 1;
                    actualCycleTons = -1f;
                    RemoveAllSubcycles();
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.TruckNum, out value)
                && _descriptor.cyclesParam[_backhoeMode].actualDumperNum.IsNotNull()) {
                if (!actualDumperNum.Equals(value)) {
                    actualDumperNum = (int) value;
                    _descriptor.cyclesParam[_backhoeMode].actualDumperNum.text = value.ToString("F0");
                }
            }
            // A CycleNum of 0 blanks and hides the sub-cycle readout; any other new number shows
            // the image again.
            if (_telemetryService.TryGetValue(TelemetryId.CycleNum, out value)) {
                value = (int) value;
                if (_descriptor.cyclesParam[_backhoeMode].actualSubcycleNum.IsNotNull()
                    && _descriptor.cyclesParam[_backhoeMode].actualSubcycleImage.IsNotNull()
                    && (!actualSubcycleNumImage.Equals(value))) {
                    if (value.Equals(0)) {
                        actualSubcycleNumImage = (int) value;
                        HideActualSubcycleImage();
                    }
                    else {
                        actualSubcycleNumImage = (int) value;
                        SetActive(_descriptor.cyclesParam[_backhoeMode].actualSubcycleImage, true);
                    }
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.TruckTime, out value)
                && _descriptor.cyclesParam[_backhoeMode].actualCycleTime.IsNotNull()) {
                if (!actualCycleTime.Equals(value)) {
                    actualCycleTime = value;
                    OnTime(this.GetValue(TelemetryId.TruckTime, 0f),
                        _descriptor.cyclesParam[_backhoeMode].actualCycleTime);
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.TruckLoad, out value)
                && _descriptor.cyclesParam[_backhoeMode].actualCycleTons.IsNotNull()) {
                if (!actualCycleTons.Equals(value)) {
                    actualCycleTons = value;
                    _descriptor.cyclesParam[_backhoeMode].actualCycleTons.text = (value / 1000).ToString("F2") + "t";
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.CycleNum, out value)) {
                actualCompletedSubcycleNum = (int) value;
                // Sub-cycle completion mirrors the truck case: a rise above the last completed
                // number moves a pooled row into view, with the list trimmed to five rows.
                if (actualCompletedSubcycleNum > lastCompletedSubcycleNum) {
                    lastCompletedSubcycleNum = actualCompletedSubcycleNum;
                    // Mass added during the finished sub-cycle is the current truck load minus the
                    // load at the previous completion: with 10000 and then 14000, the row shows
                    // "4.0t".
                    lastDumperTonsValue = actualCycleTons - lastDumperTonsValue;
                    RemoveFirstSubcycleChecker();
                    var subcyclesList =
                        _descriptor.cyclesParam[_backhoeMode].subcycleGOPool.transform.GetChild(0).gameObject;
                    subcyclesList.transform.parent = _descriptor.cyclesParam[_backhoeMode].subcycleGOContent.transform;
                    subcyclesList.SetActive(true);
                    // actualSubcycleNum was already set to the new number earlier this frame, so
                    // subtracting one labels the finished sub-cycle: CycleNum 3 gives "#2".
                    subcyclesList.transform.GetComponent<UICyclesInfo>().cycleNum.text =
                        "#" + (actualSubcycleNum - 1).ToString("F0");
                    subcyclesList.transform.GetComponent<UICyclesInfo>().cycleTons.text =
                        (lastDumperTonsValue / 1000).ToString("F1") + "t";

                    if (!_excavatorModeOn) {
                        frontSubcyclesList.Add(subcyclesList);
                    }

                    else {
                        backSubcyclesList.Add(subcyclesList);
                    }
                    
                    // The current load becomes the baseline for the next sub-cycle's difference.
                    lastDumperTonsValue = actualCycleTons;
                    totalDumperTonsValue += lastDumperTonsValue;
                }
            }
        }

        private void OnTime(float data, TextMeshProUGUI text) {
            SetTimeTextValue(text, data);
        }

        /// <summary>
        /// Minutes are total minutes, not wrapped at an hour, and seconds are truncated: 125.7
        /// gives "02:05" and 3725 gives "62:05".
        /// </summary>
        internal void SetTimeTextValue(TextMeshProUGUI text, float seconds) {
            var time = System.TimeSpan.FromSeconds(seconds);
            text.text = $"{(int) time.TotalMinutes:00}:{time.Seconds:00}";
        }

        /// <summary>
        /// Once the current mode's list holds more than four rows, returns its oldest row to the
        /// current mode's cycle pool and deactivates it.
        /// </summary>
        private void RemoveFirstCycleChecker() {
            if (!_excavatorModeOn) {
                if (frontCyclesList.Count > 4) {
                    var firstElement = frontCyclesList[0];
                    frontCyclesList.RemoveAt(0);
                    firstElement.transform.parent = _descriptor.cyclesParam[_backhoeMode].cycleGOPool.transform;
                    firstElement.SetActive(false);
                }
            }
            else {
                if (backCyclesList.Count > 4) {
                    var firstElement = backCyclesList[0];
                    backCyclesList.RemoveAt(0);
                    firstElement.transform.parent = _descriptor.cyclesParam[_backhoeMode].cycleGOPool.transform;
                    firstElement.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Returns every sub-cycle row of the current mode's list to the pool and empties the list;
        /// rows in the other mode's list stay visible.
        /// </summary>
        private void RemoveAllSubcycles() {
            if (!_excavatorModeOn) {
                foreach (var cycle in frontSubcyclesList) {
                    cycle.transform.parent = _descriptor.cyclesParam[_backhoeMode].subcycleGOPool.transform;
                    cycle.SetActive(false);
                }
                frontSubcyclesList.Clear();
            }
            else {
                foreach (var cycle in backSubcyclesList) {
                    cycle.transform.parent = _descriptor.cyclesParam[_backhoeMode].subcycleGOPool.transform;
                    cycle.SetActive(false);
                }
                backSubcyclesList.Clear();
            }
        }

        /// <summary>
        /// Same five-row trim as RemoveFirstCycleChecker, applied to sub-cycle rows.
        /// </summary>
        private void RemoveFirstSubcycleChecker() {
            if (!_excavatorModeOn) {
                if (frontSubcyclesList.Count > 4) {
                    var firstElement = frontSubcyclesList[0];
                    frontSubcyclesList.RemoveAt(0);
                    firstElement.transform.parent = _descriptor.cyclesParam[_backhoeMode].subcycleGOPool.transform;
                    firstElement.SetActive(false);
                }
            }
            else {
                if (backSubcyclesList.Count > 4) {
                    var firstElement = backSubcyclesList[0];
                    backSubcyclesList.RemoveAt(0);
                    firstElement.transform.parent = _descriptor.cyclesParam[_backhoeMode].subcycleGOPool.transform;
                    firstElement.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Blanks the four live sub-cycle texts and hides the sub-cycle image of the current mode's
        /// entry.
        /// </summary>
        private void HideActualSubcycleImage() {
            _descriptor.cyclesParam[_backhoeMode].actualSubcycleNum.text = "";
            _descriptor.cyclesParam[_backhoeMode].actualSubcycleTime.text = "";
            _descriptor.cyclesParam[_backhoeMode].actualSubcycleTons.text = "";
            _descriptor.cyclesParam[_backhoeMode].actualSubcyclePercentage.text = "";
            SetActive(_descriptor.cyclesParam[_backhoeMode].actualSubcycleImage, false);
        }

        /// <summary>
        /// Empties only the front lists; the GameObjects themselves are not destroyed here.
        /// </summary>
        private void OnDestroy() {
            frontSubcyclesList.Clear();
            frontCyclesList.Clear();
        }
    }
}
