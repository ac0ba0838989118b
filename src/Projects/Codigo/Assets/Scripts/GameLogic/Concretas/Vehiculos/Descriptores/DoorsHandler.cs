/*
 * Drives door animators from the vehicle's door collection. After injection it registers for the
 * vehicle-ready callback. When that fires, it finds the parent Vehicle, subscribes to spawn start
 * and spawn completion, and listens for door toggles. A toggle sets an open flag on the matching
 * animator, spawn start sets a reset flag on every animator, and spawn completion closes any open
 * doors. Without a parent Vehicle the component disables itself and subscribes to nothing.
 */
using System;
using System.Collections.Generic;
using VehicleDynamics;
using Zenject;
using UnityEngine;

public class DoorsHandler : BaseVehicleDescriptor
{
    /// <summary>
    /// When true, the animator at index 0 receives the state of every door, using a second
    /// parameter for any door other than the first.
    /// </summary>
    [SerializeField]
    private bool singleAnimator = false;

    private IDoorCollection doors;
    private int isOpenHash;
    private int resetHash;
    private IVehicleService _vehicleService;
    
    public List<DoorDescriptor> doorsDescritors;
    private int isOpenFrontHash;

    [Inject]
    private void Init(IVehicleService vehicleService)
    {
        isOpenHash = Animator.StringToHash("IsOpen");
        isOpenFrontHash = Animator.StringToHash("IsOpenBack");
        resetHash = Animator.StringToHash("Reset");
        _vehicleService = vehicleService;
        _vehicleService.SubscribeVehicleReady(OnVehicleReady);
    }

    private void OnVehicleReady()
    {
        var v = GetComponentInParent<Vehicle>();
        if (ObjectUtil.IsNull(v))
        {
            enabled = false;
            return;
        }
        
        _vehicleService.OnCompletedSpawn += OnCompletedVehicleSpawned;
        _vehicleService.OnStartSpawn += GoToIdleAnimation;
        
        doors = v.GetInteriorComponent<IDoorCollection>();
        doors.OnDoorToggled += OnToggled;
    }

    private void OnToggled(int index, Door door)
    {
        // Doors beyond the descriptor list are ignored; for example, toggling index 3 with three
        // descriptors does nothing.
        if (index >= doorsDescritors.Count)
            return;

        if (singleAnimator)
        {
            if (index == 0)
                doorsDescritors[0].SetParam(isOpenHash, door.IsOpen);
            else
                doorsDescritors[0].SetParam(isOpenFrontHash, door.IsOpen);
        }
        else
        {
            doorsDescritors[index].SetParam(isOpenHash, door.IsOpen);
        }
    }

    private void OnDestroy()
    {
        // doors is set only after the spawn events are subscribed, so it also signals whether
        // those handlers need removing.
        if (doors != null)
        {
            doors.OnDoorToggled -= OnToggled;
            _vehicleService.OnCompletedSpawn -= OnCompletedVehicleSpawned;
            _vehicleService.OnStartSpawn -= GoToIdleAnimation;
        }
    }

    public override bool ValidateDescriptor()
    {
        if (doorsDescritors == null || doorsDescritors.Count == 0)
        {
            ValidateMsg = "Doors Descriptor empty or null";
            return false;
        }
        return base.ValidateDescriptor();
    }

    private void OnCompletedVehicleSpawned()
    {
        if(ObjectUtil.IsNull(doors))
            return;
        
        if(doors.IsMainDoorOpen() || doors.IsSecondaryDoorsOpen())
            doors.CloseAll();
    }
    private void GoToIdleAnimation()
    {
        for(var i =0; i< doorsDescritors.Count;i++)
            doorsDescritors[i].SetParam(resetHash, true);
    }


    [Serializable]
    public class DoorDescriptor
    {
        public Animator animator;

        public void SetParam(int hash, bool isActive)
        {
            animator.SetBool(hash, isActive);
        }
    }
}
