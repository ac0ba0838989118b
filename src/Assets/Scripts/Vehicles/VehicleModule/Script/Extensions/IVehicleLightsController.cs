/*
 * Contract for a vehicle's lights: readiness and its event, warning and fog inputs, and per-light
 * status and enabling.
 */
using System;

public interface IVehicleLightsController
{
    bool IsReady { get; }
    bool WarningInput { get; }
    bool FrontFogInput { get; }
    bool RearFogInput { get; }
    event Action OnReady;
    bool GetLightStatus(VehicleLightsController.LightID lightID);
    void SetLightEnabled(VehicleLightsController.LightID lightID, bool IsEnabled);
}
