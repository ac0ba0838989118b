/*
 * Contract for a crane's control component. It is initialised with a crane descriptor, an engine
 * and a hook cargo controller. It takes per-axis inputs for boom lift, telescoping, rotation, hook
 * and brake through its Update methods. It exposes the resulting inputs, active flags, load and
 * overload readings, boom and hook geometry, limit switches, the carried cargo and normalized
 * positions.
 */
using VehicleDynamics;

public interface ICraneControlComponent
{
    EngineCraneComponent Engine { get; }

    float CraneBoomLiftInput { get; }
    float CraneBoomTelescopicInput { get; }
    float CraneRotationInput { get; }
    float CraneHookLiftInput { get; }

    bool IsCraneLiftActive { get; }
    bool IsCraneBeamsActive { get; }
    bool IsCraneRotationActive { get; }
    bool IsHookActive { get; }

    float CurrentLoad { get; }
    float CurrentLoadWithHookWeight { get; }
    float CurrentLoadPercent { get; }
    bool CurrentLoadOverload { get; }
    bool CurrentLoadCriticalOverload { get; }
    float MaxLoad { get; }
    float LoadRadio { get; }

    float BoomLength { get; }
    float BoomHeight { get; }
    float HookHeight { get; }
    float WindedCable { get; }
    bool CraneLimitExtended { get; }
    bool CraneLimitSwitch { get; }

    int CargoID { get; }
    float CargoHeight { get; }

    float BoomAngleNormalized { get; }
    float HookHeightNormalized { get; }
    float FirstArmNormalized { get; }

    void Initialize(CraneDescriptor craneDescriptor, IEngine engine, IHookCargoController hookCargoController);

    void UpdateCraneLift(float input);
    void UpdateBeams(float input);
    void UpdateCraneRotation(float input);
    void UpdateHook(float input);
    void UpdateBrake(float input);
}
