/*
 * Records dumper haul cycles, each split into a loaded and an unloaded subcycle. When simulation
 * starts, the component finds the unload zone checkers; their enter events open cycles and switch
 * subcycles. Pressing the horn inside a suitable zone runs a coroutine that fills the dumper.
 * Emptying a filled dumper, or entering a None zone, ends the loaded subcycle. Each OnUpdate
 * samples load, time, distance, slope, retarder, gear, rpm, brake temperature and speed into the
 * open subcycle through per-subcycle means. Whole-run means of speed, time and distance feed the
 * AVGCycle properties, and infractions are counted on the open subcycle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services;
using TellaDor.Services.Cargo;
using UnityEngine;
using VehicleDynamics.Constructionmachine.Base;
using VehiclePhysics;
using VehicleDynamics.Sensor;
using Object = UnityEngine.Object;


namespace VehicleDynamics.ComponentBasedModel
{
    public class DumperCycleComponent : CycleComponent, IDumperCycle
    {

        /// <summary>
        /// CreateNewCycle appends one entry per cycle, so currentCycle is always the last entry.
        /// </summary>
        [SerializeField]
        protected List<DumperLoadCycle> dumperCycles;
        protected DumperLoadCycle currentCycle;
        /// <summary>
        /// Only ever points at currentCycle.LoadCycle or currentCycle.UnloadCycle, so every write
        /// through it lands in the stored cycle.
        /// </summary>
        protected DumperLoadCycle.DumperSubcycle currentSubcycle;
        private VehicleBase _vehicleBase;

        /// <summary>
        /// Set in OnSimulation to the player vehicle collider; the horn check needs it to lie fully
        /// inside the zone trigger.
        /// </summary>
        [SerializeField] private Collider iaCollider;
        
        [SerializeField]
        private List<UnloadZoneChecker> _unloadZoneChecker;
        
        private ILoad dumperLoad;
        private IDumperBrakes dumperBrakes;
        private IEngine engine;
        private IInclinometer inclinometer;
        private IGearbox gearbox;
        private VehicleDynamics.Sensor.ISensorController sensorController;
        /// <summary>
        /// Last checker that reported an enter or exit; null until the first zone event, which
        /// blocks horn loading.
        /// </summary>
        [SerializeField]
        private UnloadZoneChecker currentZone;
        
        public List<DumperLoadCycle> DumperLoadCycles => dumperCycles;
        
        public Action OnEndOfLoad;
        
        private bool _initialized;

        /// <summary>
        /// These get one sample per finished subcycle from CalculateAverageCycleValues, not one per
        /// frame.
        /// </summary>
        private TinyMean meanTruckSpeed;
        private TinyMean meanCycleTime;
        private TinyMean meanTruckDistance;

        private bool _recordingCycle;
        private int _cycleNum;

        private bool _recordingSubcycle;
        private TinyMean _avgAscentSlopePercentSubcycle;
        private TinyMean _avgDescentSlopePercentSubcycle;
        private TinyMean _avgRetarderPercentSubcycle;
        private TinyMean _avgGearSubcycle;
        private TinyMean _avgRPMSubcycle;
        private TinyMean _avgBrakeTempSubcycle;
        private TinyMean _avgSpeedSubcycle;

        /// <summary>
        /// While set, AcculTime stops following Time for the rest of the subcycle. It is set when
        /// loading starts, or when the unloaded subcycle's load percent differs from the loaded
        /// one.
        /// </summary>
        private bool _stoppedAcculTime;
        private float _initialSubcycleTime;
        private float _initialSubcycleDistance;
        /// <summary>
        /// _loadingBucket holds while ProgressLoad runs; _loadedBucket is set when it ends, and
        /// both clear on every subcycle reset.
        /// </summary>
        private bool _loadingBucket;
        private bool _loadedBucket;

        /// <summary>
        /// Per-subcycle means are created only by InitializeSubcycleVars; until then
        /// _recordingSubcycle is false, so the update never touches them.
        /// </summary>
        public override void Init()
        {
            dumperCycles = new List<DumperLoadCycle>();
            _recordingCycle = false;
            _recordingSubcycle = false;
            _cycleNum = 0;

            meanTruckSpeed = new TinyMean();
            meanCycleTime = new TinyMean();
            meanTruckDistance = new TinyMean();
        }

        public override void InjectDependencies(IContainer container)
        {
            base.InjectDependencies(container);

            inclinometer = container.GetVehicleComponent<IInclinometer>();
            dumperLoad = container.GetVehicleComponent<ILoad>();
            dumperBrakes = container.GetVehicleComponent<IDumperBrakes>();
            sensorController = container.GetVehicleComponent<VehicleDynamics.Sensor.ISensorController>();
            gearbox = container.GetVehicleComponent<IGearbox>();
            engine = container.GetVehicleComponent<IEngine>();
            _vehicleBase = container.GetVehicleComponent<Vehicle>().VehicleBase;

            // Zone checkers and the collider are looked up on the first OnSimulation event rather
            // than here.
            _workflowService.OnSimulation += OnSimulation;
            _initialized = true;
        }

        private void OnSimulation()
        {
            // Unsubscribing at once means the scene scan and the checker subscriptions happen only
            // one time.
            _workflowService.OnSimulation -= OnSimulation;
            _unloadZoneChecker = new List<UnloadZoneChecker>(FindObjectsOfType<UnloadZoneChecker>());
            SubscribeToUnloadZoneChecker();
            
            // Takes the first child collider tagged Player on the P_UserVehicle layer; if none
            // matches, this stays null.
            iaCollider =_vehicleService.MainVehicle.Model3D.GetComponentsInChildren<Collider>()?.ToList()
                    .FirstOrDefault(c => c.CompareTag("Player") && c.gameObject.layer == LayerMask.NameToLayer("P_UserVehicle"));
        }
        
        private void SubscribeToUnloadZoneChecker()
        {
            foreach (var unloadZoneChecker in _unloadZoneChecker)
            {
                unloadZoneChecker.OnUnloadZoneEnter += OnUnloadZoneEnter;
                unloadZoneChecker.OnUnloadZoneExit += OnUnloadZoneExit;
            }
        }
        
        /// <summary>
        /// Zone entries drive the cycle states. With nothing recording, any zone other than None
        /// opens a new cycle on its loaded subcycle. A load zone entered during an unloaded
        /// subcycle closes that cycle and opens the next. A None zone entered during a loaded
        /// subcycle switches to the unloaded subcycle.
        /// </summary>
        private void OnUnloadZoneEnter(UnloadZoneChecker checker)
        {
            
            currentZone = checker;
            
           
            if (!_recordingCycle || !_recordingSubcycle)
                {
                    // With nothing recording, a null checker or a None zone is ignored, so a cycle
                    // can only begin in another kind of zone.
                    if(currentZone == null || currentZone.loadZone == UnloadZoneChecker.LoadZone.None)
                    {
                        return;
                    }

                    // Both flags are cleared first so the fresh cycle starts from clean subcycle
                    // state before InitializeSubcycleVars sets them again.
                    ResetCountersCurrentCycle();
                    ResetCountersCurrentSubcycle();
                    CreateNewCycle();
                    InitializeSubcycleVars();
                }
           
            
            if (currentZone.loadZone == UnloadZoneChecker.LoadZone.LoadZone)
            {
                if (currentSubcycle.Type == (int) DumperLoadCycle.DumperSubcycleType.Unloaded)
                {
                    // The finished unloaded subcycle's speed, time and distance go into the
                    // whole-run means before the next cycle replaces it.
                    CalculateAverageCycleValues();
                    
                    ResetCountersCurrentCycle();
                    ResetCountersCurrentSubcycle();
                    
                    CreateNewCycle();
                    InitializeSubcycleVars();
                }
            }
            else if (currentZone.loadZone == UnloadZoneChecker.LoadZone.None)
            {
                if (currentSubcycle.Type == (int) DumperLoadCycle.DumperSubcycleType.Loaded)
                {
                    CalculateAverageCycleValues();
                    ResetCountersCurrentSubcycle();

                    // The loaded results stay in LoadCycle; sampling restarts for UnloadCycle with
                    // new means, a new start time and a new distance origin.
                    currentSubcycle = currentCycle.UnloadCycle;
                    InitializeSubcycleVars();
                }
            }
        }

        private void OnUnloadZoneExit(UnloadZoneChecker checker)
        {
            currentZone = checker;
        }

        /// <summary>
        /// Loading needs a known zone other than None, a dumper not already loading or loaded, and
        /// the collider fully inside the zone; each refusal shows a 3-second popup.
        /// </summary>
        protected override void OnClaxonPressed(InputEventData obj)
        {
            if(currentZone == null)
            {
                return;
            }

            if (currentZone.loadZone == UnloadZoneChecker.LoadZone.None)
            {
                _guiService.ShowMessageInPopupForSeconds("Imposible cargar dumper", "Imposible cargar dumper en la zona de descarga",  3);
                return;
            }
            
            if (_loadingBucket)
            {
                _guiService.ShowMessageInPopupForSeconds("Imposible cargar dumper", "El dumper ya se esta cargando",  3);
                return;
            }
            
            if (_loadedBucket)
            {
                _guiService.ShowMessageInPopupForSeconds("Imposible cargar dumper", "El dumper ya se ha cargado",  3);
                return;
            }
            
            if(currentZone.IsColliderCompletelyInsideTrigger(iaCollider))
            {
                // Freezing accumulation here keeps AcculTime at the value reached before loading
                // began.
                _stoppedAcculTime = true;
                _loadingBucket = true;

                StartCoroutine(ProgressLoad());
            }
            else
            {
                _guiService.ShowMessageInPopupForSeconds("Imposible cargar dumper","Posición incorrecta del dumper.",  3);
            }
        }

        /// <summary>
        /// Waits 1.5 s, then raises the load in 125 steps of 0.1 s, from 1/125 (0.008) up to 1.0.
        /// After 1.5 s more it fires OnEndOfLoad, about 15.5 s of real time in all. Realtime waits
        /// ignore time scale.
        /// </summary>
        IEnumerator ProgressLoad()
        {
            yield return new WaitForSecondsRealtime(1.5f);
            
            for (int i = 1; i <= 125; i++)
            {
                dumperLoad.SetLoadPercentage(i/ 125f, 0);
                    
                yield return new WaitForSecondsRealtime(0.1f);
            }
            
            yield return new WaitForSecondsRealtime(1.5f);
            
            OnEndOfLoad?.Invoke();

            // The flags change only after the final wait, so horn presses during the whole run are
            // refused as already loading.
            _loadingBucket = false;
            _loadedBucket = true;
        }
        
        protected override void OnEndOfTruckPressed(InputEventData obj)
        {

        }

        /// <summary>
        /// Called whenever a subcycle ends, so loaded and unloaded subcycles both count. For
        /// example, subcycles of 120 s and 80 s give an AVGCycleTime of 100.
        /// </summary>
        private void CalculateAverageCycleValues()
        {
            meanTruckSpeed.Add(currentSubcycle.AVGSpeed);
            meanCycleTime.Add(currentSubcycle.Time);
            meanTruckDistance.Add(currentSubcycle.Distance);
        }

        /// <summary>
        /// The counter is pre-incremented from 0, so cycle numbers start at 1.
        /// </summary>
        private void CreateNewCycle()
        {
            currentCycle = new DumperLoadCycle
            {
                CycleNum = ++_cycleNum,
                LoadCycle = CreateNewSubcycle((int) DumperLoadCycle.DumperSubcycleType.Loaded),
                UnloadCycle = CreateNewSubcycle((int) DumperLoadCycle.DumperSubcycleType.Unloaded),
            };

            currentSubcycle = currentCycle.LoadCycle;
            dumperCycles.Add(currentCycle);
        }

        /// <summary>
        /// Time and Distance of the new subcycle are measured from the start time and odometer
        /// value captured here. The method also turns both recording flags on.
        /// </summary>
        private void InitializeSubcycleVars()
        {
            _avgAscentSlopePercentSubcycle = new TinyMean();
            _avgDescentSlopePercentSubcycle = new TinyMean();
            _avgRetarderPercentSubcycle = new TinyMean();
            _avgGearSubcycle = new TinyMean();
            _avgRPMSubcycle = new TinyMean();
            _avgBrakeTempSubcycle = new TinyMean();
            _avgSpeedSubcycle = new TinyMean();

            _stoppedAcculTime = false;
            _initialSubcycleTime = Time.unscaledTime;
            _initialSubcycleDistance = _sensorController.DistanceTraveledInMeters;

            _recordingCycle = true;
            _recordingSubcycle = true;
        }

        private DumperLoadCycle.DumperSubcycle CreateNewSubcycle(int type)
        {
            return new DumperLoadCycle.DumperSubcycle
            {
                Type = type,
                Load = 0,
                LoadPercent = 0,
                Time = 0,
                AcculTime = 0,
                Distance = 0,
                AvgAscentSlopePercent = 0,
                AvgDescentSlopePercent = 0,
                AVGRetarderPercent = 0,
                ARC = false,
                AVGGear = 0,
                AVGRpm = 0,
                AVGBrakeTemp = 0,
                MaxBrakeTemp = 0,
                AVGSpeed = 0,
                MaxSpeed = 0,
                SecurityErrors = 0,
                EfficiencyErrors = 0
            };
        }

        /// <summary>
        /// Only clears the flag; currentCycle and the list entry are kept.
        /// </summary>
        private void ResetCountersCurrentCycle()
        {
            _recordingCycle = false;
        }

        /// <summary>
        /// Also clears the bucket flags, so each new subcycle needs a new horn press before loading
        /// again.
        /// </summary>
        private void ResetCountersCurrentSubcycle()
        {
            _recordingSubcycle = false;
            _avgAscentSlopePercentSubcycle = null;
            _avgDescentSlopePercentSubcycle = null;
            _avgRetarderPercentSubcycle = null;
            _avgGearSubcycle = null;
            _avgRPMSubcycle = null;
            _avgBrakeTempSubcycle = null;
            _avgSpeedSubcycle = null;
            _stoppedAcculTime = false;
            _initialSubcycleTime = 0f;
            _initialSubcycleDistance = 0f;
            _loadingBucket = false;
            _loadedBucket = false;
        }

        public override void OnUpdate()
        {
            if (!_initialized) return;

            UpdatedCurrentCycle();
        }
        
        protected virtual void UpdatedCurrentCycle()
        {
            if (_recordingCycle && (currentCycle != null))
            {
                UpdatedCurrentSubcycle();
            }
        }

        protected virtual void UpdatedCurrentSubcycle()
        {
            if (_recordingSubcycle && currentSubcycle != null)
            {
                // Load and percent are read fresh each frame, so they show the dumper's current
                // contents, not a total.
                currentSubcycle.Load = Mathf.RoundToInt(dumperLoad.GetCurrentLoad());
                {
                    currentSubcycle.LoadPercent = Mathf.RoundToInt(dumperLoad.LoadValueNormalized * 100);


                    // Rounded whole seconds since the subcycle began: a start at 10.0 and a time
                    // now of 72.6 give 63.
                    currentSubcycle.Time = Mathf.RoundToInt(Time.unscaledTime - _initialSubcycleTime);


                    // In the unloaded subcycle, any difference from the loaded subcycle's last
                    // load percent, such as during dumping, freezes AcculTime.
                    if (currentSubcycle.Type == (int) DumperLoadCycle.DumperSubcycleType.Unloaded &&
                        currentSubcycle.LoadPercent != currentCycle.LoadCycle.LoadPercent)
                    {
                        _stoppedAcculTime = true;
                    }

                    if (!_stoppedAcculTime)
                    {
                        currentSubcycle.AcculTime = currentSubcycle.Time;
                    }

                    // Metres travelled since the subcycle began, rounded to a whole number.
                    currentSubcycle.Distance = Mathf.RoundToInt(_sensorController.DistanceTraveledInMeters -
                                                                _initialSubcycleDistance);


                    // Positive and negative grades feed separate means; a grade of exactly 0 feeds
                    // neither, so flat ground leaves both averages unchanged.
                    if (inclinometer.Grade > 0)
                    {
                        _avgAscentSlopePercentSubcycle.Add(inclinometer.Grade);
                        currentSubcycle.AvgAscentSlopePercent =
                            Mathf.RoundToInt(_avgAscentSlopePercentSubcycle.Mean);
                    }
                    else if (inclinometer.Grade < 0)
                    {
                        _avgDescentSlopePercentSubcycle.Add(inclinometer.Grade);
                        currentSubcycle.AvgDescentSlopePercent =
                            Mathf.RoundToInt(_avgDescentSlopePercentSubcycle.Mean);
                    }


                    // Each sample is multiplied by 100, so 0.35 is stored as 35.
                    _avgRetarderPercentSubcycle.Add(dumperBrakes.RetarderBrake * 100);
                    currentSubcycle.AVGRetarderPercent =
                        Mathf.RoundToInt(_avgRetarderPercentSubcycle.Mean);
                    // ARC latches: once auto retarder mode is seen on, it stays true for the rest
                    // of the subcycle.
                    if (!currentSubcycle.ARC && dumperBrakes.AutoRetarderMode) currentSubcycle.ARC = true;


                    // Gear values of 0 or below are left out of the average.
                    if (gearbox.Gear() > 0)
                    {
                        _avgGearSubcycle.Add(gearbox.Gear());
                        currentSubcycle.AVGGear = Mathf.RoundToInt(_avgGearSubcycle.Mean);
                    }


                    _avgRPMSubcycle.Add(engine.Rpm());
                    currentSubcycle.AVGRpm = Mathf.RoundToInt(_avgRPMSubcycle.Mean);


                    _avgBrakeTempSubcycle.Add(dumperBrakes.BrakeOilTemp);
                    currentSubcycle.AVGBrakeTemp = Mathf.RoundToInt(_avgBrakeTempSubcycle.Mean);

                    // The maxima compare rounded readings, so 89.6 becomes 90 and replaces a
                    // stored 89.
                    if (Mathf.RoundToInt(dumperBrakes.BrakeOilTemp) >
                        currentSubcycle.MaxBrakeTemp)
                        currentSubcycle.MaxBrakeTemp = Mathf.RoundToInt(dumperBrakes.BrakeOilTemp);


                    _avgSpeedSubcycle.Add(sensorController.SpeedInKmPerHour);
                    currentSubcycle.AVGSpeed = Mathf.RoundToInt(_avgSpeedSubcycle.Mean);

                    if (Mathf.RoundToInt(sensorController.SpeedInKmPerHour) > currentSubcycle.MaxSpeed)
                        currentSubcycle.MaxSpeed =
                            Mathf.RoundToInt(sensorController.SpeedInKmPerHour);


                    // The loaded subcycle ends when a finished load has dropped to 0 or less, and
                    // the unloaded subcycle starts. Replaying the zone logic then closes this
                    // cycle at once and opens the next if the current zone is a load zone.
                    if (!_loadingBucket && _loadedBucket && currentSubcycle.Type == (int) DumperLoadCycle.DumperSubcycleType.Loaded && dumperLoad.GetCurrentLoad() <= 0f)
                    {
                        CalculateAverageCycleValues();

                        ResetCountersCurrentSubcycle();

                        currentSubcycle = currentCycle.UnloadCycle;
                        InitializeSubcycleVars();

                        if (currentZone != null)
                        {
                            OnUnloadZoneEnter(currentZone);
                        }
                    }

                    
                }
            }
        }

        /// <summary>
        /// Infractions are counted only while a subcycle records; categories other than Efficiency
        /// and Security are ignored.
        /// </summary>
        public override void OnInfraction(TellaDor.Services.Infraction.InfractionEventData data)
        {
            if (!_recordingSubcycle || currentSubcycle == null) return;

            if (data.Category == TellaDor.Services.Infraction.Category.Efficiency)
            {

                currentSubcycle.EfficiencyErrors++;
            }
            else if(data.Category == TellaDor.Services.Infraction.Category.Security)
            {
                currentSubcycle.SecurityErrors++;
            }
        }

        /// <summary>
        /// Stopping coroutines halts a ProgressLoad that may still be raising the load.
        /// </summary>
        public override void Shutdown()
        {
            base.Shutdown();
            foreach (var unloadZoneChecker in _unloadZoneChecker)
            {
                unloadZoneChecker.OnUnloadZoneEnter -= OnUnloadZoneEnter;
                unloadZoneChecker.OnUnloadZoneExit -= OnUnloadZoneExit;
            }
            
            StopAllCoroutines();
        }

        public float CargoInVehicle => dumperLoad.GetCurrentLoad();

        /// <summary>
        /// The casts truncate, so a mean of 99.8 reads as 99.
        /// </summary>
        public int AVGCycleTime { get { return (int) meanCycleTime.Mean; } }

        public int AVGCycleDistance { get { return (int) meanTruckDistance.Mean; } }

        public int AVGCycleSpeed { get { return (int) meanTruckSpeed.Mean; } }
        
        public DumperLoadCycle.DumperSubcycle CurrentDumperSubcycle => currentSubcycle;
    }
}
