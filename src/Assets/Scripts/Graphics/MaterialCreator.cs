/*
 * Picks and applies a colour material for a MaterialDescriptor. Choose draws an index below
 * blockColors.Length; SetSettings writes that material into every slot of each listed renderer.
 */
using TellaDor.Graphics;
using UnityEngine;

public class MaterialCreator : DescriptorCreator<MaterialDescriptor>
{
    protected override void Choose()
    {
        Descriptor.BlockColorElement = Random.Range(0, Descriptor.blockColors.Length);
    }

    public override void SetSettings()
    {
        int element = Descriptor.BlockColorElement;
        // With an empty blockColors, Choose stores 0, which this check rejects, so the renderers
        // stay unchanged.
        if (element < 0 || element >= Descriptor.blockColors.Length)
        {
            return;
        }

        foreach (Renderer renderer in Descriptor.renderers)
        {
            if (renderer != null)
            {
                Material[] materials = renderer.sharedMaterials;
                for (int i = 0; i < materials.Length; i++)
                {
                    materials[i] = Descriptor.blockColors[element];
                }
                // sharedMaterials returns a copy of the array, so the edited array must be
                // assigned back.
                renderer.sharedMaterials = materials;
            }
        }
    }
}
