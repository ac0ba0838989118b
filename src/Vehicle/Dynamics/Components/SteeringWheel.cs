/*
 * Routes steering input through one of two managers, chosen once in InitWithDependencies. A device
 * is used directly only when the hardware service name contains "Simucube", a device from
 * DIWrapper has exactly that instance name, and the vehicle has a JALTALOR_VPWheelDeviceInput
 * component. Otherwise, input is shaped by dead zone and bias and then written to the vehicle's
 * data bus. InjectDependencies must run first, because both managers need _vehicleBase.
 */
using EdyCommonTools;
using TellaDor.Services.HardwareService;
using System;
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;
using VehiclePhysics;
using Zenject;

public class SteeringWheelComponent : BaseVehicleComponent, ISteeringWheelComponent
{
    private enum DeviceType
    {
        Default,
        Simucube
    }

    /// <summary>
    /// The common interface lets SetInput forward to either path without checking the device type.
    /// </summary>
    private interface IVPManager
    {
        void SetInput(float steerWheel);
    }

    [Inject]
    private IHardwareService _hardwareService;
    private VehicleBase _vehicleBase;
    private IVPManager _manager;
    private DeviceType _deviceType;

    public override void InjectDependencies(IContainer container)
    {
        Vehicle vehicle = container.GetVehicleComponent<Vehicle>();
        _vehicleBase = vehicle.VehicleBase;
    }

    public override void InitWithDependencies()
    {
        string hardwareDevice = _hardwareService.SteeringWheelName;

        // A substring match is enough to try the device path, but CheckSimucubeConnected then
        // needs an exact instance-name match.
        if (hardwareDevice != null && hardwareDevice.Contains("Simucube"))
        {
            _deviceType = DeviceType.Simucube;

            int devideIndex;

            if (CheckSimucubeConnected(out devideIndex, hardwareDevice))
            {
                _manager = new VPSteeringWheelDeviceInputManager(_vehicleBase, devideIndex);
                return;
            }
        }

        // Reached when the name is null, does not match, or the check fails. _deviceType is reset
        // here even if it was set to Simucube above.
        _deviceType = DeviceType.Default;
        _manager = new VPDataBusChannelManager(_vehicleBase);
    }

    /// <summary>
    /// Returns true for the first device whose instance name equals deviceName, as long as the
    /// vehicle has the wheel input component. The index stays 0 when the method returns false.
    /// </summary>
    private bool CheckSimucubeConnected(out int simucubeDeviceIndex, string deviceName)
    {
        simucubeDeviceIndex = 0;

        UnityEngine.Debug.Log("---SteeringWheelComponent. SteeringWheel Devices---");

        int numDevices = DIWrapper.GetNumDevices();

        UnityEngine.Debug.Log(string.Format("NumDevices {0}", numDevices));

        DIDEVICEINSTANCE deviceInfo = new DIDEVICEINSTANCE();

        for (int deviceIndex = 0; deviceIndex < numDevices; deviceIndex++)
        {
            if (DIWrapper.GetDeviceInfo(deviceIndex, out deviceInfo))
            {
                if (deviceInfo.instanceName == deviceName)
                {
                    simucubeDeviceIndex = deviceIndex;

                    UnityEngine.Debug.Log(string.Format("Device instance name: {0}. Device index: {1}.", deviceInfo.instanceName, simucubeDeviceIndex));

                    if (_vehicleBase.GetComponentInChildren<JALTALOR_VPWheelDeviceInput>() == null)
                    {
                        UnityEngine.Debug.LogWarning("El vehículo no está configurado, falta el componente JALTALOR_VPWheelDeviceInput");
                        return false;
                    }

                    return true;
                }
            }
        }
        
        return false;
    }

    /// <summary>
    /// Must be called after InitWithDependencies, because it reads _manager. The Simucube path
    /// ignores these settings. On the default path, _manager is always a VPDataBusChannelManager,
    /// since both are set together.
    /// </summary>
    public void Init(float deadZone, float bias, bool scale)
    {
        switch (_deviceType)
        {
            case DeviceType.Simucube:
                break;

            default:
                VPDataBusChannelManager _input = _manager as VPDataBusChannelManager;
                _input.Initialize(deadZone, bias, scale);
                break;
        }
    }

    public void SetInput(float steerWheel)
    {
       _manager.SetInput(steerWheel);
    }

    private class VPSteeringWheelDeviceInputManager : IVPManager
    {
        private VehicleBase _vehicleBase;
        private JALTALOR_VPWheelDeviceInput _vPWheelDeviceInput;

        public VPSteeringWheelDeviceInputManager(VehicleBase vehicleBase, int simucubeDeviceIndex)
        {
            _vehicleBase = vehicleBase;
            _vPWheelDeviceInput = _vehicleBase.GetComponentInChildren<JALTALOR_VPWheelDeviceInput>();
            _vPWheelDeviceInput.deviceIndex = simucubeDeviceIndex;
        }

        public void SetInput(float steerWheel)
        {
            _vPWheelDeviceInput.SetInput(steerWheel);
        }
    }

    public class VPDataBusChannelManager : IVPManager
    {
        /// <summary>
        /// These fields are static, so Initialize on any instance, and the static overload below,
        /// change the shaping for every instance.
        /// </summary>
        private static float _deadZone = 0.02f;
        private static float _bias = 0.5f;
        private static bool _scale = true;

        private VehicleBase _vehicleBase;

        public VPDataBusChannelManager(VehicleBase vehicleBase)
        {
            _vehicleBase = vehicleBase;
        }

        public void Initialize(float deadZone, float bias, bool scale)
        {
            _deadZone = deadZone;
            _bias = bias;
            _scale = scale;
        }

        public void SetInput(float steerWheel)
        {
            steerWheel = BiasedSteerWithDeadZone(steerWheel);
            // The shaped value is converted to an integer with a factor of 10000 before it is
            // written to the Steer input channel.
            int steerValue = VehicleDynamics.Utils.Float2ODBII(steerWheel, 10000f);
            _vehicleBase.data.Set(Channel.Input, InputData.Steer, steerValue);
        }

        /// <summary>
        /// Works on the magnitude and restores the sign at the end. With a dead zone of 0.02, an
        /// input of -0.01 returns 0. Above the dead zone, the magnitude is optionally rescaled from
        /// the range deadZone..1, then biased.
        /// </summary>
        private static float BiasedSteerWithDeadZone(float steerWheelIn)
        {
            float steer = UnityEngine.Mathf.Abs(steerWheelIn);

            if (steer < _deadZone)
            {
                return 0f;
            }

            if (_scale)
            {
                steer = MathUtils.Scale(steer, _deadZone, 1f, 0f, 1f);
            }

            steer = BiasedRatio.BiasedLerpRaw(steer, _bias);
            return UnityEngine.Mathf.Sign(steerWheelIn) * steer;
        }

        /// <summary>
        /// Overwrites the stored static settings, so they persist for later SetInput calls.
        /// </summary>
        public static float BiasedSteerWithDeadZone(float steerWheelIn, float deadZone, float bias, bool scale)
        {
            _deadZone = deadZone;
            _bias = bias;
            _scale = scale;
            return BiasedSteerWithDeadZone(steerWheelIn);
        }
    }
}
