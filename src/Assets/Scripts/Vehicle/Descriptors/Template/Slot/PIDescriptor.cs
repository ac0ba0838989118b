/*
 * Optional-objects descriptor that activates its objects only in instructor mode, and only when
 * the billboard setting is not "NONE". Zenject injects the mode and the configuration.
 */
using TellaDor.Configuration;
using TellaDor.SimulatorModes;
using System;
using Zenject;

public class PIDescriptor : OptionalGameObjectsDescriptor
{
    [Inject] ISimulatorModes simMode;
    [Inject] IConfiguration _configuration;

    public override void Apply()
    {
        // This override replaces any condition given to Apply(Func<bool>), since that overload
        // calls it.
        condition = () => IsPi();
        base.Apply();
    }

    bool IsPi()
    {
        return simMode.IsInstructorMode() && IsInstructorWithBillboard();
    }

    bool IsInstructorWithBillboard()
    {

        if (ObjectUtil.IsNotNull(_configuration))
        {
            string vRGBillboard;
            _configuration.TryGetValue("Product_InstVehicle_Billboard", out vRGBillboard);
            return !"NONE".Equals(vRGBillboard);
        }

        // When no configuration is injected, the billboard is treated as present.
        return true;
    }

}
