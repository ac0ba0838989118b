/*
 * Holds the mixer GameObject. Validation fails with a fixed message when it is missing; otherwise
 * the base check decides.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class MixerDescriptor : BaseVehicleDescriptor
{
    public GameObject mixerObj;

    public override bool ValidateDescriptor()
    {
        if (ObjectUtil.IsNull(mixerObj))
        {
            ValidateMsg = "Mixer object is empty. Please fill";
            return false;
        }

        return base.ValidateDescriptor();
    }
}
