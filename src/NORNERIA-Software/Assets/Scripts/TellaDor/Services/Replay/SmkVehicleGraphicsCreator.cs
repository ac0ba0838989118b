/*
 * SetSettings makes, once, a copy of DustParticle under the descriptor's transform with emission
 * turned off. It returns early when a clone already exists or no source is set. Choose does
 * nothing.
 */
using UnityEngine;

public class SmkVehicleGraphicsCreator : DescriptorCreator<SMKTrafficVehicleGraphicsDescriptor>
{
    protected override void Choose()
    {
    }

    public override void SetSettings()
    {
        if (ObjectUtil.IsNotNull(Descriptor.DustParticleClone) || ObjectUtil.IsNull(Descriptor.DustParticle))
        {
            return;
        }

        Descriptor.DustParticleClone = Object.Instantiate(Descriptor.DustParticle, Descriptor.transform);
        ParticleSystem.EmissionModule emission = Descriptor.DustParticleClone.emission;
        emission.enabled = false;
    }
}
