/*
 * Tracks whether a vehicle's wheels are on allowed ground. The injected configuration supplies the
 * allowed physic materials. SetVehicle builds one OffroadWheelState per wheel and enables the
 * per-frame check. Each Update compares every wheel's ground material against the allowed list and
 * counts the wheels that are not allowed. When that count differs from the previous frame, it
 * raises OnOffroad with the count, or OnOnroad when the count is zero.
 */
using System;

using TellaDor.Configuration;
using TellaDor.Services.SceneryService;

using UnityEngine;

using VehicleDynamics;

using Zenject;

public class OffroadController : MonoBehaviour, IOffroad, IVehicleReliant {
    public class OffroadWheelState {
        public string Name;
        public bool Allowed;
        public PhysicMaterial PhysicMaterial;
        public OffroadWheelState(string name) {
            this.Name = name;
        }
    }
    private IVehicle query;

    public event Action<int> OnOffroad;
    public event Action OnOnroad;

    public bool IsOffroad { get; private set; }
    private PhysicMaterial[] _allowedSceneMaterials;

    private bool _initialized = false;

    public OffroadWheelState[] WheelsStateList;

    [Inject]
    private void Resolve(IConfiguration configuration) {
        _allowedSceneMaterials = configuration.GetSetting<BasicScenerySetting>().allowedGrounds;
    }

    public void SetVehicle(Vehicle vehicle) {
        query = vehicle;
        var wheelStates = query.Wheels.WheelStates();
        // The state array is indexed in parallel with WheelStates(), so the wheel count has to
        // stay the same after SetVehicle.
        WheelsStateList = new OffroadWheelState[wheelStates.Length];
        for (int i = 0; i < WheelsStateList.Length; i++) {
            WheelsStateList[i] = new OffroadWheelState(wheelStates[i].wheelColName);
        }
        _initialized = true;
    }

    private void Update() {
        if (!_initialized) {
            return;
        }
        CheckOffroad();
    }

    private void OnDetectedChange() {
        if (IsOffroad) {
            OnOffroad?.Invoke(_numWheelsOffroad);
        } else {
            OnOnroad?.Invoke();
        }
    }

    private int _numWheelsOffroad;
    private int _currentNumWheelsOffroad;

    private void CheckOffroad() {
        _currentNumWheelsOffroad = 0;
        
        var wheels = query.Wheels.WheelStates();
        for (int i = 0; i < wheels.Length; i++) {
            var wheelState = wheels[i];
            // A wheel with no ground material keeps its Allowed value from the previous frame. A
            // wheel that has never reported a material stays false and counts as offroad.
            if (wheelState.groundMaterial != null) {
                    WheelsStateList[i].Allowed = false;
                foreach (var groundMaterial in _allowedSceneMaterials) {
                    if (groundMaterial == wheelState.groundMaterial.physicMaterial) {
                        WheelsStateList[i].Allowed = true;
                        break;
                    }
                }
            }
            if (!WheelsStateList[i].Allowed) {
                _currentNumWheelsOffroad++;
            }
            
            WheelsStateList[i].PhysicMaterial = wheelState.groundMaterial?.physicMaterial;
        }

        IsOffroad = _currentNumWheelsOffroad > 0;
        // Events fire on any change in the count, not only on the switch between onroad and
        // offroad. Going from one to two wheels offroad raises OnOffroad again with 2, while a
        // steady count raises nothing.
        if (_numWheelsOffroad != _currentNumWheelsOffroad) {
            _numWheelsOffroad = _currentNumWheelsOffroad;
            OnDetectedChange();
        }
    }
}
