/*
 * Keeps a mixer object's Z rotation matched across the network. Once initialized, each NetUpdate
 * sends the current Z angle and then a timestamp through command and RPC pairs. Non-authority
 * clients hold the angle in tempPackage until the timestamp arrives, then push the two together as
 * one entry onto the timeLine stack. FixedUpdate runs a playback clock that lags the sender by
 * delay and blends the rotation from one entry toward a newer one, moving on when the clock passes
 * the target.
 */
using Zenject;
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.Networking;

using VehiclePhysics;
using VehicleDynamics;
using ModestTree;

public class MixerSync : NetAuthorityBehaviour
{
    /// <summary>
    /// One sample. Only the Z euler angle is sent; X and Y are taken from the local transform when
    /// the sample is applied.
    /// </summary>
    [Serializable]
    private struct MixerPackage
    {
        [SerializeField]
        public float AngleRotZ { get; set; }

        public MixerPackage(float angleZ) : this()
        {
            AngleRotZ = angleZ;
        }
    }

    /// <summary>
    /// A sample paired with the sender's unscaled time at the moment it was sent.
    /// </summary>
    private class InterpolationPackage
    {
        public float timeStamp;
        public MixerPackage package;
    }

    /// <summary>
    /// A stack, so Pop returns the newest sample first.
    /// </summary>
    private Stack<InterpolationPackage> timeLine = new Stack<InterpolationPackage>();

    /// <summary>
    /// Seconds the playback clock trails the sample that playback starts from.
    /// </summary>
    private float delay = 0.33f;

    private float SyncTime { get; set; }

    [Inject]
    private IVehicleService vehicleService;

    #region Inherited methods
    protected override bool ShouldAddBehaviour()
    {
        MixerDescriptor desc = GetComponent<MixerDescriptor>();

        return ObjectUtil.IsNotNull(desc) && desc.mixerObj != null;
    }

    protected override void AddBehaviourToGameObject()
    {
    }

    protected override void DefaultConfiguration()
    {
        sendRate = 9;
    }

    /// <summary>
    /// With no injected vehicle service, sending starts at once; otherwise it waits for the
    /// vehicle-ready callback.
    /// </summary>
    protected override void NetStart()
    {
        tempPackage = new MixerPackage();

        if (ObjectUtil.IsNull(vehicleService))
        {
            initialized = true;
            return;
        }

        vehicleService.SubscribeVehicleReady(OnReady);
    }
    #endregion

    #region Callbacks
    /// <summary>
    /// Marks the component ready only when a VehicleBase is on this object or a parent; calls after
    /// that change nothing.
    /// </summary>
    private void OnReady()
    {
        if (ObjectUtil.IsNull(GetComponentInParent<VehicleBase>()) || initialized)
        {
            return;
        }

        initialized = true;
    }
    #endregion

    protected override void NetUpdate()
    {
        if(!initialized)
        {
            return;
        }

        SendMixer(Time.unscaledTime);
    }

    /// <summary>
    /// The angle is sent before the timestamp, so receivers fill tempPackage first and
    /// RpcFinishStream files that angle under the timestamp.
    /// </summary>
    protected virtual void SendMixer(float timeStamp)
    {
        CmdSendRot(mixerGO.transform.eulerAngles.z);
        CmdFinishStream(timeStamp);
    }

    [Command(channel = 4)]
    protected void CmdFinishStream(float timeStamp)
    {
        RpcFinishStream(timeStamp);
    }

    [ClientRpc(channel = 4)]
    private void RpcFinishStream(float timeStamp)
    {
        if(hasAuthority)
        {
            return;
        }

        if(!CanStartInterpolation())
        {
            newPackage = true;
            return;
        }

        InterpolationPackage interPackage = new InterpolationPackage();
        interPackage.timeStamp = timeStamp;
        interPackage.package = tempPackage;

        timeLine.Push(interPackage);

        StartInterpolation();
    }

    /// <summary>
    /// On a non-authority client this becomes true as soon as newPackage is set.
    /// </summary>
    private bool CanStartInterpolation()
    {
        return (initialized || !hasAuthority) && newPackage;
    }

