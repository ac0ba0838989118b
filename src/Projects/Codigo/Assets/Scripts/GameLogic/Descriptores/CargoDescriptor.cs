/*
 * Shows a number of optional cargo objects that grows with the vehicle's cargo fill level. Once
 * the vehicle is ready, it finds the cargo of the parent Vehicle, subscribes to load changes,
 * instantiates every child material descriptor for simulation mode and refreshes the display.
 * Apply deactivates all the objects.
 */
using TellaDor.Graphics;
using TellaDor.SimulatorModes;
using VehicleDynamics;
using Zenject;
using UnityEngine;

public class CargoDescriptor : OptionalGameObjectsDescriptor
{
    private ICargo cargo;

    public override void Apply()
    {
        DeactiveAll();
    }

    [Inject]
    private void Inject(IVehicleService vehicleService)
    {
        vehicleService.SubscribeVehicleReady(OnVehicleReady);
    }

    private void OnVehicleReady()
    {
        var v = GetComponentInParent<Vehicle>();
        if (ObjectUtil.IsNull(v))
        {
            enabled = false;
            return;
        }
        cargo = v.GetInteriorComponent<ICargo>();
        cargo.OnLoadChanged += OnLoadChanged;

        var mtDescriptors = gameObject.GetComponentsInChildren<MaterialDescriptor>(true);
        foreach(var mtDescriptor in mtDescriptors)
        {
            CreatorTemplates.Instantiate(mtDescriptor.gameObject, Mode.Simulation);
        }
        
        UpdateGraphicalFeedback();
    }

    private void OnLoadChanged()
    {
        UpdateGraphicalFeedback();
    }


    private void UpdateGraphicalFeedback()
    {
        var fill = cargo.FillLevel();
        // Example: with five optional objects at fill 0.5, CeilToInt(4 * 0.5) = 2 is passed on,
        // and any fill above zero gives at least 1.
        var toActive = Mathf.CeilToInt((optionalGameObjects.Count - 1) * fill);
        ActiveOnly(toActive);
    }

    private void OnDestroy() { if (cargo != null) cargo.OnLoadChanged -= OnLoadChanged; }
}
