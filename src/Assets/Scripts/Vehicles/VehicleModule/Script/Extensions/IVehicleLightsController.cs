using System;

/// <summary>The lights of the trainee's vehicle: their status, and whether a light may light at all (a breakdown turns it off).</summary>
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