    #region Interpolation
    /// <summary>
    /// Returns while a blend is running, so new samples pile up until ChangePackage uses them. Pops
    /// the newest sample as the target and the one before it as the start, then sets the clock to
    /// the start minus delay. For example, from 10.0 and to 10.2 gives SyncTime 9.67.
    /// </summary>
    private void StartInterpolation()
    {
        if(interpolating)
        {
            return;
        }

        if(timeLine.Count < 2)
        {
            return;
        }

        toPackage = timeLine.Pop();
        fromPackage = timeLine.Pop();
        SyncTime = fromPackage.timeStamp - delay;
        deltaSyncTime = 0f;
        interpolating = true;
    }

    public GameObject mixerGO;

    [Command(channel = 5)]
    private void CmdSendRot(float rot)
    {
        RpcReceiveRot(rot);
    }

    [ClientRpc(channel = 5)]
    private void RpcReceiveRot(float rot)
    {
        if (!CanStartInterpolation() || hasAuthority)
        {
            return;
        }

        tempPackage = new MixerPackage(rot);
    }

    /// <summary>
    /// Only non-authority clients play back; both clocks grow by unscaled frame time.
    /// </summary>
    void FixedUpdate()
    {
        if(hasAuthority)
        {
            return;
        }
        SyncTime += Time.unscaledDeltaTime;
        deltaSyncTime += Time.unscaledDeltaTime;
        Interpolate();
    }

    private void Interpolate()
    {
        if(!interpolating)
        {
            return;
        }
        // Runs before GetStep so the step is measured against the current pair.
        ChangePackage();
        float step = GetStep();

        Quaternion fromRotation = Quaternion.Euler(mixerGO.transform.eulerAngles.x, mixerGO.transform.eulerAngles.y, fromPackage.package.AngleRotZ);
        Quaternion toRotation = Quaternion.Euler(mixerGO.transform.eulerAngles.x, mixerGO.transform.eulerAngles.y, toPackage.package.AngleRotZ);
        Quaternion rotation = Quaternion.Lerp(fromRotation, toRotation, step); ;

        SetMixerRot(rotation);
    }

    private void SetMixerRot(Quaternion rotation)
    {
        mixerGO.transform.rotation = rotation;
    }

    /// <summary>
    /// timeOffset is how far the clock has passed the target. If it has passed and the stack is
    /// empty, playback stops until two new samples arrive. If it has passed and the top sample has
    /// another timestamp, the old target becomes the start and the newest sample becomes the
    /// target. deltaSyncTime keeps the overshoot. If the gap is over MaxDelay, one more sample is
    /// popped as the start and the clock is reset. The remaining samples are then cleared.
    /// </summary>
    private void ChangePackage()
    {
        float timeOffset = SyncTime - toPackage.timeStamp;

        if (timeOffset > 0 && timeLine.IsEmpty())
        {
            interpolating = false;
            return;
        }

        if (timeOffset > 0 && System.Math.Abs(timeLine.Peek().timeStamp - toPackage.timeStamp) > 0)
        {
            deltaSyncTime = timeOffset;
            fromPackage = toPackage;

            toPackage = timeLine.Pop();

            if (toPackage.timeStamp - fromPackage.timeStamp > MaxDelay && !timeLine.IsEmpty())
            {
                fromPackage = timeLine.Pop();
                SyncTime = fromPackage.timeStamp - delay;
            }

            timeLine.Clear();
        }
    }

    /// <summary>
    /// Fraction of the from-to interval that has elapsed. With from 10.0, to 10.2 and deltaSyncTime
    /// 0.05, the step is 0.25. Quaternion.Lerp clamps values above 1, so the mixer holds at the
    /// target until the pair changes.
    /// </summary>
    private float GetStep()
    {
        float syncTimeDelta = toPackage.timeStamp - fromPackage.timeStamp;
        float step = deltaSyncTime / syncTimeDelta;

        return step;
    }

    #endregion

    private float deltaSyncTime;
    private bool interpolating;
    private bool initialized;
    private bool newPackage;
    private MixerPackage tempPackage;

    private InterpolationPackage fromPackage;
    private InterpolationPackage toPackage;

    /// <summary>
    /// Largest gap, in seconds, between start and target before ChangePackage skips ahead.
    /// </summary>
    private const float MaxDelay = 0.5f;
}
