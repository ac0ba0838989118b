/*
 * Builds, positions and drives the lights of the main vehicle and its trailers. Zenject calls
 * Init, which registers with the orchestrator. InitializeInScene then runs InitializeLights at
 * once, or when the vehicle service reports ready. InitializeLights instantiates the light prefabs
 * into _descriptors and builds one VehicleLight per light kind in _lights, each pairing a
 * condition function with a set callback; it then sets IsReady and raises OnReady. After that,
 * Update calls DoSetMethod(false) on every entry each frame, while blinkers and warnings run
 * coroutines through the coroutine service, kept in blinkCoroutines until they are stopped or
 * disposed in OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MEC;
using Rewired;
using TellaDor.Services;
using UnityEngine;
using Zenject;

/// <summary>
/// Registered with the orchestrator as IInitializeInScene in SubscribeToFlow, so light setup starts
/// from InitializeInScene.
/// </summary>
public class VehicleLightsController : MonoBehaviour, IVehicleLightsController, IInitializable, IInitializeInScene
{
    #region Inject

    [Inject] private VehicleFactory.IVehicleFactoryService vehicleFactoryService;
    [Inject] private ICoroutineService coroutineService;
    [Inject] private VehicleDynamics.IVehicleService vehicleService;
    [Inject] private IInputService inputService;

    /// <summary>
    /// Holds the main vehicle's input component and, when trailers exist, the last trailer's;
    /// IsBraking checks every entry.
    /// </summary>
    private List<VehicleDynamics.IVehicleInput> vehicleInputs = new List<VehicleDynamics.IVehicleInput>();
    /// <summary>
    /// Dynamics of the main vehicle; InitializeLights reads the gearbox, ignition, brakes and input
    /// from it.
    /// </summary>
    private VehicleDynamics.IVehicle vehicleQuery;
    private VehicleDynamics.IVehicle lastTrailerQuery;
    /// <summary>
    /// Each of these may be null when the vehicle lacks the component. RearGear and CabinLight are
    /// only added when the gearbox and ignition exist, and the conditions use ?. on ignition, so a
    /// missing ignition counts as not Off.
    /// </summary>
    private VehicleDynamics.IGearbox gearboxMainVehicle;
    private VehicleDynamics.IVehicleBrakes brakesMainVehicle;
    private VehicleDynamics.IIgnitionController ignitionMainVehicle;

    #region InputActions

    /// <summary>
    /// Rewired action ids. The defaults 7, 13 and 14 equal the InputAction of LightID.Warning,
    /// FrontFog and RearFog.
    /// </summary>
    [ActionIdProperty(typeof(RewiredActions))] public int warningInput = 7;
    [ActionIdProperty(typeof(RewiredActions))] public int frontFogInput = 13;
    [ActionIdProperty(typeof(RewiredActions))] public int rearFogInput = 14;

    #endregion
    
    /// <summary>
    /// Each property mirrors whether its button is held: it is set from both the press and release
    /// handlers, or directly through the public setters.
    /// </summary>
    public bool WarningInput { get; private set; }
    public bool FrontFogInput { get; private set; }
    public bool RearFogInput { get; private set; }

    #endregion


    /// <summary>
    /// LightID defines the lights on the car Lights can have similar or different inputactions.
    /// </summary>
    public class LightID
    {
        /// <summary>
        /// The action id doubles as the dictionary hash. All values listed here are distinct, for
        /// example Warning 7 and Rotary 447.
        /// </summary>
        public static LightID SideLight = new LightID(8);
        public static LightID DippedBeam = new LightID(9);
        public static LightID FullBeam = new LightID(10);
        public static LightID FrontFog = new LightID(13);
        public static LightID RearFog = new LightID(14);
        public static LightID LeftBlinker = new LightID(11);
        public static LightID RightBlinker = new LightID(12);
        public static LightID Warning = new LightID(7);
        public static LightID Brake = new LightID(0);
        public static LightID RearGear = new LightID(53);
        public static LightID Emergency = new LightID(247);
        public static LightID Rotary = new LightID(447);
        public static LightID LightBurst = new LightID(267);
        public static LightID FrontWorkLight = new LightID(448);
        public static LightID BackWorkLight = new LightID(449);
        public static LightID CabinLight = new LightID(30);

        private int inputAction;

        public int InputAction
        {
            get => inputAction;
            set => inputAction = value;
        }

        private LightID(int inputAction)
        {
            this.inputAction = inputAction;
        }

        /// <summary>
        /// Equality falls back to object reference equality. Because the constructor is private,
        /// only these static instances exist, and two LightIDs are equal only when they are the
        /// same instance. GetHashCode returns the action id, so dictionary lookups stay keyed by
        /// instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is LightID && base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return inputAction;
        }
    }

    private const int RotaryActionName = 447;

    /// <summary>
    /// Main vehicle first at index 0, then each trailer whose factory produced lights; blink time
    /// is always read from index 0.
    /// </summary>
    private List<VehicleLightsDescriptor> _descriptors = new List<VehicleLightsDescriptor>();
    /// <summary>
    /// One VehicleLight per LightID, built by InitLights. The dictionary is empty until then, so
    /// Update does nothing before setup.
    /// </summary>
    private Dictionary<LightID, VehicleLight> _lights = new Dictionary<LightID, VehicleLight>();
    /// <summary>
    /// Running blink coroutine per blinker. There is at most one per key, because Dictionary.Add
    /// throws on a duplicate.
    /// </summary>
    private Dictionary<LightID, IEnumerator<float>> blinkCoroutines = new Dictionary<LightID, IEnumerator<float>>();
    /// <summary>
    /// Main vehicle's instantiated descriptor. When the factory returns none, InitLights and all
    /// positioning steps are skipped.
    /// </summary>
    private VehicleLightsDescriptor _vehicleLights;
    /// <summary>
    /// Found in PositionRotatingLights and driven through its "Rotate" bool.
    /// </summary>
    private Animator _animator;
    private bool _activeStateBackup;
    /// <summary>
    /// Set once any descriptor asks for automatic rotary lights; RotaryLightEnabled then follows
    /// the ignition instead of the button.
    /// </summary>
    private bool _automaticRotaryLight;

    /// <summary>
    /// True only after InitializeLights finished with a main vehicle present; it stays false if
    /// none was found.
    /// </summary>
    public bool IsReady { get; private set; }

    public void Initialize()
    {
    }

    /// <summary>
    /// Zenject calls this [Inject] method after field injection, so the orchestrator registration
    /// happens with dependencies already set.
    /// </summary>
    [Inject]
    void Init(IOrchestrator o)
    {
        SubscribeToFlow(o);
    }

    /// <summary>
    /// Each action gets the same handler for both press and release, and the handler reads the live
    /// button state, so a release yields false.
    /// </summary>
    private void SubscribeToInput()
    {
        inputService.SubscribeButtonPressed(WarningPressed, warningInput);
        inputService.SubscribeButtonReleased(WarningPressed, warningInput);

        inputService.SubscribeButtonPressed(FrontFogPressed, frontFogInput);
        inputService.SubscribeButtonReleased(FrontFogPressed, frontFogInput);

        inputService.SubscribeButtonPressed(RearFogPressed, rearFogInput);
        inputService.SubscribeButtonReleased(RearFogPressed, rearFogInput);
    }

    public void SetWarningInput(bool input)
    {
        WarningInput = input;
    }

    public void SetFrontFogInput(bool input)
    {
        FrontFogInput = input;
    }

    public void SetRearFogInput(bool input)
    {
        RearFogInput = input;
    }


    private void WarningPressed(InputEventData obj)
    {
        bool input = inputService.GetButton(warningInput);
        SetWarningInput(input);
    }

    private void FrontFogPressed(InputEventData obj)
    {
        bool input = inputService.GetButton(frontFogInput);
        SetFrontFogInput(input);
    }

    private void RearFogPressed(InputEventData obj)
    {
        bool input = inputService.GetButton(rearFogInput);
        SetRearFogInput(input);
    }

    private void OnRotaryInputPressed(InputEventData obj)
    {
        AnimateRotatingLights(true);
    }

    private void OnRotaryInputReleased(InputEventData obj)
    {
        AnimateRotatingLights(false);
    }

    /// <summary>
    /// Called directly with null when the service is already ready. As the OnServiceReady handler
    /// it gets a non-null service and unsubscribes itself, so it runs only once.
    /// </summary>
    private void InitializeLights(IService service)
    {
        if (ObjectUtil.IsNotNull(service))
        {
            vehicleService.OnServiceReady -= InitializeLights;
        }

        // Without a main vehicle nothing is set up, IsReady stays false and OnReady is not raised.
        if (vehicleService.MainVehicle == null)
        {
            return;
        }

        // Re-syncs the rotary animation after each completed spawn.
        vehicleService.OnCompletedSpawn += OnSpawn;

        vehicleQuery = vehicleService.MainVehicle.Dynamics;

        var vehicleInput = vehicleQuery.GetInteriorComponent<VehicleDynamics.IVehicleInput>();

        if (vehicleInput != null)
        {
            vehicleInputs.Add(vehicleInput);
        }

        gearboxMainVehicle = vehicleQuery.GetInteriorComponent<VehicleDynamics.IGearbox>();
        ignitionMainVehicle = vehicleQuery.GetInteriorComponent<VehicleDynamics.IIgnitionController>();
        brakesMainVehicle = vehicleQuery.GetInteriorComponent<VehicleDynamics.IVehicleBrakes>();

        // Order matters. The prefabs must fill _descriptors before CheckAutomaticRotaryLight scans
        // them and before InitLights collects lights and renderers. PositionRotatingLights comes
        // after InitLights because it reads the Rotary entry from _lights.
        InstantiateLightsPrefabs();
        CheckAutomaticRotaryLight();

        if (_vehicleLights != null)
        {
            InitLights();
            PositionRotatingLights();
            PositionHandlebarLights();
            PositionMultipleHandlebarLights();
        }

        // Input subscription and readiness happen even when no lights prefab exists, in which case
        // _lights stays empty.
        SubscribeToInput();
        IsReady = true;
        OnReady?.Invoke();
    }

    /// <summary>
    /// Stops at the first descriptor with AutomaticRotaryLight; nothing here clears the flag again.
    /// </summary>
    private void CheckAutomaticRotaryLight()
    {
        for (int i = 0; i < _descriptors.Count; i++)
        {
            if (_descriptors[i].AutomaticRotaryLight)
            {
                _automaticRotaryLight = true;
                return;
            }
        }
    }

    private void OnSpawn()
    {
        CheckInputAndRotatingLightStatus();
    }

    private void InstantiateLightsPrefabs()
    {
        // A fresh list on each call, so descriptors from an earlier run are dropped.
        _descriptors = new List<VehicleLightsDescriptor>();

        _vehicleLights = vehicleFactoryService.MotorVehicleFactory.InstantiateLights();

        if (_vehicleLights != null)
        {
            LightsPrefabParentDescriptor lightsPrefabParent =
                vehicleService.MainVehicle.Model3D.GetComponent<LightsPrefabParentDescriptor>();
            PiecesParentDescriptor piecesParent =
                vehicleService.MainVehicle.Model3D.GetComponent<PiecesParentDescriptor>();
            VehicleMeshDescriptor vehicleMeshDescriptor =
                vehicleService.MainVehicle.Model3D.GetComponent<VehicleMeshDescriptor>();

            // Parent choice: LightsPrefabParent if the model has that descriptor, else
            // piecesParent, else the vehicle itself via AddChild. The first two also reset the
            // local position and rotation.
            if (lightsPrefabParent != null)
            {
                TransformUtils.AddChildAndResetItsLocalPositionAndRotation(lightsPrefabParent.LightsPrefabParent,
                    _vehicleLights.transform);
            }
            else if (piecesParent != null)
            {
                TransformUtils.AddChildAndResetItsLocalPositionAndRotation(piecesParent.piecesParent,
                    _vehicleLights.transform);
            }
            else
            {
                vehicleService.MainVehicle.AddChild(_vehicleLights.transform);
            }

            _vehicleLights.Vehicle = vehicleMeshDescriptor;
            _descriptors.Add(_vehicleLights);

            // Trailers are only handled when the main vehicle produced lights.
            int amountOfTrailers = vehicleService.Trailers.Length;
            if (amountOfTrailers < 1)
            {
                return;
            }

            // Trailer i uses TrailerFactories[i], and a trailer whose factory returns no lights is
            // skipped. For example, with two trailers that both give lights, _descriptors becomes
            // main, trailer 0, trailer 1.
            for (int i = 0; i < vehicleService.Trailers.Length; i++)
            {
                VehicleLightsDescriptor vehicleLights = vehicleFactoryService.TrailerFactories[i].InstantiateLights();

                if (!ObjectUtil.IsNotNull(vehicleLights))
                    continue;

                vehicleService.Trailers[i].AddChild(vehicleLights.transform);
                vehicleLights.Vehicle = vehicleService.Trailers[i].Model3D.GetComponent<VehicleMeshDescriptor>();

                _descriptors.Add(vehicleLights);
            }

            // Only the last trailer's input is tracked for braking, and it is added even when that
            // trailer produced no lights.
            lastTrailerQuery = vehicleService.Trailers[amountOfTrailers - 1].Dynamics;
            var vehicleInput = lastTrailerQuery.GetInteriorComponent<VehicleDynamics.IVehicleInput>();

            if (vehicleInput != null)
            {
                vehicleInputs.Add(vehicleInput);
            }
        }
    }

    private void PositionRotatingLights()
    {
        SelectionRotatingLightContainerDescriptor
            selectionRotatingLightContainerDescriptor =
                vehicleService.MainVehicle.GetComponentInVehicle<
                    SelectionRotatingLightContainerDescriptor>();

        // Only runs when the main vehicle has this descriptor; otherwise _animator stays null and
        // the rotary animation calls do nothing.
        if (ObjectUtil.IsNotNull(selectionRotatingLightContainerDescriptor))
        {
            List<Transform> rotatingLightContainers =
                selectionRotatingLightContainerDescriptor.selectionRotatingLightContainers;

            for (var i = 0; i < rotatingLightContainers.Count; i++)
            {
                if (ObjectUtil.IsNull(rotatingLightContainers[i]))
                {
                    Debug.LogWarning("Rotary container is missing: " + i);
                    continue;
                }

                // The length check sits inside the loop, so a mismatch logs once per non-null
                // container and reparents none. For example, 3 containers against 2 rotating
                // lights gives three warnings.
                if (rotatingLightContainers.Count != _vehicleLights.RotatingLights.Length)
                {
                    Debug.LogWarning("VehicleLightsDescriptor" + _vehicleLights.RotatingLights.Length +
                                     " lenght and SelectionRotatingLightContainerDescriptor " +
                                     rotatingLightContainers.Count + " length is different.");
                    continue;
                }

                // SetParent keeps world space by default, so only the position is zeroed and the
                // light's rotation is left as it was.
                _vehicleLights.RotatingLights[i].transform.SetParent(rotatingLightContainers[i]);
                _vehicleLights.RotatingLights[i].transform.localPosition = Vector3.zero;
            }

            _animator = vehicleService.MainVehicle.GetComponentInVehicle<Animator>();

            if (_animator)
            {
                // Starts with rotation off; CheckInputAndRotatingLightStatus below then sets it
                // from the current rotary status.
                _animator.SetBool("Rotate", false);
            }
            else
            {
                Debug.LogWarning("Animator is null in " + vehicleService.MainVehicle.Id);
            }

            CheckInputAndRotatingLightStatus();
        }
    }

    private void PositionHandlebarLights()
    {
        // The component lookups are passed as delegates rather than results.
        // PositionMultipleHandlebarLights does the same with the multiple-handlebar descriptors.
        System.Func<HandlebarDescriptor> getVehicleAttachment =
            vehicleService.MainVehicle.GetComponentInVehicle<HandlebarDescriptor>;

        Func<HandlebarElementsDescriptor> getTmpHandlebarElementsDescriptor =
            _vehicleLights.GetComponent<HandlebarElementsDescriptor>;

        VehicleLightsUtils.PositionHandlebarLights(getVehicleAttachment, getTmpHandlebarElementsDescriptor);
    }

    private void PositionMultipleHandlebarLights()
    {
        System.Func<MultipleHandlebarDescriptor> getVehicleAttachment =
            vehicleService.MainVehicle.GetComponentInVehicle<MultipleHandlebarDescriptor>;

        Func<MultipleHandlebarElementsDescriptor> getTmpHandlebarElementsDescriptor =
            _vehicleLights.GetComponent<MultipleHandlebarElementsDescriptor>;

        VehicleLightsUtils.PositionHandlebarLights(getVehicleAttachment, getTmpHandlebarElementsDescriptor);
    }

    private void CheckInputAndRotatingLightStatus()
    {
        // Does nothing until InitLights has added a Rotary entry, which CheckAndAdd only does when
        // the main descriptor has rotating lights.
        if (_lights.ContainsKey(LightID.Rotary))
        {
            bool status = GetLightStatus(LightID.Rotary);
            AnimateRotatingLights(status);
        }
    }

    private void AnimateRotatingLights(bool status)
    {
        // Writes only on change, so being called every frame from RotaryLightEnabled leaves the
        // animator untouched while the status holds.
        if (_animator != null && _animator.GetBool("Rotate") != status)
        {
            _animator.SetBool("Rotate", status);
        }
    }

    private void InitLights()
    {
        // Every entry shares this one renderer list, covering the main meshes of all descriptors.
        var renderers = LoadRenderer();
        _lights.Clear();

        // Side lights and the warning use needsKeyContact false, so they follow the button even
        // with the ignition off.
        _lights.Add(LightID.SideLight,
            new VehicleLight(LightID.SideLight, "_Position", renderers,
                CreateTurnOnLightCondition(LightID.SideLight.InputAction, false), SetLightsDefaultBehaviour,
                AllLightsOfType(LightID.SideLight)));

        _lights.Add(LightID.DippedBeam,
            new VehicleLight(LightID.DippedBeam, "_Dips", renderers,
                CreateTurnOnLightCondition(LightID.DippedBeam.InputAction), SetLightsDefaultBehaviour,
                AllLightsOfType(LightID.DippedBeam)));

        _lights.Add(LightID.FullBeam,
            new VehicleLight(LightID.FullBeam, "_Beams", renderers,
                CreateTurnOnLightCondition(LightID.FullBeam.InputAction), SetLightsDefaultBehaviour,
                AllLightsOfType(LightID.FullBeam)));

        // Keyed by LightBurst, with its own action id and SetLightBurst as set callback, but built
        // with the FullBeam id, the "_Beams" string and the full-beam lights.
        _lights.Add(LightID.LightBurst,
            new VehicleLight(LightID.FullBeam, "_Beams", renderers,
                CreateTurnOnLightCondition(LightID.LightBurst.InputAction), SetLightBurst,
                AllLightsOfType(LightID.FullBeam)));

        _lights.Add(LightID.FrontFog,
            new VehicleLight(LightID.FrontFog, "_FFog", renderers,
                CreateTurnOnLightCondition(LightID.FrontFog.InputAction), SetLightsDefaultBehaviour,
                AllLightsOfType(LightID.FrontFog)));

        _lights.Add(LightID.RearFog,
            new VehicleLight(LightID.RearFog, "_BFog", renderers, CreateTurnOnLightCondition(LightID.RearFog.InputAction),
                SetLightsDefaultBehaviour, AllLightsOfType(LightID.RearFog)));

        _lights.Add(LightID.LeftBlinker,
            new VehicleLight(LightID.LeftBlinker, "_LBlinker", renderers,
                CreateTurnOnLightCondition(LightID.LeftBlinker.InputAction), SetBlinker,
                AllLightsOfType(LightID.LeftBlinker)));

        _lights.Add(LightID.RightBlinker,
            new VehicleLight(LightID.RightBlinker, "_RBlinker", renderers,
                CreateTurnOnLightCondition(LightID.RightBlinker.InputAction), SetBlinker,
                AllLightsOfType(LightID.RightBlinker)));

        // AllLightsOfType has no Warning branch, so this entry holds no lights of its own;
        // SetWarnings acts on the blinkers instead.
        _lights.Add(LightID.Warning,
            new VehicleLight(LightID.Warning, "", renderers, CreateTurnOnLightCondition(LightID.Warning.InputAction, false), SetWarnings,
                AllLightsOfType(LightID.Warning)));
        // Brake follows IsBraking rather than a button.
        _lights.Add(LightID.Brake,
            new VehicleLight(LightID.Brake, "_Brakes", renderers, IsBraking, SetLightsDefaultBehaviour,
                AllLightsOfType(LightID.Brake)));

        _lights.Add(LightID.FrontWorkLight,
            new VehicleLight(LightID.FrontWorkLight, "_B", renderers,
                CreateTurnOnLightCondition(LightID.FrontWorkLight.InputAction),
                SetLightsDefaultBehaviour, AllLightsOfType(LightID.FrontWorkLight)));

        _lights.Add(LightID.BackWorkLight,
            new VehicleLight(LightID.BackWorkLight, "_G", renderers,
                CreateTurnOnLightCondition(LightID.BackWorkLight.InputAction),
                SetLightsDefaultBehaviour, AllLightsOfType(LightID.BackWorkLight)));

        // Emergency and Rotary are added only when the main descriptor's array is non-empty. The
        // VehicleLight is built either way and dropped otherwise.
        CheckAndAdd(LightID.Emergency, new VehicleLight(LightID.Emergency, "_Emergency", renderers,
                CreateTurnOnLightCondition(LightID.Emergency.InputAction),
                SetBlinker,
                AllLightsOfType(LightID.Emergency)),
            _vehicleLights.RearEmergencyLights);
        
        CheckAndAdd(LightID.Rotary, new VehicleLight(LightID.Rotary, "_R", renderers, RotaryLightEnabled,
                SetLightsDefaultBehaviour,
                AllLightsOfType(LightID.Rotary)),
            _vehicleLights.RotatingLights);

        // IsReversing and IsKeyOn use the gearbox and the ignition without null checks, so these
        // entries exist only when those components do.
        if (gearboxMainVehicle != null)
        {
            _lights.Add(LightID.RearGear,
                new VehicleLight(LightID.RearGear, "_BackGear", renderers, IsReversing,
                    SetLightsDefaultBehaviour, AllLightsOfType(LightID.RearGear)));
        }

        if (ignitionMainVehicle != null)
        {
            _lights.Add(LightID.CabinLight,
                new VehicleLight(LightID.CabinLight, "_Cabin", renderers, IsKeyOn,
                    SetLightsDefaultBehaviour, AllLightsOfType(LightID.CabinLight)));
        }
        
        // Each entry first runs once with true; Update then runs them with false every frame.
        foreach (var lightItem in _lights.Values)
        {
            lightItem.DoSetMethod(true);
        }
    }

    private bool RotaryLightEnabled()
    {
        var status = false;

        // Automatic mode: on while ignition is On or Drive, and a missing ignition gives false.
        // Manual mode: the Rotary button must be held and ignition not Off, and a missing ignition
        // counts as not Off.
        if (_automaticRotaryLight)
        {
            status = ignitionMainVehicle?.Status == VehicleDynamics.IgnitionState.On ||
                     ignitionMainVehicle?.Status == VehicleDynamics.IgnitionState.Drive;
        }
        else
        {
            status = inputService.GetButton(LightID.Rotary.InputAction) &&
                     !(ignitionMainVehicle?.Status == VehicleDynamics.IgnitionState.Off);
        }

        // Evaluating this condition also updates the rotating-light animation as a side effect.
        AnimateRotatingLights(status);

        return status;
    }

    private bool IsReversing()
    {
        // A manual gearbox is reversing on a negative gear, an automatic one in mode R. Both also
        // need the ignition not Off.
        if (gearboxMainVehicle.IsManual())
        {
            return ignitionMainVehicle?.Status != VehicleDynamics.IgnitionState.Off && gearboxMainVehicle.Gear() < 0;
        }

        return ignitionMainVehicle?.Status != VehicleDynamics.IgnitionState.Off &&
               gearboxMainVehicle.GetAutomaticMode() == VehicleDynamics.GearboxAutomaticGear.R;
    }

    /// <summary>
    /// The returned closure captures actionId and reads the button live on each call.
    /// </summary>
    private Func<bool> CreateTurnOnLightCondition(int actionId, bool needsKeyContact = true)
    {
        if (needsKeyContact == false)
        {
            return () => inputService.GetButton(actionId);
        }

        return () => ignitionMainVehicle?.Status != VehicleDynamics.IgnitionState.Off &&
                     inputService.GetButton(actionId);
    }

    private bool IsKeyOn()
    {
        return !(ignitionMainVehicle.KeyStatus == VehicleDynamics.IgnitionState.Off);
    }

    private List<Renderer> LoadRenderer()
    {
        List<Renderer> renderersList = new List<Renderer>();
        // One entry per main mesh of every descriptor, main vehicle first.
        foreach (var descriptor in _descriptors)
        {
            foreach (var mainMesh in descriptor.Vehicle.MainMeshes)
            {
                renderersList.Add(mainMesh);
            }
        }

        return renderersList;
    }

    private void CheckAndAdd(LightID lightId, VehicleLight vehicleLight, Light[] lightDescriptor)
    {
        // Checks only the array passed in, which InitLights takes from the main descriptor, so
        // trailer lights alone don't enable these entries.
        if (ObjectUtil.IsNotNull(lightDescriptor) && lightDescriptor.Length != 0)
        {
            _lights.Add(lightId, vehicleLight);
        }
    }

    private bool IsBraking()
    {
        // With tracked inputs and ignition not Off, braking means any input braking that is not a
        // hidden brake, or either brake value above 0.05; ignition Off gives false. Without
        // tracked inputs it falls back to axis 0 of the input service being above 0.1.
        if (vehicleInputs.Count > 0)
        {
            if (ignitionMainVehicle?.Status != VehicleDynamics.IgnitionState.Off)
            {
                return vehicleInputs.Any(input => input.IsBraking() && !input.IsHiddenBrake()) ||
                       brakesMainVehicle.FrontBrake > 0.05 ||
                       brakesMainVehicle.RearBrake > 0.05;
            }

            return false;
        }

        return inputService.GetAxis(0) > 0.1f;
    }

    /*
     *  Searches for lights of the specific type in all the descriptors
     */
    private List<Light> AllLightsOfType(LightID lightType)
    {
        List<Light> lights = new List<Light>();
        // Each descriptor adds its array for the requested type. At most one branch matches
        // because equality is by instance, and types with no branch, such as Warning or
        // LightBurst, return an empty list.
        foreach (var item in _descriptors)
        {
            if (lightType.Equals(LightID.SideLight))
            {
                lights.AddRange(item.PositionLights);
            }

            if (lightType.Equals(LightID.DippedBeam))
            {
                lights.AddRange(item.BeamLights);
            }

            if (lightType.Equals(LightID.FullBeam))
            {
                lights.AddRange(item.FullBeamLights);
            }

            if (lightType.Equals(LightID.FrontFog))
            {
                lights.AddRange(item.FrontFogLights);
            }

            if (lightType.Equals(LightID.RearFog))
            {
                lights.AddRange(item.RearFogLights);
            }

            if (lightType.Equals(LightID.LeftBlinker))
            {
                lights.AddRange(item.LeftBlinkerLights);
            }

            if (lightType.Equals(LightID.RightBlinker))
            {
                lights.AddRange(item.RightBlinkerLights);
            }

            if (lightType.Equals(LightID.Brake))
            {
                lights.AddRange(item.BrakeLights);
            }

            if (lightType.Equals(LightID.RearGear))
            {
                lights.AddRange(item.RearGearLights);
            }

            if (lightType.Equals(LightID.CabinLight))
            {
                lights.AddRange(item.CabinLights);
            }

            if (lightType.Equals(LightID.Emergency))
            {
                lights.AddRange(item.RearEmergencyLights);
            }

            if (lightType.Equals(LightID.Rotary))
            {
                lights.AddRange(item.RotatingLights);
            }

            if (lightType.Equals(LightID.FrontWorkLight))
            {
                lights.AddRange(item.FrontWorkLights);
            }

            if (lightType.Equals(LightID.BackWorkLight))
            {
                lights.AddRange(item.BackWorkLights);
            }
        }

        return lights;
    }


    public event Action OnReady;


    /// <summary>
    /// Unity calls this every frame; nothing happens while _lights is empty.
    /// </summary>
    public void Update()
    {
        foreach (var lightItem in _lights.Values)
        {
            lightItem.DoSetMethod(false);
        }
    }

    /// <summary>
    /// Sets the lights of VehicleLight to the default behaviour and updates its shader.
    /// </summary>
    /// <param name="id">LightID of the corrisponding VehicleLight</param>
    private void SetLightsDefaultBehaviour(LightID id)
    {
        if (_lights.ContainsKey(id))
        {
            _lights[id].SetLights();
            _lights[id].SetShader();
        }
    }

    /// <summary>
    /// Starts blinking the light while it is on, otherwise stops the blinking. An active warning takes priority over every blinker except the emergency light.
    /// </summary>
    /// <param name="blinker">the VehicleLight to blink.</param>
    public void SetBlinker(LightID blinker)
    {
        // While the warning is on, blinker changes are ignored except for Emergency, so
        // SetWarnings keeps control of both blinkers.
        if (_lights.ContainsKey(LightID.Warning) && _lights[LightID.Warning].CurrentStatus &&
            !blinker.Equals(LightID.Emergency))
        {
            return;
        }

        if (_lights.ContainsKey(blinker) && _lights[blinker].CurrentStatus)
        {
            // Needs no stored coroutine for this blinker, since Dictionary.Add throws on a
            // duplicate key. The blink period comes from the main descriptor at index 0.
            blinkCoroutines.Add(blinker, coroutineService.StartCoroutine(this, _lights[blinker].Blink(_descriptors[0].BlinkTime)));
        }
        else
        {
            // When the light is off, any running blink is stopped first, then the steady lights
            // and shader are restored.
            if (blinkCoroutines.ContainsKey(blinker))
            {
                StopBlink(blinker);
            }

            SetLightsDefaultBehaviour(blinker);
        }
    }

    public void SetLightBurst(LightID burst)
    {
        // Ids without an entry are ignored.
        if (_lights.ContainsKey(burst))
        {
            _lights[burst].Burst();
        }
    }

    /// <summary>
    /// Stops both blinkers and, while the warning is on, makes both of them blink.
    /// </summary>
    public void SetWarnings(LightID warning)
    {
        // Both blinkers are stopped first, so the Add calls below cannot hit an existing key and
        // both restart together.
        StopBlink(LightID.LeftBlinker);
        StopBlink(LightID.RightBlinker);

        if (_lights.ContainsKey(warning) && _lights[warning].CurrentStatus)
        {
            blinkCoroutines.Add(LightID.LeftBlinker,
                coroutineService.StartCoroutine(this, _lights[LightID.LeftBlinker].Blink(_descriptors[0].BlinkTime)));
            blinkCoroutines.Add(LightID.RightBlinker,
                coroutineService.StartCoroutine(this, _lights[LightID.RightBlinker].Blink(_descriptors[0].BlinkTime)));
        }
        else
        {
            // With the warning off, each blinker reruns its own set method with true, blinking
            // again or staying steady according to its own status.
            _lights[LightID.RightBlinker].DoSetMethod(true);
            _lights[LightID.LeftBlinker].DoSetMethod(true);
        }
    }

    private void StopBlink(LightID blinker)
    {
        // Stopping a blinker with no running coroutine is a no-op.
        if (!blinkCoroutines.ContainsKey(blinker))
        {
            return;
        }

        coroutineService.StopCoroutine(this, blinkCoroutines[blinker]);
        blinkCoroutines.Remove(blinker);
    }

    /// <summary>
    /// Returns the status of the lights.
    /// </summary>
    /// <param name="lightID">LightID of the corrisponding VehicleLight</param>
    public bool GetLightStatus(LightID lightID)
    {
        // A light without an entry, for example Rotary on a vehicle with no rotating lights,
        // reports false.
        return _lights.ContainsKey(lightID) && _lights[lightID].CurrentStatus;
    }

    /// <summary>
    /// Enables or disables the corresponding VehicleLight.
    /// </summary>
    /// <param name="lightID"> LightID of the corrisponding VehicleLight</param>
    public void SetLightEnabled(LightID lightID, bool IsEnabled)
    {
        // Ids without an entry are ignored.
        if (_lights.ContainsKey(lightID))
        {
            _lights[lightID].SetEnable(IsEnabled);
        }
    }

    private void UnSubscribeInput()
    {
        vehicleService.OnCompletedSpawn -= OnSpawn;

        inputService.UnsubscribeButtonPressed(WarningPressed, warningInput);
        inputService.UnsubscribeButtonReleased(WarningPressed, warningInput);

        inputService.UnsubscribeButtonPressed(FrontFogPressed, frontFogInput);
        inputService.UnsubscribeButtonReleased(FrontFogPressed, frontFogInput);

        inputService.UnsubscribeButtonPressed(RearFogPressed, rearFogInput);
        inputService.UnsubscribeButtonReleased(RearFogPressed, rearFogInput);
    }

    private void OnDestroy()
    {
        // Unsubscribes before CleanResources sets the collections to null.
        UnSubscribeInput();
        CleanResources();
    }

    private void CleanResources()
    {
        _descriptors.Clear();
        _descriptors = null;
        _lights.Clear();
        _lights = null;
        vehicleInputs.Clear();
        vehicleInputs = null;

        // Keys are copied with ToList because assigning to an entry while enumerating Keys would
        // invalidate the enumerator. Each coroutine enumerator is disposed and its entry set to
        // null, while the dictionary itself is kept.
        foreach (LightID blinkerCoroutine in blinkCoroutines.Keys.ToList())
        {
            blinkCoroutines[blinkerCoroutine].Dispose();
            blinkCoroutines[blinkerCoroutine] = null;
        }
    }

    public void SubscribeToFlow(IOrchestrator orchestrator)
    {
        // The orchestrator later calls InitializeInScene for this object.
        orchestrator.SubscribeInitializeInScene(this);
    }

    public void InitializeInScene()
    {
        // If the service is ready now, setup runs with null so the handler skips unsubscribing;
        // otherwise it waits for OnServiceReady.
        if (vehicleService.IsServiceReady)
        {
            InitializeLights(null);
        }
        else
        {
            vehicleService.OnServiceReady += InitializeLights;
        }
    }
}
