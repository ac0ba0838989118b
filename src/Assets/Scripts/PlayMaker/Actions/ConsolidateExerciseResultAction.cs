/*
 * Gathers everything recorded during an exercise into one ExerciseResult asset when its state is
 * entered, stores that asset in the context variable "ExerciseResults" and in ResultObject, and
 * then finishes. OnEnter pulls logged infractions and events, statistics, goal results, driver
 * points and report variables, then checks the main vehicle for shovel, dumper, backhoe and crane
 * cycle components and the terrain service for ditches. Each helper turns one source into the
 * serializable list types, with most numbers written as strings. Shared state is small: the goal
 * counters and the cached vehicle settings are set in OnEnter before the helpers that depend on
 * them run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Demonixis;
using HutongGames.PlayMaker;
using MojoSharp.Context;
using TellaDor.EventLog;
using TellaDor.Serialization;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using TellaDor.TrainingManager;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("JALTALOR Exercise")]
    public class ConsolidateExerciseResultAction : FsmStateAction
    {
        /// <summary>
        /// Receives the finished ExerciseResult so other FSM actions can read it after this state.
        /// </summary>
        [UIHint(UIHint.FsmObject)] public FsmObject ResultObject;

        [Inject] protected readonly EventHistoryLogger EventLogger;
        [Inject] protected readonly IContextService ContextService;
        [Inject] protected readonly ILocalizationService LocalizationService;
        [Inject] protected readonly IDriverTargetService DriverTargetService;
        [Inject] protected readonly IVehicleService _vehicleService;
        /// <summary>
        /// With InjectOptional, Zenject leaves these three fields null when nothing is bound, so
        /// every use below checks them first.
        /// </summary>
        [InjectOptional] protected readonly ITrainingManagerSceneService TrainingManagerSceneService;
        [InjectOptional] protected readonly ITrainingManagerGlobalService TrainingManagerGlobalService;
        [InjectOptional] protected readonly IDeformableTerrainsOperationsService _deformableTerrainsOperationsService;

        /// <summary>
        /// Accumulated by GetResultObjetives and reset to zero in OnEnter before each call, so
        /// totals never carry over from an earlier entry into the state.
        /// </summary>
        private int _requiredGoals;
        private int _repetitionsOfGoals;
        /// <summary>
        /// Cached at the start of OnEnter because GetShovelCycles reads it to decide whether
        /// distances are turned into wheel turns.
        /// </summary>
        private SerializedSettings _mainVehicleSettings;

        public override void OnEnter()
        {
            base.OnEnter();

            _mainVehicleSettings = _vehicleService.StaticInfo.MotorVehicle.SerializedSettings;

            var results = ScriptableObject.CreateInstance<ExerciseResult>();
            results.Infractions = EventLogger.infractionHistoryLog;
            // Combines regular events first and breakdown events after them into one new list,
            // keeping that order in the result.
            results.Events = new List<EventHistory>();
            results.Events.AddRange(EventLogger.eventHistoryLog);
            results.Events.AddRange(EventLogger.breakdownHistoryLog);
            results.Statistics = ContextService.CurrentExerciseStatistics;
            // These resets must come before GetResultObjetives, and the two fields must be copied
            // only after it returns, since that method is what adds to them.
            _requiredGoals = 0;
            _repetitionsOfGoals = 0;
            results.Goals = GetResultObjetives();
            results.RepetitionsOfGoals = _repetitionsOfGoals;
            results.RequiredGoals = _requiredGoals;
            // When the driver target service is not ready, StartingPoints and EndPoints are not
            // assigned here.
            if (DriverTargetService.IsServiceReady)
            {
                results.StartingPoints = DriverTargetService.MaxPoints;
                results.EndPoints = DriverTargetService.CurrentPoints;
            }
            results.TMVariables = GetTMVariables();
            results.CargoCycles = GetCargoCycles();

            var shovelCycle = _vehicleService?.MainVehicle
                .GetComponentInVehicle<IShovelCycle>();
            if (shovelCycle != null)
            {
                results.AVGCycleTime = shovelCycle.AVGCycleTime;
                results.AVGTruckLoad = shovelCycle.AVGTruckLoad;
                results.AVGTruckTime = shovelCycle.AVGTruckTime;
                // Dividing by 2π times wheelTurningRadius turns a distance into a count of wheel
                // turns; for a radius of 0.5 the divisor is about 3.1416, so 100 becomes about
                // 31.83.
                if (_mainVehicleSettings.hasDistanceInWheelTurns)
                {
                    results.AVGTruckDistance = shovelCycle.AVGTruckDistance / (Mathf.PI * 2.0f * _mainVehicleSettings.wheelTurningRadius);
                }
                else
                {
                    results.AVGTruckDistance = shovelCycle.AVGTruckDistance;
                }
                results.ShovelCycles = GetShovelCycles(shovelCycle);
            }

            // A dumper cycle component is read after the shovel one, so on a vehicle that has
            // both, AVGCycleTime and AVGTruckDistance end up holding the dumper values, and that
            // distance is never converted to wheel turns.
            var vehicleCycle = _vehicleService?.MainVehicle
                .GetComponentInVehicle<IDumperCycle>();
            if (vehicleCycle != null)
            {
                results.AVGCycleTime = vehicleCycle.AVGCycleTime;
                results.AVGTruckDistance = vehicleCycle.AVGCycleDistance;
                results.AVGCycleSpeed = vehicleCycle.AVGCycleSpeed;
                results.DumperCycles = GetDumperCycles(vehicleCycle);
            }

            var backhoeCycle = _vehicleService?.MainVehicle
                .GetComponentInVehicle<IBackhoeCycle>();
            if (backhoeCycle != null)
            {
                results.BackhoeCycles = GetBackhoeCycles(backhoeCycle);
            }
            
            // The null-conditional chain gives null when the terrain service is not bound or has
            // no cargo manager, and then no ditches are written.
            var ditches = _deformableTerrainsOperationsService?.GetSceneryCargoManager()?.GetDitches();
            if (ditches != null)
            {
                results.Ditches = GetDitches(ditches);
            }

            var craneCycle = _vehicleService?.MainVehicle
                .GetComponentInVehicle<ICraneCycle>();
            if (craneCycle != null)
            {
                results.CraneCycles = GetCraneCycles(craneCycle);
            }

            // The same result object is published both as a context variable and through
            // ResultObject before the action finishes.
            ContextService.SetVariableValue("ExerciseResults", results);

            ResultObject.Value = results;
            Finish();
        }

        /// <summary>
        /// Copies each ditch's ID and the mass it reports as moved into a new serializable Ditch,
        /// keeping the input order.
        /// </summary>
        private List<Ditch> GetDitches(List<IDitch> ditches)
        {
            List<Ditch> serializeDitches = new List<Ditch>();
            foreach (var ditch in ditches)
            {
                var serializeDitch = new Ditch();
                serializeDitch.ID = ditch.ID;
                serializeDitch.MovingMass = ditch.GetMovedMass();
                
                serializeDitches.Add(serializeDitch);
            }
            return serializeDitches;
        }

        /// <summary>
        /// Returns null when either training manager service is missing or there are no objectives;
        /// otherwise it builds one Goal per TMGoal. For each goal it looks up the scene Objective
        /// and adds its GoalValue and CurrentValue to the running totals. For example, objectives
        /// with GoalValue 3 and 2 and CurrentValue 1 and 2 give RequiredGoals 5 and
        /// RepetitionsOfGoals 3.
        /// </summary>
        private List<Goal> GetResultObjetives()
        {
            if (ObjectUtil.IsNull(TrainingManagerGlobalService) ||
                ObjectUtil.IsNull(TrainingManagerSceneService) ||
                TrainingManagerGlobalService.GetObjectives().Count == 0)
            {
                return null;
            }

            var goals = new List<Goal>();

            foreach(TMGoal goal in TrainingManagerGlobalService.GetObjectives())
            {
                Objective objetive = TrainingManagerSceneService.GetObjective(goal);
                var resultGoal = new Goal();
                
                // The objective name is passed through the localization service, so the report
                // holds the translated text and not the raw key.
                resultGoal.Name = LocalizationService.Get(objetive.Name);
                resultGoal.Required = objetive.GoalValue.ToString();
                // Accomplished() is written as the strings "1" or "0" rather than as a bool.
                resultGoal.Achieved = objetive.Accomplished() ? "1" : "0";
                resultGoal.GoalRepetitions = objetive.CurrentValue.ToString();
                // Each recorded repetition is copied with its time and with the enum name of its
                // type.
                foreach(Repetitions repetitions in objetive.GoalTimes)
                {
                    resultGoal.GoalTimes.Add(new RepetitionsTimes()
                    {
                        Time = repetitions.Time,
                        Type = repetitions.Type.ToString()
                    });
                }
                goals.Add(resultGoal);
                _requiredGoals += objetive.GoalValue;
                _repetitionsOfGoals += objetive.CurrentValue;
            }

            return goals;
        }

        /// <summary>
        /// Returns null when the scene training manager service is missing or has no report
        /// variables; otherwise it copies each key/value pair into a TMVariable, in the order the
        /// service enumerates them.
        /// </summary>
        private List<TMVariable> GetTMVariables()
        {
            if (TrainingManagerSceneService == null ||
                TrainingManagerSceneService.GetReportVariables().Count == 0)
            {
                return null;
            }

            var tmVariables = new List<TMVariable>();

            foreach (var elementVariables in TrainingManagerSceneService.GetReportVariables())
            {
                var itemVariable = new TMVariable
                {
                    Key = elementVariables.Key,
                    Value = elementVariables.Value
                };

                tmVariables.Add(itemVariable);
            }

            return tmVariables;
        }

        private List<MachineryCargoCycle> GetCargoCycles()
        {
            if(ObjectUtil.IsNull(_deformableTerrainsOperationsService))
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Returns null when the component has no LoadCycles list. Otherwise it builds one
        /// ShovelCycle per truck, holding that truck's totals plus one LoadSubcycle for each shovel
        /// pass made into it.
        /// </summary>
        private List<Serialization.ShovelCycle> GetShovelCycles(IShovelCycle shovelCycleComponent)
        {
            var cycles = shovelCycleComponent.LoadCycles;

            if (cycles == null)
            {
                return null;
            }

            var serializedCycles = new List<Serialization.ShovelCycle>();

            foreach (var cycle in cycles)
            {
                var serializedCycle = new Serialization.ShovelCycle();
                serializedCycle.Id = cycle.TruckNum.ToString();
                serializedCycle.Load = cycle.TruckLoad.ToString();
                serializedCycle.Time = cycle.TruckTime.ToString();

                // With wheel-turn distances the value is formatted "F1" with the invariant
                // culture, for example 31.83 becomes "31.8", while the other ToString calls here
                // use the current culture's default format.
                if (_mainVehicleSettings.hasDistanceInWheelTurns)
                {
                    serializedCycle.Distance = 
                        (cycle.TruckDistance / (Mathf.PI * 2.0f * _mainVehicleSettings.wheelTurningRadius))
                        .ToString("F1", CultureInfo.InvariantCulture);
                }
                else
                {
                    serializedCycle.Distance = cycle.TruckDistance.ToString();
                }

                // TruckCellsFilling is copied as is, unlike the numeric fields around it, which
                // are turned into strings.
                serializedCycle.TruckCellsFilling = cycle.TruckCellsFilling;

                foreach (var loadCycle in cycle.shovelCycle)
                {
                    var serializedLoadCycle = new Serialization.LoadSubcycle();
                    serializedLoadCycle.Id = loadCycle.CycleNum.ToString();
                    serializedLoadCycle.Load = loadCycle.CycleLoad.ToString();
                    serializedLoadCycle.PercentLoad = loadCycle.CyclePercentLoad.ToString();
                    serializedLoadCycle.Time = loadCycle.CycleTime.ToString();

                    if (_mainVehicleSettings.hasDistanceInWheelTurns)
                    {
                        serializedLoadCycle.Distance =
                            (loadCycle.CycleDistance / (Mathf.PI * 2.0f * _mainVehicleSettings.wheelTurningRadius))
                            .ToString("F1", CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        serializedLoadCycle.Distance = loadCycle.CycleDistance.ToString();
                    }
                    serializedLoadCycle.SecurityErrors = loadCycle.SecurityErrors.ToString();
                    serializedLoadCycle.EfficiencyErrors = loadCycle.EfficiencyErrors.ToString();
                    serializedCycle.LoadSubcycles.Add(serializedLoadCycle);
                }

                serializedCycles.Add(serializedCycle);
            }

            return serializedCycles;
        }

        /// <summary>
        /// Returns null when the component has no CraneCycles list; otherwise it turns each crane
        /// cycle's ID, load, travel time and averages into strings, keeping the original order.
        /// </summary>
        private List<Serialization.CraneCycle> GetCraneCycles(ICraneCycle craneCycleComponent)
        {
            var cycles = craneCycleComponent.CraneCycles;

            if (cycles == null)
            {
                return null;
            }

            var serializedCycles = new List<Serialization.CraneCycle>();

            foreach (var cycle in cycles)
            {
                var serializedCycle = new Serialization.CraneCycle();
                serializedCycle.Id = cycle.Id.ToString();
                serializedCycle.Load = cycle.Load.ToString();
                serializedCycle.LoadTravelTime = cycle.LoadTravelTime.ToString();
                serializedCycle.AvgRpm = cycle.AvgRpm.ToString();
                serializedCycle.AvgLoadPercentage = cycle.AvgLoadPercentage.ToString();
                serializedCycle.AvgLoadHeight = cycle.AvgLoadHeight.ToString();
                serializedCycles.Add(serializedCycle);
            }

            return serializedCycles;
        }

        /// <summary>
        /// Returns null when there is no DumperLoadCycles list. Otherwise it builds one DumperCycle
        /// per recorded cycle, containing a load subcycle and an unload subcycle that are filled
        /// field by field in the same way.
        /// </summary>
        private List<Serialization.DumperCycle> GetDumperCycles(IDumperCycle dumperCycleComponent)
        {
            var cycles = dumperCycleComponent.DumperLoadCycles;

            if (cycles == null)
            {
                return null;
            }

            var serializedCycles = new List<Serialization.DumperCycle>();

            foreach (var cycle in cycles)
            {
                var serializedCycle = new Serialization.DumperCycle
                {
                    Id = cycle.CycleNum.ToString()
                };

                var loadCycle = new Serialization.DumperSubcycle
                {
                    Type = cycle.LoadCycle.Type.ToString(),
                    Load = cycle.LoadCycle.Load.ToString(),
                    PercentLoad = cycle.LoadCycle.LoadPercent.ToString(),
                    Time = cycle.LoadCycle.Time.ToString(),
                    AcculTime = cycle.LoadCycle.AcculTime.ToString(),
                    Distance = cycle.LoadCycle.Distance.ToString(),
                    AVGAscentSlopePercent = cycle.LoadCycle.AvgAscentSlopePercent.ToString(),
                    AVGDescentSlopePercent = cycle.LoadCycle.AvgDescentSlopePercent.ToString(),
                    AVGRetarderPercent = cycle.LoadCycle.AVGRetarderPercent.ToString(),
                    ARC = cycle.LoadCycle.ARC.ToString(),
                    AVGGear = cycle.LoadCycle.AVGGear.ToString(),
                    AVGRpms = cycle.LoadCycle.AVGRpm.ToString(),
                    AVGBrakeTemp = cycle.LoadCycle.AVGBrakeTemp.ToString(),
                    MaxBrakeTemp = cycle.LoadCycle.MaxBrakeTemp.ToString(),
                    AVGSpeed = cycle.LoadCycle.AVGSpeed.ToString(),
                    MaxSpeed = cycle.LoadCycle.MaxSpeed.ToString(),
                    SecurityErrors = cycle.LoadCycle.SecurityErrors.ToString(),
                    EfficiencyErrors = cycle.LoadCycle.EfficiencyErrors.ToString()
                };

                serializedCycle.DumperLoadSubcycle = loadCycle;

                // Mirrors the load block above field for field, but reads from UnloadCycle.
                var unloadCycle = new Serialization.DumperSubcycle
                {
                    Type = cycle.UnloadCycle.Type.ToString(),
                    Load = cycle.UnloadCycle.Load.ToString(),
                    PercentLoad = cycle.UnloadCycle.LoadPercent.ToString(),
                    Time = cycle.UnloadCycle.Time.ToString(),
                    AcculTime = cycle.UnloadCycle.AcculTime.ToString(),
                    Distance = cycle.UnloadCycle.Distance.ToString(),
                    AVGAscentSlopePercent = cycle.UnloadCycle.AvgAscentSlopePercent.ToString(),
                    AVGDescentSlopePercent = cycle.UnloadCycle.AvgDescentSlopePercent.ToString(),
                    AVGRetarderPercent = cycle.UnloadCycle.AVGRetarderPercent.ToString(),
                    ARC = cycle.UnloadCycle.ARC.ToString(),
                    AVGGear = cycle.UnloadCycle.AVGGear.ToString(),
                    AVGRpms = cycle.UnloadCycle.AVGRpm.ToString(),
                    AVGBrakeTemp = cycle.UnloadCycle.AVGBrakeTemp.ToString(),
                    MaxBrakeTemp = cycle.UnloadCycle.MaxBrakeTemp.ToString(),
                    AVGSpeed = cycle.UnloadCycle.AVGSpeed.ToString(),
                    MaxSpeed = cycle.UnloadCycle.MaxSpeed.ToString(),
                    SecurityErrors = cycle.UnloadCycle.SecurityErrors.ToString(),
                    EfficiencyErrors = cycle.UnloadCycle.EfficiencyErrors.ToString()
                };

                serializedCycle.DumperUnloadSubcycle = unloadCycle;
                serializedCycles.Add(serializedCycle);
            }

            return serializedCycles;
        }

        /// <summary>
        /// Serializes excavator cycles into the same ShovelCycle and LoadSubcycle types used for
        /// shovels, but always writes distances as raw values, with no wheel-turn conversion.
        /// </summary>
        private List<Serialization.ShovelCycle> GetBackhoeCycles(IBackhoeCycle backhoeCycleComponent)
        {
            var cycles = backhoeCycleComponent.ExcavatorCycles;

            if (cycles == null)
            {
                return null;
            }

            var serializedCycles = new List<Serialization.ShovelCycle>();

            foreach (var cycle in cycles)
            {
                var serializedCycle = new Serialization.ShovelCycle();
                serializedCycle.Id = cycle.TruckNum.ToString();
                serializedCycle.Load = cycle.TruckLoad.ToString();
                serializedCycle.Time = cycle.TruckTime.ToString();
                serializedCycle.Distance = cycle.TruckDistance.ToString();
                serializedCycle.TruckCellsFilling = cycle.TruckCellsFilling;

                foreach (var loadCycle in cycle.shovelCycle)
                {
                    var serializedLoadCycle = new Serialization.LoadSubcycle();
                    serializedLoadCycle.Id = loadCycle.CycleNum.ToString();
                    serializedLoadCycle.Load = loadCycle.CycleLoad.ToString();
                    serializedLoadCycle.PercentLoad = loadCycle.CyclePercentLoad.ToString();
                    serializedLoadCycle.Time = loadCycle.CycleTime.ToString();
                    serializedLoadCycle.Distance = loadCycle.CycleDistance.ToString();
                    serializedLoadCycle.SecurityErrors = loadCycle.SecurityErrors.ToString();
                    serializedLoadCycle.EfficiencyErrors = loadCycle.EfficiencyErrors.ToString();
                    serializedCycle.LoadSubcycles.Add(serializedLoadCycle);

                }

                serializedCycles.Add(serializedCycle);
            }

            return serializedCycles;
        }

    }
}
