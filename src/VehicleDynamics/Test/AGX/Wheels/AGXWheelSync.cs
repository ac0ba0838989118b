/*
 * Synchronises wheel graphics over the network. The peer with authority reads each wheel's spin
 * and steer angles from its AGX constraints and sends them through the server, and other peers
 * replay them with a delay. Each send is a run of per-wheel commands followed by a finish-stream
 * command carrying a timestamp, and the server relays both as client RPCs. Receivers fill
 * _tempPackages wheel by wheel, snapshot it into a timestamped package on the finish message and
 * stack the packages. In FixedUpdate they interpolate between two packages to set each graphic
 * wheel's rotation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ModestTree;
using UnityEngine;
using UnityEngine.Networking;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Descriptors;
using VehicleDynamics.Descriptors.Algoryx;
using VehicleDynamics.AGX;
using VehicleDynamics.AGX.Signals;
using VehicleDynamics.Components;
using Zenject;

public class AGXWheelSync : NetAuthorityBehaviour
{
    #region Types

    /// <summary>
    /// Links a graphic wheel to the physics constraints read on the sending side;
    /// MainFillPhysicsWheels fills in the constraints once the vehicle is ready.
    /// </summary>
    [Serializable]
    public class AGXWheelGraphicsPair
    {
        public Transform GraphicWheel;
        public AGXUnity.Constraint AngSpeedConstraint;
        public AGXUnity.Constraint SteerConstraint;

        public AGXWheelGraphicsPair(Transform graphicWheel)
        {
            this.GraphicWheel = graphicWheel;
        }
    }

    #endregion

    #region Attributes and Properties

    [Inject]
    private VehicleDynamics.IVehicleService vehicleService;

    /// <summary>
    /// A wheel's position in this list is the wheel index sent over the network, so sender and
    /// receivers must build the list in the same order.
    /// </summary>
    public List<AGXWheelGraphicsPair> wheels = new List<AGXWheelGraphicsPair>();
    /// <summary>
    /// Receive buffer with one slot per wheel, overwritten by each RpcReceiveWheel and copied when
    /// a stream finishes.
    /// </summary>
    private List<WheelPackage> _tempPackages = new List<WheelPackage>();
    private Stack<InterpolationPackage> _timeLine = new Stack<InterpolationPackage>();

    /// <summary>
    /// Playback lag: the interpolation clock starts this many seconds before the older package's
    /// timestamp.
    /// </summary>
    private float _delay = 0.33f;
    
    private InterpolationPackage _fromPackage;
    private InterpolationPackage _toPackage;
    private bool _isInitialized;
    private bool _newPackage;
    private bool _interpolating;
    /// <summary>
    /// When consecutive packages are further apart than this, playback restarts from the next
    /// stacked package instead of bridging the gap.
    /// </summary>
    private const float MaxDelay = 0.5f;

    /// <summary>
    /// _syncTime is the playback clock compared against package timestamps; _deltaSyncTime is the
    /// time since the current start package and drives the blend factor.
    /// </summary>
    private float _deltaSyncTime;
    private float _syncTime;

    private const float pi2 = 2 * Mathf.PI;

    private static int kCmdCmdSendWheel;
    private static int kRpcRpcReceiveWheel;
    private static int kCmdCmdFinishStream;
    private static int kRpcRpcFinishStream;

    #endregion

    #region Functions

    protected override bool ShouldAddBehaviour()
    {
        return GetComponent<AGXFrontForkPartsDescriptor>().IsNotNull();
    }

    protected override void AddBehaviourToGameObject()
    {
        var forks = GetComponent<AGXFrontForkPartsDescriptor>();

        foreach (Transform wheel in forks.Wheels)
        {
            this.wheels.Add(new AGXWheelGraphicsPair(wheel));
            NetGameObjectUtils.AddNetChild(this.gameObject, wheel.gameObject, false);
        }
    }

    protected override void DefaultConfiguration()
    {
        sendRate = 6;
    }

    /// <summary>
    /// Creates one buffer slot per wheel. With no injected vehicle service there are no constraints
    /// to bind, so the component counts as initialized at once and SendWheels sends only
    /// finish-stream messages.
    /// </summary>
    protected override void NetStart()
    {
        for (int i = 0; i < this.wheels.Count; i++)
        {
            _tempPackages.Add(new WheelPackage());
        }

        if (this.vehicleService.IsNull())
        {
            _isInitialized = true;
            return;
        }

        this.vehicleService.SubscribeVehicleReady(OnReady);
    }

    /// <summary>
    /// The timestamp is the sender's time since level load; receivers use it only relative to other
    /// received timestamps.
    /// </summary>
    protected override void NetUpdate()
    {
        if(!_isInitialized)
        {
            return;
        }

        SendWheels(Time.timeSinceLevelLoad);
    }

    /// <summary>
    /// Only peers without authority play back. Inside FixedUpdate, Time.deltaTime equals the fixed
    /// step.
    /// </summary>
    private void FixedUpdate()
    {
        if (hasAuthority)
        {
            return;
        }

        _syncTime += Time.deltaTime;
        _deltaSyncTime += Time.deltaTime;
        this.Interpolate();
    }

    /// <summary>
    /// Runs when the vehicle is ready. Without a ConfigurableVehicle parent, _isInitialized stays
    /// false and this peer never sends. The wheels component must be a BasicWheelsAGX for the cast
    /// to succeed.
    /// </summary>
    private void OnReady()
    {
        ConfigurableVehicle _configurableVehicle = GetComponentInParent<ConfigurableVehicle>();

        if (_configurableVehicle.IsNull()) { return; }

        SteerAxleAGX _steerAxleAGX = _configurableVehicle.GetInteriorComponent<SteerAxleAGX>();
        VehicleDynamics.Input.PowerTrainAGX _steeringWheelsAGX = _configurableVehicle.GetInteriorComponent<VehicleDynamics.Input.PowerTrainAGX>();
        BrakeSystemAGX _brakeSystemAGX = _configurableVehicle.GetInteriorComponent<BrakeSystemAGX>();

        BasicWheelsAGX _basicWheelsAGX = (BasicWheelsAGX)_configurableVehicle.GetInteriorComponent<VehicleDynamics.IWheels>();
        ModestTree.Assert.IsNotNull(_basicWheelsAGX);

        if (_basicWheelsAGX != null)
        {
            this.MainFillPhysicsWheels(_basicWheelsAGX.WheelsAgx); // agx way
        }

        _isInitialized = true;
    }

    /// <summary>
    /// Flattens the physics wheels axle by axle and gives the i-th one's constraints to wheels[i],
    /// so wheels must hold at least that many entries in matching order. Example: with two axles of
    /// two wheels, axle 0 fills indices 0 and 1.
    /// </summary>
    private void MainFillPhysicsWheels(VehicleDynamics.ComponentBasedModel.WheelsAGX phyWheels)
    {
        List<WheelsAGX.WheelAGXComponents> tempPhyWheelsList = new List<WheelsAGX.WheelAGXComponents>();

        for (int i = 0; i < phyWheels.Axles.Count; i++)
        {
            for (int j = 0; j < phyWheels.Axles[i].Wheels.Count; j++)
            {
                tempPhyWheelsList.Add(phyWheels.Axles[i].Wheels[j]);
            }
        }

        if (tempPhyWheelsList.Count != 0) // agx version
        {
            for (int i = 0; i < tempPhyWheelsList.Count; i++)
            {
                this.wheels[i].SteerConstraint = tempPhyWheelsList[i].SteerConstraint;
                this.wheels[i].AngSpeedConstraint = tempPhyWheelsList[i].AngularConstraint;
            }
        }

        tempPhyWheelsList.Clear();
        tempPhyWheelsList = null;
    }

    /// <summary>
    /// Wheels without a speed constraint are skipped. Spin goes out in radians and steer in
    /// degrees. The finish-stream call after the loop is what turns the values into a package on
    /// receivers.
    /// </summary>
    protected virtual void SendWheels(float timeStamp)
    {
        for (int i = 0; i < wheels.Count; i++)
        {
            if (this.wheels[i].AngSpeedConstraint == null)
            {
                continue;
            }

            this.wheels[i].AngSpeedConstraint.GetCurrentSpeed();
            float _angularPosition = this.wheels[i].AngSpeedConstraint.GetCurrentAngle();
            float _steerAngle = this.wheels[i].SteerConstraint != null ? this.wheels[i].SteerConstraint.GetCurrentAngle() : 0;

            // radToDeg
            CallCmdSendWheel(i, _angularPosition, _steerAngle * Mathf.Rad2Deg);
        }

        CallCmdFinishStream(timeStamp);
    }

    [Command(channel = 4)]
    protected void CmdSendWheel(int i, float angularPosition, float steerAngle)
    {
        CallRpcReceiveWheel(i, angularPosition, steerAngle);
    }

    /// <summary>
    /// Nothing is stored on the authority peer or before the first finish-stream message has set
    /// _newPackage. Angular velocity is always stored as 0.
    /// </summary>
    [ClientRpc(channel = 4)]
    private void RpcReceiveWheel(int i, float angularPosition, float steerAngle)
    {
        if (!this.CanStartInterpolation()
            || hasAuthority
            || _tempPackages.Count < i)
        {
            return;
        }

        _tempPackages[i] = new WheelPackage(i, angularPosition, 0, steerAngle);
    }

    [Command(channel = 4)]
    protected void CmdFinishStream(float timeStamp)
    {
        CallRpcFinishStream(timeStamp);
    }

    /// <summary>
    /// The first message after start only sets _newPackage, so that partial stream is not packaged.
    /// Later messages copy the buffer, because the next stream overwrites its slots, then push the
    /// copy and try to start playback.
    /// </summary>
    [ClientRpc(channel = 4)]
    private void RpcFinishStream(float timeStamp)
    {
        if (hasAuthority)
        {
            return;
        }

        if (!this.CanStartInterpolation())
        {
            _newPackage = true;
            return;
        }

        InterpolationPackage _package = new InterpolationPackage();
        _package.timeStamp = timeStamp;
        _package.packages = new List<WheelPackage>(_tempPackages);
        _timeLine.Push(_package);
        this.StartInterpolation();
    }

    private bool CanStartInterpolation()
    {
        return (_isInitialized || !hasAuthority) && _newPackage;
    }

    /// <summary>
    /// Needs two stacked packages and no playback in progress. The newest package becomes the
    /// target and the one below it the start. Example: packages at 10.0 and 10.5 set the clock to
    /// 9.67.
    /// </summary>
    private void StartInterpolation()
    {
        if (_interpolating)
        {
            return;
        }

        if (_timeLine.Count < 2)
        {
            return;
        }

        _toPackage = _timeLine.Pop();
        _fromPackage = _timeLine.Pop();
        _syncTime = _fromPackage.timeStamp - _delay;
        _deltaSyncTime = 0;
        _interpolating = true;
    }

    /// <summary>
    /// Once the clock passes the target's timestamp: with no stacked package, playback stops.
    /// Otherwise, if the newest stacked timestamp differs from the target's, the target becomes the
    /// start, the newest becomes the target, the overshoot carries into _deltaSyncTime, and the
    /// older stacked packages are discarded.
    /// </summary>
    private void ChangePackage()
    {
        double deltaSync = _syncTime - _toPackage.timeStamp;

        if (deltaSync > 0
            && _timeLine.IsEmpty())
        {
            _interpolating = false;
            return;
        }

        if (deltaSync > 0
            && Math.Abs(_timeLine.Peek().timeStamp - _toPackage.timeStamp) > 0)
        {
            _deltaSyncTime = (float)deltaSync;
            _fromPackage = _toPackage;
            _toPackage = _timeLine.Pop();

            if (_toPackage.timeStamp - _fromPackage.timeStamp > MaxDelay
                && !_timeLine.IsEmpty())
            {
                _fromPackage = _timeLine.Pop();
                _syncTime = _fromPackage.timeStamp - _delay;
            }

            _timeLine.Clear();
        }
    }

    /// <summary>
    /// Fraction of the way from start to target. Example: with packages 0.5 s apart and
    /// _deltaSyncTime 0.25, the step is 0.5. Mathf.Lerp clamps any step outside 0..1.
    /// </summary>
    private float GetStep()
    {
        float _deltaTimeStamp = _toPackage.timeStamp - _fromPackage.timeStamp;
        float step = _deltaSyncTime / _deltaTimeStamp;

        return step;
    }

    private void Interpolate()
    {
        if (!_interpolating)
        {
            return;
        }

        this.ChangePackage();

        float step = this.GetStep();

        for (int i = 0; i < this.wheels.Count; i++)
        {
            // Each index exists in both packages, because every package is a copy of the
            // one-slot-per-wheel buffer.
            float steerAngle = Mathf.Lerp(_fromPackage.packages[i].SteerAngle, _toPackage.packages[i].SteerAngle, step);
            float angPos = Mathf.Lerp(_fromPackage.packages[i].AngularPosition, _toPackage.packages[i].AngularPosition, step);

            this.SetWheelTransform(i, angPos, steerAngle, _syncTime - _fromPackage.timeStamp);
        }
    }

    /// <summary>
    /// Spin becomes rotation about local x in degrees and steer becomes rotation about y; the
    /// graphic's previous local rotation is replaced.
    /// </summary>
    private void SetWheelTransform(int index, float angPos, float steerAngle, float t)
    {
        float _radToDeg = angPos * Mathf.Rad2Deg;

        wheels[index].GraphicWheel.localRotation = Quaternion.Euler(_radToDeg, steerAngle, 0);
    }

    #region RPCs

    #region CmdSendWheel
    protected static void InvokeCmdCmdSendWheel(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError((object)"Command CmdSendWheel called on client.");
            return;
        }

        ((AGXWheelSync)obj).CmdSendWheel((int)reader.ReadPackedUInt32(), (float)reader.ReadSingle(), (float)reader.ReadSingle());
    }

    public void CallCmdSendWheel(int i, float angularPosition, float steerAngle)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"Command function CmdSendWheel called on server.");
            return;
        }

        // On a host the command runs directly. A pure client serializes the call with the
        // registered id and the netId and sends it on channel 4.
        if (base.isServer)
        {
            this.CmdSendWheel(i, angularPosition, steerAngle);
            return;
        }

        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write((short)5);
        writer.WritePackedUInt32((uint)kCmdCmdSendWheel);
        writer.Write(base.GetComponent<NetworkIdentity>().netId);
        writer.WritePackedUInt32((uint)i);
        writer.Write(angularPosition);
        writer.Write(steerAngle);
        base.SendCommandInternal(writer, 4, "CmdSendWheel");
    }
    #endregion

    #region CmdFinishStream
    protected static void InvokeCmdCmdFinishStream(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError((object)"Command CmdFinishStream called on client.");
            return;
        }
        ((AGXWheelSync)obj).CmdFinishStream((float)reader.ReadSingle());
    }

    public void CallCmdFinishStream(float timeStamp)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"Command function CmdFinishStream called on server.");
            return;
        }

        if (base.isServer)
        {
            this.CmdFinishStream(timeStamp);
            return;
        }

        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write((short)5);
        writer.WritePackedUInt32((uint)kCmdCmdFinishStream);
        writer.Write(base.GetComponent<NetworkIdentity>().netId);
        writer.Write(timeStamp);
        base.SendCommandInternal(writer, 4, "CmdFinishStream");
    }
    #endregion
    #region RpcReceiveWheel
    protected static void InvokeRpcRpcReceiveWheel(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcReceiveWheel called on server.");
            return;
        }

        ((AGXWheelSync)obj).RpcReceiveWheel((int)reader.ReadPackedUInt32(), (float)reader.ReadSingle(), (float)reader.ReadSingle());
    }

    /// <summary>
    /// Writes the fields in the order InvokeRpcRpcReceiveWheel reads them, then sends the RPC to
    /// clients on channel 4.
    /// </summary>
    public void CallRpcReceiveWheel(int i, float angularPosition, float steerAngle)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError((object)"RPC Function RpcReceiveWheel called on client.");
            return;
        }

        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write((short)2);
        writer.WritePackedUInt32((uint)kRpcRpcReceiveWheel);
        writer.Write(base.GetComponent<NetworkIdentity>().netId);
        writer.WritePackedUInt32((uint)i);
        writer.Write(angularPosition);
        writer.Write(steerAngle);
        this.SendRPCInternal(writer, 4, "RpcReceiveWheel");
    }
    #endregion
    #region RpcFinishStream
    protected static void InvokeRpcRpcFinishStream(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcFinishStream called on server.");
            return;
        }
        ((AGXWheelSync)obj).RpcFinishStream((float)reader.ReadSingle());
    }

    public void CallRpcFinishStream(float timeStamp)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError((object)"RPC Function RpcFinishStream called on client.");
            return;
        }

        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write((short)2);
        writer.WritePackedUInt32((uint)kRpcRpcFinishStream);
        writer.Write(base.GetComponent<NetworkIdentity>().netId);
        writer.Write(timeStamp);
        this.SendRPCInternal(writer, 4, "RpcFinishStream");
    }
    #endregion
    #endregion

    #region Registration and serialization

    /// <summary>
    /// Registers each handler under a fixed id that the Call methods also write, so changing the id
    /// on one side alone breaks delivery.
    /// </summary>
    static AGXWheelSync()
    {
        kCmdCmdSendWheel = -613137393;
        NetworkBehaviour.RegisterCommandDelegate(typeof(AGXWheelSync), kCmdCmdSendWheel, InvokeCmdCmdSendWheel);
        kCmdCmdFinishStream = 849407255;
        NetworkBehaviour.RegisterCommandDelegate(typeof(AGXWheelSync), kCmdCmdFinishStream, InvokeCmdCmdFinishStream);
        kRpcRpcReceiveWheel = 1661394994;
        NetworkBehaviour.RegisterRpcDelegate(typeof(AGXWheelSync), kRpcRpcReceiveWheel, InvokeRpcRpcReceiveWheel);
        kRpcRpcFinishStream = 932839405;
        NetworkBehaviour.RegisterRpcDelegate(typeof(AGXWheelSync), kRpcRpcFinishStream, InvokeRpcRpcFinishStream);
        NetworkCRC.RegisterBehaviour("AGXWheelSync", 0);
    }

    private void UNetVersion()
    {
    }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool flag = default;

        bool flag2 = base.OnSerialize(writer, forceAll);

        return ((flag ? 1 : 0) | (flag2 ? 1 : 0)) != 0;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
    public override void PreStartClient()
    {
        base.PreStartClient();
    }

    #endregion

    #endregion

    #region structs 

    [Serializable]
    struct WheelPackage
    {
        [SerializeField]
        public int Index { get; set; }
        public float AngularPosition { get; set; }
        public float AngularVelocity { get; set; }
        public float SteerAngle { get; set; }

        public WheelPackage(int index, float angularPosition, float angularVelocity, float steerAngle) : this()
        {
            this.Index = index;
            this.AngularPosition = angularPosition;
            this.AngularVelocity = angularVelocity;
            this.SteerAngle = steerAngle;
        }
    }

    /// <summary>
    /// Snapshot of all wheels at one sender timestamp.
    /// </summary>
    private class InterpolationPackage
    {
        public float timeStamp;
        public List<WheelPackage> packages = new List<WheelPackage>();
    }

    #endregion
}
