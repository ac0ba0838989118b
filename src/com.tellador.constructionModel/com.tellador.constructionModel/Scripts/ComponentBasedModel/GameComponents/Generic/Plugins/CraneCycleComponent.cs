/*
 * Records one CraneCycle per crane lift of the main vehicle. Hook and release events from the hook
 * cargo controller open and close a recording. While a recording is open, each OnUpdate refreshes
 * the newest cycle's elapsed time. It also folds engine rpm, load percentage and cargo height into
 * three means, which it copies onto the cycle. Init must run first so the list and means exist,
 * and updates do nothing until InjectDependencies has wired the events and set the initialized
 * flag.
 */
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Constructionmachine.Base;

namespace VehicleDynamics.ComponentBasedModel
{
    public class CraneCycleComponent : CycleComponent, ICraneCycle
    {
        private bool _initialized;
        
        private IHookCargoController _hookCargoController;
        private ICraneEngineComponent _engineComponent;

        /// <summary>
        /// Entries are added in hook order. While a cycle records it is the last entry, which is
        /// what CurrentCycle returns.
        /// </summary>
        [SerializeField]
        private List<CraneCycle> _craneCycles;
        private int _cycleIdCounter;
        private CraneCycle _currentCycle;
        private float _initialCycleTime;
        private bool _recordingCycle;
        
        private CraneCargoDescriptor _currentCargoDescriptor;
        
        private TinyMean _avgRpm;
        private TinyMean _avgLoadPercentage;
        private TinyMean _avgLoadHeight;

        public CraneCycle CurrentCycle => GetCurrentCycle();
        
        public List<CraneCycle> CraneCycles => _craneCycles;


        public override void Init()
        {
            _craneCycles = new List<CraneCycle>();
            _avgRpm = new TinyMean();
            _avgLoadPercentage = new TinyMean();
            _avgLoadHeight = new TinyMean();
        }

        public override void InjectDependencies(IContainer container)
        {
            base.InjectDependencies(container);
            _engineComponent = _vehicleService.MainVehicle.GetComponentInVehicle<ICraneEngineComponent>();
            _hookCargoController = _vehicleService.MainVehicle.GetComponentInVehicle<IHookCargoController>();
            _hookCargoController.OnCargoHooked += OnCargoHooked;
            _hookCargoController.OnCargoRelease += OnCargoRelease;
            _initialized = true;
        }

        public override void OnUpdate()
        {
            if (!_initialized) return;

            UpdatedCurrentCycle();
        }

        private void UpdatedCurrentCycle()
        {
            if (!_recordingCycle) return;
            // Unscaled time keeps a change of Time.timeScale from stretching or shrinking the
            // measured lift duration.
            _currentCycle.LoadTravelTime = Time.unscaledTime - _initialCycleTime;
            
            _avgRpm.Add(_engineComponent.Rpm());
            _avgLoadPercentage.Add(_hookCargoController.CurrentLoadPercent);
            _avgLoadHeight.Add(_currentCargoDescriptor.Height);

            // The means are copied every frame, so the stored cycle shows the averages so far even
            // if release never comes.
            _currentCycle.AvgRpm = _avgRpm.Mean;
            _currentCycle.AvgLoadPercentage = _avgLoadPercentage.Mean;
            _currentCycle.AvgLoadHeight = _avgLoadHeight.Mean;
        }

        private void OnCargoHooked(CraneCargoDescriptor craneCargoDescriptor)
        {
            // A hook event during a recording is ignored, so one lift never opens two cycles or
            // restarts the timer.
            if (_recordingCycle) return;
            
            _cycleIdCounter++;
            _initialCycleTime = Time.unscaledTime;
            _currentCargoDescriptor = craneCargoDescriptor;
            
            // The load includes the hook: 2500 cargo plus 500 hook gives 3000, which ToTonnes
            // turns into 3.0.
            _currentCycle = CreateNewCycle(_cycleIdCounter, ToTonnes((craneCargoDescriptor.Weight + _hookCargoController.CraneDescriptor.HookWeight)));
            _craneCycles.Add(_currentCycle);
            _recordingCycle = true;
        }
        
        private void OnCargoRelease()
        {
            // Resetting the means lets the next lift average from scratch; the finished cycle
            // keeps its last copied values in the list.
            _recordingCycle = false;
            _avgRpm.Reset();
            _avgLoadPercentage.Reset();
            _avgLoadHeight.Reset();
            _currentCycle = null;
            _initialCycleTime = 0f;
            _currentCargoDescriptor = null;
        }

        /// <summary>
        /// Before any lift this returns a new zeroed cycle with Id 0 that is not added to the list,
        /// so callers never get null.
        /// </summary>
        private CraneCycle GetCurrentCycle()
        {
            if (CraneCycles.Count > 0)
            {
                return CraneCycles.Last();
            }

            return CreateNewCycle(0, 0f);
        }
        
        private CraneCycle CreateNewCycle(int cycleId, float cargoWeight)
        {
            return new CraneCycle
            {
                Id = cycleId,
                Load = cargoWeight,
                LoadTravelTime = 0f,
                AvgRpm = 0f,
                AvgLoadPercentage = 0f,
                AvgLoadHeight = 0f,
            };
        }

        private float ToTonnes(float kg)
        {
            return kg / 1000f;
        }
        
        public override void Shutdown()
        {
            if (_inputService != null)
            {
                _hookCargoController.OnCargoHooked -= OnCargoHooked;
                _hookCargoController.OnCargoRelease -= OnCargoRelease;
            }
            base.Shutdown();
            
            StopAllCoroutines();
        }
    }
}
