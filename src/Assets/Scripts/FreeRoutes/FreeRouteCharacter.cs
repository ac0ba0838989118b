/*
 * Wraps a Unity transform that follows a free route and drives its visuals by entity type as it
 * moves. The constructor strips "(Clone)" from the object name and looks the name up in the
 * settings' character options to get an asset type. A setup step for that type then caches
 * animators, wheel transforms, radii, mesh extents and material property blocks. Each frame the
 * caller updates speed and calls Move, which sets the position and then spins wheels, steers,
 * rolls the ball or scales animator speed. Vehicle lights, brake lights and blinkers are written
 * into the chassis renderer's property blocks, and blinking runs as a coroutine through the
 * injected coroutine service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Obi;
using SimuSim.Scripts;
using SimuSim.Vehicles;
using TellaDor.Classes.Json;
using TellaDor.Graphics;
using TellaDor.Services;
using TellaDor.SimLogic;
using TellaDor.UI.Mirrors.Paint;
using Sirenix.Serialization;
using Telco.Fx;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;

namespace RouteCreator
{
    /// <summary>
    /// Keeps route state for one spawned entity (speed, acceleration, distance, path position) next
    /// to cached scene references. The type is fixed at construction and the vehicle and bicycle
    /// flags are set only there, so all the is-flags stay constant and at most one of them is true.
    /// </summary>
    public class FreeRouteCharacter : IAttributesExposable
    {
        /// <summary>
        /// Only the magnitude of this vector is read here, to spin wheels and the ball and to scale
        /// animator rates, so its direction has no effect on the visuals.
        /// </summary>
        private Vector3 _characterSpeed = Vector3.zero;
        private Vector3 _characterAccel = Vector3.zero;

        /// <summary>
        /// Runs the blinker loop keyed by this instance. It is assigned at the end of the
        /// constructor, so nothing during construction may start a blinker.
        /// </summary>
        private TellaDor.Services.ICoroutineService coroutineService;

        /// <summary>
        /// One radius shared by every car wheel, set by SetWheelRadius. Roll per frame is speed
        /// divided by this value.
        /// </summary>
        private float _wheelRadius;
        private float _ballRadius; 
        
        /// <summary>
        /// Yaw at the previous logsim wheel update. The change from it to the current yaw becomes
        /// the steering angle. Car setup seeds it with the starting yaw.
        /// </summary>
        public float lastYRot;
        
        private Animator _charAnimator;
        
        private float _distanceTraveled;
        private Transform _characterTransf;
        
        /// <summary>
        /// Replaced by the pivot array in SetWheelRadius, so its length follows the model's pivot
        /// count rather than four.
        /// </summary>
        private Transform[] vehicleWheelTransforms = new Transform[4];

        /// <summary>
        /// Maps a key to a (prefab name, asset type) pair. Lookups search the values by name. For
        /// vehicles, the matching key itself is parsed as the vehicle id.
        /// </summary>
        private Dictionary<string, Tuple<string, AssetType>> _charOptions;
        
        private int _accelSign = 1;
        
        /// <summary>
        /// First child of the graphics descriptor's dip light pivot. It is found only for cars
        /// whose descriptor exists, and the lights getter reads its active state.
        /// </summary>
        private GameObject lightsGO;
        private FreeRoutesInstaller.FreeRouteSettings _settings;

        private bool _isVehicle;
        private bool _isBicycle;

        /// <summary>
        /// The brake/position block and the blinker block each read the renderer's current block
        /// before writing. This keeps the values the other block has set.
        /// </summary>
        private MaterialPropertyBlock _brakesBlock;
        private MaterialPropertyBlock _blinkersBlock;

        private JALTALORTrafficVehicleGraphicsDescriptor _graphicsDescriptor;
        
        /// <summary>
        /// Handle of the running blink loop, kept so SetBlinkers can stop it before starting
        /// another.
        /// </summary>
        private IEnumerator<float> blinkingCoroutine;

        /// <summary>
        /// Half-size of the entity's footprint. It comes from the chassis renderer bounds for cars
        /// and is fixed for pedestrians, balls and bicycles. It stays zero for animals and logsim
        /// vehicles.
        /// </summary>
        private Vector3 _meshExtents;

        /// <summary>
        /// Local z distance the root was shifted by in SetVehiclePivot. It is zero for four-wheel
        /// logsim vehicles.
        /// </summary>
        public float PivotZTranslation { get; private set; }

        /// <summary>
        /// Forward direction flattened onto the ground plane, this frame and last frame. The signed
        /// angle between them is the car's yaw change, which drives front wheel steering.
        /// </summary>
        private Vector3 horizontalForward = Vector3.zero;
        public Vector3 prevHorizForward = Vector3.zero;
        /// <summary>
        /// Total wheel roll in degrees since start. Wheel rotations are rebuilt from it each frame
        /// rather than rotated step by step, so it keeps growing without wrapping.
        /// </summary>
        public float accumPitch; 

        public bool firstLookAt;
        public bool isDecelerating;
        public bool isStopped;

        #region logsimvehicles variables

            /// <summary>
            /// Wheels that steer: the enabled front wheel on a three-wheel forklift, otherwise the
            /// back wheels.
            /// </summary>
            private Transform[] logSimVehicleDirectionWheels;
            
            private float logSimDirWheelRadius;
            
            private Transform[] logSimVehicleForwardOnlyWheels;
            
            private float logSimForwardOnlyWheelRadius;
            
            /// <summary>
            /// One empty parent per steering wheel. Steering yaw is set on the helper while the
            /// wheel itself keeps rolling in its local space.
            /// </summary>
            private GameObject[] yawRotHelpers;
            
            private bool isThreeWheelsForkLift;
            /// <summary>
            /// Cleared when logsim wheel setup throws. Move then skips wheel animation for that
            /// entity.
            /// </summary>
            private bool isWheelTransformGetOK = true;

        #endregion

        #region lights variables

            /// <summary>
            /// Loop condition of ActiveBlinker. BlinkerSwitchOff clears it, which makes a running
            /// loop exit at its next check.
            /// </summary>
            private bool isBlinking;
            private LightsOption _currentOption;

        #endregion

        #region animal variables

            /// <summary>
            /// Found on animals, set not to auto-destroy and disabled. Afterwards only its kmhSpeed
            /// is read, as the reference for animation rate.
            /// </summary>
            private CrossingEntityMovement cem;
            /// <summary>
            /// Square of the component speed in m/s. Example: 18 km/h is 5 m/s, stored as 25. It is
            /// zero when the component is missing.
            /// </summary>
            private float msDefaultSpeedSqrMagnitude;

        #endregion

        /// <summary>
        /// Appended to the name as a second lookup when no option value matches the name exactly.
        /// </summary>
        private string tmSuffix = "_TM";

        public Transform transform
        {
            get => _characterTransf;
            set => _characterTransf = value;
        }

        public GameObject gameObject => transform.gameObject;

        public Vector3 eulerAngles
        {
            get => _characterTransf.eulerAngles;
            set => _characterTransf.eulerAngles = value;
        }

        public Vector3 speed
        {
            get => _characterSpeed;
            set => _characterSpeed = value;
        }

        public Vector3 accel
        {
            get => _characterAccel;
            set => _characterAccel = value;
        }
        
        public bool isPedestrian => type == AssetType.pedrestrian;
        
        public bool isVehicle => _isVehicle;

        public bool isBall => type == AssetType.ball;

        public bool isBicycle => _isBicycle;

        public bool isLogsimVehicle => type == AssetType.logsimVehicle;

        public bool isAnimal => type == AssetType.animal;

        public Animator animator
        {
            get => _charAnimator;
            set => _charAnimator = value;
        }

        /// <summary>
        /// Reading needs lightsGO, which is set only for cars with a graphics descriptor. Writing
        /// goes through SetLights.
        /// </summary>
        public bool lights
        {
            get => lightsGO.activeSelf;
            set => SetLights(value);
        }

        public float distanceTraveled
        {
            get => _distanceTraveled;
            set => _distanceTraveled = value;
        }

        public AssetType type { get; }

        public JALTALORTrafficVehicleGraphicsDescriptor graphicsDescriptor => _graphicsDescriptor;
        
        public TransformSync transformSync { get; private set; }
        
        public Bounds Bounds { get; set; }
        public NetworkInstanceId netId { get; set; }
        public Vector3 meshExtents
        {
            get => _meshExtents;
            set => _meshExtents = value;
        }

        /// <summary>
        /// Setting a value starts, switches or stops the blink loop. Reading returns the last
        /// option applied.
        /// </summary>
        public LightsOption lightsOption
        {
            get => _currentOption;
            set => SetBlinkers(value);
        }

        /// <summary>
        /// For multi lane out of sync: customize parameters.
        /// </summary>
        public float pathPosition { get; set; }

        /// <summary>
        /// For multi lane out of sync: customize parameters.
        /// </summary>
        public float deltaPath { get; set; }

        public int accelSign
        {
            get => _accelSign;
            set => _accelSign = value;
        }

        /// <summary>
        /// Order matters here. The type must be resolved from the name before the vehicle/bicycle
        /// flags and CharConstructSettings are set. _settings must be stored before
        /// CharConstructSettings reads the wheelchair name.
        /// </summary>
        public FreeRouteCharacter(Transform characterTransform, FreeRoutesInstaller.FreeRouteSettings settings, TellaDor.Services.ICoroutineService coroutineService)
        {
            _characterTransf = characterTransform;
            _charOptions = settings.characterOptions;

            if (ObjectUtil.IsNull(type))
            {
                Debug.LogError("character type not found");
            }

            // remove "(Clone)"
            string transformName = gameObject.name;
            // Example: "Car(Clone)" becomes "Car". Names shorter than seven characters, the length
            // of "(Clone)", are used as they are.
            string nameWoSuffix =
                transformName.Length >= 7 && transformName.Substring(transformName.Length - 7, 7) == "(Clone)"
                    ? transformName.Substring(0, transformName.Length - 7)
                    : transformName;
            
            type = GetTypeByName(nameWoSuffix);
            
            _settings = settings;

            
            // An entry whose id parses to Bicycle is flagged as a bicycle instead of a vehicle.
            // Both flags stay false for every other type.
            if(type == AssetType.vehicle)
            {
                _isVehicle = type == AssetType.vehicle && VehicleCharacterId() != VehicleFactory.TrafficVehicleInfo.Id.Bicycle;
                _isBicycle = type == AssetType.vehicle && VehicleCharacterId() == VehicleFactory.TrafficVehicleInfo.Id.Bicycle;
            }
         
            CharConstructSettings();
            

            // A missing TransformSync or NetworkIdentity is only logged. netId then keeps its
            // default.
            transformSync = gameObject.GetComponent<TransformSync>();
            
            if(ObjectUtil.IsNull(transformSync))
            {
                Debug.LogError(string.Format("TransformSync not found in free route entity {0}", gameObject));
            }

            NetworkIdentity networkIdentity = gameObject.GetComponent<NetworkIdentity>();
            
            if(ObjectUtil.IsNull(networkIdentity))
            {
                Debug.LogError(string.Format("NetworkIdentity not found in free route entity {0}", gameObject));
            }
            else
            {
                netId = networkIdentity.netId;
            }
    
            this.coroutineService = coroutineService;
        }
        
        /// <summary>
        /// Runs the setup block for whichever type flag is set. The flags are exclusive, so only
        /// one block runs even though they are separate ifs.
        /// </summary>
        private void CharConstructSettings()
        {
            // An animator on the root is forced on with root motion off, so the animation cannot
            // move the transform that Move positions. An animator found only on a child is kept as
            // it is.
            if (isPedestrian)
            {
                animator = transform.GetComponent<Animator>();
                
                if(ObjectUtil.IsNull(animator))
                {
                    animator = transform.GetComponentInChildren<Animator>();
                    
                    if(ObjectUtil.IsNull(animator))
                    {
                        Debug.LogError("Pedestrian with no animator");
                    }
                }
                else
                {
                    
                    if (!animator.enabled)
                    {
                        animator.enabled = true;
                    }

                    animator.applyRootMotion = false;
                }

                //fixes color in wheelchair
                if (gameObject.name == _settings.wheelChair.name)
                {
                    var descriptors = gameObject.GetComponentsInChildren<MaterialDescriptor>();
                    foreach (MaterialDescriptor descriptor in descriptors)
                    {
                        CreatorTemplates.Instantiate(descriptor.gameObject, TellaDor.SimulatorModes.Mode.Simulation);
                    }
                }

                // Extents are half-sizes, so this footprint is 0.3 m wide and deep and 1.5 m tall.
                meshExtents = new Vector3(0.15f, 0.75f, 0.15f);
            }
            
            if (isVehicle)
            {
                // SetWheelRadius runs outside the try. A missing wheel pivot descriptor therefore
                // propagates out of the constructor, while a missing graphics descriptor or light
                // pivot is only logged.
                SetWheelRadius();

                lastYRot = eulerAngles.y;
                
                try
                {
                    _graphicsDescriptor = transform.GetComponent<JALTALORTrafficVehicleGraphicsDescriptor>();
                    lightsGO = _graphicsDescriptor.DipLightPivot.GetChild(0).gameObject;
                    lightsGO.SetActive(false);
                }
                catch (Exception e)
                {
                    Debug.LogError(string.Format("Error with the JALTALORTrafficVehicleGraphicsDescriptor DipLightPivot: \n {0}", e));
                }
                
                _brakesBlock = new MaterialPropertyBlock();
                _blinkersBlock = new MaterialPropertyBlock();

                // Without a graphics descriptor, the first child renderer is used as the chassis
                // and a descriptor is added around it. The brake and blinker methods then have a
                // renderer to write to, but lightsGO stays unset.
                var chassisRenderer = graphicsDescriptor != null ? graphicsDescriptor.ChasisRenderer : gameObject.GetComponentInChildren<Renderer>();
                if (chassisRenderer != null)
                {
                    meshExtents = chassisRenderer.bounds.extents;
                    
                    if (_graphicsDescriptor == null)
                    {
                        _graphicsDescriptor = gameObject.AddComponent<JALTALORTrafficVehicleGraphicsDescriptor>();
                        _graphicsDescriptor.ChasisRenderer = chassisRenderer;
                    }
                }
                else
                {
                    Debug.LogError("Free route vehicle has no renderer attached.");
                    // Falls back to a 2 m cube footprint.
                    meshExtents = Vector3.one;
                }
            }

            if (isBall)
            {
                SetBallRadius();
                
                //fixes ball
                var descriptors = gameObject.GetComponentsInChildren<MaterialDescriptor>();
                foreach (MaterialDescriptor descriptor in descriptors)
                {
                    CreatorTemplates.Instantiate(descriptor.gameObject, TellaDor.SimulatorModes.Mode.Simulation);
                }
                // A half-size of 0.106 gives a footprint about 0.21 m across.
                meshExtents = new Vector3(0.106f, 0.106f, 0.106f);
            }

            if (isBicycle)
            {
                animator = transform.GetComponentInChildren<Animator>();
                
                if (ObjectUtil.IsNull(animator))
                {
                    Debug.LogError("No animator found in bicicle");
                }
                else
                {
                    animator.SetBool("StopWalking", true);
                }
                
                // Footprint of 0.3 m wide, 1.5 m tall and 1.5 m long.
                meshExtents = new Vector3(0.15f, 0.75f, 0.75f);
            }

            if (isLogsimVehicle)
            {
                // Wheel lookup and pivot shift share one try. If wheel setup throws, the pivot
                // shift is skipped too and wheel animation is turned off.
                try
                {
                    SetForkLiftWheelsRadius();
                    SetVehiclePivot();
                }
                catch (Exception e)
                {
                    isWheelTransformGetOK = false;
                    Debug.LogError(string.Format("error trying to get the logsim vehicle's wheel transforms for the wheel tunrn animation: \n {0}", e));
                }
                
            }

            if (isAnimal)
            {
                
                animator = transform.GetComponentInChildren<Animator>();
                
                if(ObjectUtil.IsNull(animator))
                {
                    Debug.LogError("No animator found in the animal entity");
                }
                else
                {
                    // The animator starts disabled. UpdateAnimalAnimation enables it only while
                    // the route plays and the entity moves.
                    animator.enabled = false;
                }   
                
                cem = transform.GetComponentInChildren<CrossingEntityMovement>();
                
                if(ObjectUtil.IsNull(cem))
                {
                    Debug.LogError("No CrossingEntityMovement component fount in the animal entity");
                }
                else
                {
                    //disabling the component this way will cause it to stop doing its thing without destroying the game object 
                    cem.autoDestroy = false;
                    cem.enabled = false;
                }

                // Example: kmhSpeed 18 gives (18 / 3.6)² = 25.
                msDefaultSpeedSqrMagnitude = ObjectUtil.IsNull(cem) ? 0f : Mathf.Pow(cem.kmhSpeed / 3.6f, 2);
            }
        }
        
        /// <summary>
        /// Freezes the animation for each type without touching position. It has no effect on cars,
        /// logsim vehicles or balls.
        /// </summary>
        public void StopAnimation()
        {
            if(isPedestrian)
            {
                animator.SetFloat("Speed", 0f); 
            }

            if (isBicycle)
            {
                animator.SetBool("StopWalking", true);
            }

            if (isAnimal)
            {
                animator.enabled = false;
            }
        }
        
        /// <summary>
        /// Sets only the position, never the rotation, then advances the visuals for the type. The
        /// caller must update speed first because the branches read it. Time.deltaTime ties wheel
        /// and ball spin to the frame, so this is meant to run once per frame.
        /// </summary>
        public void Move(Vector3 floorPosition, bool isBackwards, bool isRoutePlaying)
        {
            transform.position = new Vector3(floorPosition.x, floorPosition.y, floorPosition.z);

            switch (type)
            {
                case AssetType.vehicle:
                    // Bicycles share the vehicle type but have no wheel pivots. Their animation
                    // rate scales with speed, for example 1.98 m/s plays it at about half rate.
                    if (!isBicycle)
                    {
                        UpdateWheelsMovement(isBackwards);
                    }
                    else
                    {
                        //the animator's initial speed is set to 3.958407m/s because the bicycle animation
                        //runs twice as fast as the pedestrian animation and there is no bicycle floor 
                        //detection therefore 0.5x3.958407 = 1.9792
                        animator.speed = ((_characterSpeed.magnitude) / 3.958407f);
                    }
                    break;
                case AssetType.pedrestrian:
                    UpdatePedestrianAnimation(isRoutePlaying);
                    break;
                case AssetType.ball:
                    UpdateBallRot();
                    break;
                case AssetType.logsimVehicle:
                    // False when the constructor failed to collect the logsim wheels.
                    if (isWheelTransformGetOK)
                    {
                        UpdateWheelsMovement(isBackwards);
                    }
                    break;
                case AssetType.animal:
                    UpdateAnimalAnimation(isRoutePlaying);
                    break;
            }
        }
        
        /// <summary>
        /// Finds the options key whose name matches this object, trying an exact match first and
        /// then the name plus _TM. It parses that key as a vehicle id. An unmatched name, or a key
        /// that is not an id name, yields Focus.
        /// </summary>
        private VehicleFactory.TrafficVehicleInfo.Id VehicleCharacterId()
        { 
            // remove "(Clone)"
            string transformName = gameObject.name;
            
            string correctedRuntimeEntityName =
                transformName.Length >= 7 && transformName.Substring(transformName.Length - 7, 7) == "(Clone)"
                    ? transformName.Substring(0, transformName.Length - 7)
                    : transformName;

            // trying to find vehicle type id among the keys
            string key;
            try
            {
                // First throws when no value matches, which sends control to the suffix lookup. If
                // that also fails, FirstOrDefault returns a pair whose key is null.
                KeyValuePair<string, Tuple<string, AssetType>> pair =
                    _charOptions.First(opt => opt.Value.Item1 == correctedRuntimeEntityName);
                key = pair.Key;
            }
            catch (Exception e)
            {
                // if vehicle is not found amongst keys, try to find by using the _TM postfix
                key = _charOptions.FirstOrDefault(opt => opt.Value.Item1 == correctedRuntimeEntityName + tmSuffix)
                    .Key;
            }
            
            var id = VehicleFactory.TrafficVehicleInfo.Id.Focus;

            if (key != null && Enum.IsDefined(typeof(VehicleFactory.TrafficVehicleInfo.Id), key))
            {
                id = (VehicleFactory.TrafficVehicleInfo.Id)
                    Enum.Parse(typeof(VehicleFactory.TrafficVehicleInfo.Id), key);
            }
           
            return id;
        }
        
        /// <summary>
        /// Counts front wheels with an enabled renderer. One or none means a three-wheel forklift
        /// that steers with its front wheel; otherwise the back wheels steer. Each group's radius
        /// is the vertical half-height of its first wheel's bounds and is used for every wheel in
        /// that group. With no enabled front wheel the steering array is empty, and indexing it
        /// throws into the constructor's catch.
        /// </summary>
        private void SetForkLiftWheelsRadius()
        {
            WheelsPivotDescriptor wheelsPivotDescriptor = transform.GetComponent<WheelsPivotDescriptor>();
            isThreeWheelsForkLift = wheelsPivotDescriptor.FrontWheels.Where(obj => obj.GetComponent<MeshRenderer>().enabled).Count() <= 1;
            
            //if its not a three wheels fork lift it defaults to a 4 wheels one and the default values are assign
            if (isThreeWheelsForkLift)
            {
                logSimVehicleDirectionWheels = wheelsPivotDescriptor.FrontWheels.Where(obj => obj.GetComponent<MeshRenderer>().enabled).ToArray();
                logSimVehicleForwardOnlyWheels = wheelsPivotDescriptor.BackWheels.ToArray();
            }
            else
            {
                logSimVehicleDirectionWheels = wheelsPivotDescriptor.BackWheels.ToArray();
                logSimVehicleForwardOnlyWheels = wheelsPivotDescriptor.FrontWheels.ToArray();
            }

            logSimDirWheelRadius = logSimVehicleDirectionWheels[0].GetComponent<MeshRenderer>().bounds.extents.y;
            logSimForwardOnlyWheelRadius = logSimVehicleForwardOnlyWheels[0].GetComponent<MeshRenderer>().bounds.extents.y;

            //setting up the wheel rotation aux transform
            yawRotHelpers = new GameObject[logSimVehicleDirectionWheels.Length];
            int counter = 0;
            
            // Each steering wheel is moved under a new helper placed at the wheel's position, so
            // yaw can be set on the helper around the wheel itself. counter ties each helper to
            // its wheel's index.
            logSimVehicleDirectionWheels.ToList().ForEach(transf =>
            {
                yawRotHelpers[counter] = new GameObject("YawHelper");
                transf.parent.AddChild(yawRotHelpers[counter].transform);
                yawRotHelpers[counter].transform.position = transf.position;
                transf.SetParent(yawRotHelpers[counter].transform);
                counter++;
            });
        }
        
        /// <summary>
        /// Uses the descriptor's wheel pivots as the rolling transforms and reads the radius from
        /// each pivot's child renderer half-height. When the radii differ, their mean is used.
        /// Example: 0.30, 0.30, 0.34 and 0.34 give 0.32.
        /// </summary>
        public void SetWheelRadius()
        {
            if (!isBicycle)
            {
                
                bool wheelsHaveSameDiameter = true;
                
                List<float> wheelRadius = new List<float>();
                
                var transformPivots = transform.GetComponent<WheelsPivotDescriptor>().TransformPivots;
                
                var pivotsTemp = new List<Transform>();
                
                transformPivots.ForEach(pivot =>
                {
                    wheelRadius.Add(pivot.TransformPivot.GetComponentInChildren<MeshRenderer>().bounds.extents.y);
                    pivotsTemp.Add(pivot.TransformPivot);
                });

                vehicleWheelTransforms = pivotsTemp.ToArray();

                wheelRadius.ForEach(diameter =>
                {
                    if (diameter != wheelRadius[0])
                    {
                        wheelsHaveSameDiameter = false;
                    }
                });
                
                float tireRadiusAvg = wheelsHaveSameDiameter ? wheelRadius[0] : (wheelRadius.Sum(radius => radius) / wheelRadius.Count);
                
                _wheelRadius = tireRadiusAvg;
            }
        }
        
        /// <summary>
        /// Returns angular speed in rad/s. Example: 10 m/s on a 0.32 m wheel gives 31.25. The wheel
        /// updates compute the same ratio inline.
        /// </summary>
        public float GetVehicleWheelAngularSpeed(float vehicleLinearSpeed, float wheelRadius)
        {
            return vehicleLinearSpeed / wheelRadius;
        }
        
        /// <summary>
        /// Rolls every wheel by speed over radius times frame time. Each steering wheel's helper is
        /// then yawed to the body yaw plus ten times the yaw change since the last call. Example:
        /// 10 m/s on a 0.25 m wheel over 0.02 s rolls 0.8 rad, about 45.8 degrees. A 1.5 degree
        /// turn that frame yaws a three-wheel forklift's front wheel 15 degrees. Steering comes
        /// from the yaw change in each call, so it returns to straight as soon as the body stops
        /// turning.
        /// </summary>
        private void UpdateWheelsMovementLogSim(bool isBackwards)
        {
            int direction = isBackwards ? -1 : 1;
            
            //the forward only wheels turns like normal wheels
            for (int i = 0; i < logSimVehicleForwardOnlyWheels.Length; i++)
            {
                var deltaAngle = Time.deltaTime * (_characterSpeed.magnitude / logSimForwardOnlyWheelRadius) * Mathf.Rad2Deg;
                logSimVehicleForwardOnlyWheels[i].localRotation *= Quaternion.Euler(deltaAngle * direction, 0, 0);
            }
            
            
            for (int i = 0; i < logSimVehicleDirectionWheels.Length; i++)
            {
                var deltaAngle = Time.deltaTime * (_characterSpeed.magnitude / logSimDirWheelRadius) * Mathf.Rad2Deg;
                var degreesTurned = eulerAngles.y - lastYRot;
                
                logSimVehicleDirectionWheels[i].localRotation *= Quaternion.Euler(deltaAngle * direction, 0, 0);
                
                //this variable gets -1 if its not a three wheels fork lift because the wheels turn
                //to the opposite side if it does. Then the same is done for the backwards direction.
                var isFrontalWheels = isThreeWheelsForkLift ? 1 : -1;
                isFrontalWheels *= isBackwards ? -1 : 1;
                logSimVehicleDirectionWheels[i].parent.rotation =
                    transform.rotation * Quaternion.Euler(0, isFrontalWheels * degreesTurned * 10, 0);
            }

            // Stored after the loop so every steering wheel uses the same yaw change.
            lastYRot = eulerAngles.y;
        }
        
        /// <summary>
        /// For cars, adds this frame's roll to accumPitch and writes each pivot's absolute world
        /// rotation: body rotation plus pitch, plus a steering yaw for pivots whose name contains
        /// FL or FR. Logsim vehicles go to their own routine; other types do nothing.
        /// </summary>
        public void UpdateWheelsMovement(bool isBackwards)
        {
            if (isVehicle)
            {
                // Example: 10 m/s on a 0.32 m wheel over 0.02 s gives 0.625 rad, about 35.8
                // degrees added this frame.
                float deltaAngle = Time.deltaTime * (_characterSpeed.magnitude / _wheelRadius) * Mathf.Rad2Deg;
                
                horizontalForward = this.transform.forward;
                horizontalForward.y = 0;
                // On the first call prevHorizForward is still zero, and Unity's angle functions
                // return 0 for a zero vector, so the first frame has no steering.
                float angleBetweenForwards = Vector3.SignedAngle(horizontalForward, prevHorizForward, Vector3.up);
                accumPitch += deltaAngle;

                for (int i = 0; i < vehicleWheelTransforms.Length; i++)
                {
                    int timeDirection = isBackwards ? -1 : 1;

                    var isRotationDir = vehicleWheelTransforms[i].gameObject.name.Contains("FL") ||
                                        vehicleWheelTransforms[i].gameObject.name.Contains("FR");
                    
                    // Steering pivots clamp the per-frame yaw change to ±4.5 degrees, so the
                    // steering yaw written below stays within ±45 degrees. Example: a 6 degree
                    // change becomes 4.5, which gives 45.
                    angleBetweenForwards = isRotationDir && Mathf.Abs(angleBetweenForwards) > 4.5f ? Mathf.Sign(angleBetweenForwards) * 4.5f : angleBetweenForwards;
                
                    // Pitch changes sign when reversing. Steering is ten times the yaw change,
                    // with its sign opposite to the time direction.
                    vehicleWheelTransforms[i].rotation = transform.rotation * Quaternion.Euler(accumPitch * timeDirection, isRotationDir ? (angleBetweenForwards * 10) * -timeDirection : 0, 0);
                }

                prevHorizForward = horizontalForward;
            }
            else if (isLogsimVehicle)
            {
                UpdateWheelsMovementLogSim(isBackwards);
            }
        }
        
        /// <summary>
        /// Puts each car wheel pivot back to its parent's orientation. accumPitch and
        /// prevHorizForward are untouched, so the next UpdateWheelsMovement restores the
        /// accumulated roll.
        /// </summary>
        public void WheelsDirReset()
        {
            for (int i = 0; i < vehicleWheelTransforms.Length; i++)
            {
                 vehicleWheelTransforms[i].localRotation = Quaternion.identity;
            }
        }

        /// <summary>
        /// Toggles the light object and writes _PositionDips on the chassis renderer. Non-vehicles
        /// have no property block, so they log an error and return. Cars without a light object
        /// change nothing.
        /// </summary>
        public void SetLights(bool value)
        {
            if(_brakesBlock == null)
            {
                Debug.LogError("MaterialPropertyBlock cannot be null");
                return;
            }

            if (lightsGO != null)
            {
                lightsGO.SetActive(value);

                if (value)
                {
                    _graphicsDescriptor.ChasisRenderer.GetPropertyBlock(_brakesBlock);
                    _brakesBlock.SetFloat("_PositionDips", 8);
                    _graphicsDescriptor.ChasisRenderer.SetPropertyBlock(_brakesBlock);
                }
                else
                {
                    _graphicsDescriptor.ChasisRenderer.GetPropertyBlock(_brakesBlock);
                    _brakesBlock.SetFloat("_PositionDips", 0);
                    _graphicsDescriptor.ChasisRenderer.SetPropertyBlock(_brakesBlock);
                }
            }
        }

        /// <summary>
        /// Off stops the loop and clears both lamps if one was blinking. Any other option restarts
        /// the loop only when it differs from the current one, so setting the same option twice
        /// keeps the running phase. With a 0.5 s step, one on/off cycle takes one second.
        /// </summary>
        private void SetBlinkers(LightsOption value)
        {
            if (value == LightsOption.off)
            {
                coroutineService.StopCoroutine(this, blinkingCoroutine);
                if (isBlinking)
                {
                    BlinkerSwitchOff();
                }
                _currentOption = value;
            }
            else
            {
                if (value != _currentOption)
                {
                    // The old loop is stopped and both lamps cleared before the new loop starts,
                    // so switching from left to right never leaves the left lamp lit. The new loop
                    // sets isBlinking back to true.
                    if(blinkingCoroutine != null) coroutineService.StopCoroutine(this, blinkingCoroutine);

                    BlinkerSwitchOff();

                    _currentOption = value;
                    blinkingCoroutine =  coroutineService.StartCoroutine(this, ActiveBlinker(_currentOption, 0.5f));

                }
            }
            
        }

        /// <summary>
        /// Only vehicles have the block. Writing through the renderer's current block keeps the
        /// position-light value set by SetLights.
        /// </summary>
        public void BrakingLightsOn()
        {
            if (_brakesBlock != null)
            {
                _graphicsDescriptor.ChasisRenderer.GetPropertyBlock(_brakesBlock);
                _brakesBlock.SetFloat("_Brakes", 8);
                _graphicsDescriptor.ChasisRenderer.SetPropertyBlock(_brakesBlock);
            }
            
        }

        public void BrakingLightsOff()
        {
            if (_brakesBlock != null)
            {
                _graphicsDescriptor.ChasisRenderer.GetPropertyBlock(_brakesBlock);
                _brakesBlock.SetFloat("_Brakes", 0);
                _graphicsDescriptor.ChasisRenderer.SetPropertyBlock(_brakesBlock);
            }
            
        }

        /// <summary>
        /// Converts speed to km/h rounded to one decimal with banker's rounding. Inside the open
        /// band between the limits, the value snaps to the nearer limit, with ties going low, so no
        /// value strictly between them is returned. Example with 5 and 22 (mean 13.5): 3.2 m/s is
        /// 11.5 km/h and returns 5; 4.2 m/s is 15.1 km/h and returns 22; 1 m/s returns 3.6
        /// unchanged.
        /// </summary>
        private float AvoidAnimTranstionSpeed(float lowerValueInKmh, float upperValueInKmh)
        {
            decimal speed = (decimal)_characterSpeed.magnitude * 3.6m;
            speed = decimal.Round( speed, 1 );
            
            decimal mean = Decimal.Round(((decimal)(lowerValueInKmh + upperValueInKmh) / 2), 1);

            float result = (speed > (decimal)lowerValueInKmh && speed < (decimal)upperValueInKmh)
                ? (speed >= (decimal)lowerValueInKmh && speed <= mean ? (float)lowerValueInKmh : (float)upperValueInKmh)
                : (float)speed;

            return result;
        }

        /// <summary>
        /// While the route plays, Speed gets the snapped km/h value. The wheelchair also sets the
        /// animator's playback rate to the speed in km/h, so 1 m/s gives a rate of 3.6. When not
        /// playing, Speed is zeroed.
        /// </summary>
        private void UpdatePedestrianAnimation(bool isRoutePlaying)
        {
            if (isRoutePlaying)
            {
                animator.SetFloat("Speed", AvoidAnimTranstionSpeed(5f, 22f));

                if (gameObject.name == _settings.wheelChair.name)
                {
                    animator.speed = _characterSpeed.magnitude * 3.6f;
                }
            }
            else
            {
                animator.SetFloat("Speed", 0f);
            }
        }

        /// <summary>
        /// Rolls the first child about its own right axis through its renderer bounds' centre, by
        /// speed over radius each frame. Example: 2 m/s on a 0.106 m radius over 0.02 s turns about
        /// 21.6 degrees.
        /// </summary>
        private void UpdateBallRot()
        {
            float deltaAngle =
                Time.deltaTime * (_characterSpeed.magnitude / _ballRadius) *
                Mathf.Rad2Deg;

            var ballGO = transform.GetChild(0);

            var bounds = ballGO.GetComponent<MeshRenderer>().bounds;
            Vector3 yawOrigin = bounds.center;

            ballGO.RotateAround(yawOrigin, ballGO.right, deltaAngle);
        }
        
         /// <summary>
         /// The radius is the vertical half-height of the first renderer at or under the first
         /// child, the same child that UpdateBallRot rotates.
         /// </summary>
         private void SetBallRadius()
        {
            MeshRenderer ballMesh = transform.GetChild(0).GetComponentInChildren<MeshRenderer>();
            
            _ballRadius = ballMesh.bounds.extents.y;
        }
         
         /// <summary>
         /// While playing and moving, the rate is speed divided by 1.5 times the component speed,
         /// mapped onto 0 to 1.5. It is fixed at 1.5 once the squared speed exceeds 1.5 times the
         /// stored square. Example with kmhSpeed 18: the switch happens near 6.12 m/s; 3 m/s gives
         /// 3 / 7.5 × 1.5 = 0.6, and 7 m/s gives 1.5. Without the movement component, only the
         /// enabled state is set.
         /// </summary>
         private void UpdateAnimalAnimation(bool isRoutePlaying)
         {
             animator.enabled = isRoutePlaying && speed.sqrMagnitude != 0f;
             if (ObjectUtil.IsNull(cem))
                 return;
             //speed is the character's speed and the CrossingEntityMovement's speed is the maxkmh, so 1.5f  is added to compensate the difference
             float speedMultiplier = speed.sqrMagnitude > msDefaultSpeedSqrMagnitude * 1.5f ? cem.kmhSpeed / 3.6f * 1.5f : speed.magnitude;
             float animatorSpeed = speedMultiplier / (cem.kmhSpeed / 3.6f * 1.5f);
             var lerpResult = Mathf.Lerp(0, 1.5f, animatorSpeed);
             animator.speed = lerpResult;
         }

         /// <summary>
         /// Shifts the root by PivotZTranslation along the local z of a back wheel, or of that
         /// wheel's parent for cars, while the children keep their world placement. The root is
         /// parented to that transform, moved, and then unparented. For three-wheel forklifts the
         /// shift is minus the back wheel's local z; for four-wheel ones it is zero.
         /// </summary>
         private void SetVehiclePivot()
         {
             WheelsPivotDescriptor wheelsPivotDescriptor = transform.GetComponent<WheelsPivotDescriptor>();

             if (isVehicle)
             {
                 PivotZTranslation = wheelsPivotDescriptor.BackWheels[0].localPosition.z + wheelsPivotDescriptor.BackWheels[0].parent.localPosition.z;
             }

             else if (isLogsimVehicle)
             {
                 PivotZTranslation = isThreeWheelsForkLift ? (-wheelsPivotDescriptor.BackWheels[0].localPosition.z) : 0;
             }
             
             Vector3 pivotOffet = new Vector3(0, 0, PivotZTranslation);
             
             // Children are copied to a list first because DetachChildren empties the hierarchy
             // that the re-attach loop needs.
             List<Transform> children = new List<Transform>();

             foreach (Transform child in _characterTransf)
             {
                 children.Add(child);
             }
             
             _characterTransf.DetachChildren();
             
             Transform pivot = isVehicle ? wheelsPivotDescriptor.BackWheels[0].parent : wheelsPivotDescriptor.BackWheels[0];
             
             _characterTransf.SetParent(pivot);

             _characterTransf.localPosition += pivotOffet;
             
             _characterTransf.parent = null;
             
             foreach (Transform child in children)
             {
                 child.SetParent(_characterTransf);
             }

         }
                 
        /// <summary>
        /// Reads the renderer's current block and flips the property between 0 and 8. The
        /// approximate comparison makes a value read back slightly off still count as on.
        /// </summary>
        private void BlinkerToggle(string shaderpropertyname)
         {
             _graphicsDescriptor.ChasisRenderer.GetPropertyBlock(_blinkersBlock);
             _blinkersBlock.SetFloat(shaderpropertyname, Mathf.Approximately(_blinkersBlock.GetFloat(shaderpropertyname), 8) ? 0 : 8);
             _graphicsDescriptor.ChasisRenderer?.SetPropertyBlock(_blinkersBlock);
         }
                 
        /// <summary>
        /// Loops until isBlinking is cleared, toggling one side, or both sides for emergency, every
        /// blinkingTiming seconds. Both emergency lamps start off after BlinkerSwitchOff, so they
        /// flash in step.
        /// </summary>
        private IEnumerator<float> ActiveBlinker(LightsOption option, float blinkingTiming)
        {
             isBlinking = true;
             _graphicsDescriptor.ChasisRenderer.GetPropertyBlock(_blinkersBlock);
             
             if (option == LightsOption.emergency)
             {
                 while (isBlinking)
                 {
                     BlinkerToggle("_LBlinker");
                     BlinkerToggle("_RBlinker");
                     yield return TellaDor.Services.CoroutineUtils.WaitForSeconds(blinkingTiming);
                 }
             }
             else
             {
                 string shaderpropertyname = option == LightsOption.left ? "_LBlinker" : "_RBlinker";
                 
                 while (isBlinking)
                 {
                     BlinkerToggle(shaderpropertyname);
                     yield return TellaDor.Services.CoroutineUtils.WaitForSeconds(blinkingTiming);
                 }
             }

             // Reached only when the loop ends through isBlinking. A loop stopped by the coroutine
             // service ends at its yield and skips this.
             BlinkerSwitchOff();
         }
                 
        /// <summary>
        /// Sets both blinker values to 0 and clears isBlinking, which also ends a running
        /// ActiveBlinker at its next check.
        /// </summary>
        private void BlinkerSwitchOff()
         {
             //Switch off left blinker
             _graphicsDescriptor.ChasisRenderer.GetPropertyBlock(_blinkersBlock);
             _blinkersBlock.SetFloat("_LBlinker", 0);
             _graphicsDescriptor.ChasisRenderer.SetPropertyBlock(_blinkersBlock);

             //Switch off right blinker
             _blinkersBlock.SetFloat("_RBlinker", 0);
             _graphicsDescriptor.ChasisRenderer.SetPropertyBlock(_blinkersBlock);
             
             isBlinking = false;
         }
                 
        /// <summary>
        /// Stops every coroutine the service runs for this instance, including the blink loop,
        /// without clearing the lamps or isBlinking.
        /// </summary>
        public void StopAllCoroutines()
        {
            coroutineService.StopAllCoroutines(this);
        }
         
        /// <summary>
        /// Runs when the garbage collector finalizes the wrapper, and stops this instance's
        /// coroutines for cars only.
        /// </summary>
        ~FreeRouteCharacter()
        {
            if (isVehicle)
            {
                coroutineService.StopAllCoroutines(this);
            }
        }
        
        /// <summary>
        /// Looks up the asset type by exact prefab name, then by the name plus _TM. Pedestrian is
        /// returned when neither matches, since the default pair's value is null.
        /// </summary>
        private AssetType GetTypeByName(string name)
        {
            AssetType result = AssetType.pedrestrian;
            try
            {
                KeyValuePair<string, Tuple<string, AssetType>> pair =
                    _charOptions.First(character => character.Value.Item1 == name);
                result = pair.Value.Item2;
            }
            catch (Exception e)
            {
                var fallback = _charOptions.FirstOrDefault(character => character.Value.Item1 == name + tmSuffix);
                result = fallback.Value != null ? fallback.Value.Item2 : AssetType.pedrestrian;
            }
            return result;
        }
    }
    
}
