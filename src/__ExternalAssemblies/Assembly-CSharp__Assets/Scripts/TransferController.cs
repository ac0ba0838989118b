/*
 * Holds transfer-case and differential-lock state for pickup vehicles and notifies listeners.
 * CreateIfPickup returns an instance only when the vehicle has a UserVehiclePickup component, and
 * null otherwise. Setting the transfer position or the differential block raises its event every
 * time, even when the value is unchanged. The TwoH, FourH and FourL flags change silently, and
 * SetChains only raises OnChains.
 */
using TellaDor.Vehicles;
using System;
using UnityEngine;
using UnityEngine.UI;
using VehiclePhysics;
using VehicleDynamics;

public class TransferController : ITransfer, IComponent
{
    private VehiclePhysics.VehicleBase v;

    public TransferState TransferPosition { get; private set; }
    public bool DifferentialBlock { get; private set; }

    public bool TwoH { get; private set; }
    public bool FourH { get; private set; }
    public bool FourL { get; private set; }

    public event Action OnChains;
    public event Action OnTransfer;
    public event Action OnDifferential;

    public TransferController(Vehicle vehicle)
    {
        v = vehicle.VehicleBase;
    }

    public static TransferController CreateIfPickup(Vehicle vehicle)
    {
        if (ObjectUtil.IsNotNull(vehicle.GetComponent<UserVehiclePickup>()))
        {
                return new TransferController(vehicle);
        }
        return null;
    }

    public void SetTransferInput(TransferState transferInput)
    {
        TransferPosition = transferInput;

        // The event carries no arguments; the new value is already in TransferPosition when it
        // fires.
        OnTransfer?.Invoke();
    }

    public void SetDifferentialBlock(bool blockInput)
    {    
        DifferentialBlock = blockInput;

        OnDifferential?.Invoke();
    }

    public void SetTwoH(bool twoH)
    {
        TwoH = twoH;
    }

    public void SetFourH(bool fourH)
    {
        FourH = fourH;
    }

    public void SetFourL(bool fourL)
    {
        FourL = fourL;
    }

    public void SetChains()
    {
        OnChains?.Invoke();
    }
}
