/*
 * Picks a random texture offset for a descriptor and applies it to the main texture of every
 * material on the descriptor's renderers.
 */
using UnityEngine;

namespace TellaDor.Graphics
{
    public class OffsetTextureCreator : DescriptorCreator<OffsetTextureDescriptor>
    {
        protected override void Choose()
        {
            Descriptor.OffsetElement = Random.Range(0, Descriptor.offsets.Length);
        }

        public override void SetSettings()
        {
            int element = Descriptor.OffsetElement;
            // An index out of range leaves the materials untouched, and so does an empty offsets
            // array.
            if (element < 0 || element >= Descriptor.offsets.Length)
            {
                return;
            }

            foreach (Renderer renderer in Descriptor.renderers)
            {
                // Null entries in the renderer list are skipped.
                if (renderer != null)
                {
                    foreach (Material material in renderer.materials)
                    {
                        material.mainTextureOffset = Descriptor.offsets[element];
                    }
                }
            }
        }
    }
}
