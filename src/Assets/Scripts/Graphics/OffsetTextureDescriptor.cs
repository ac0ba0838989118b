/*
 * Inspector data with MaterialDescriptor's layout: renderers, candidate offsets and an
 * OffsetElement index.
 */
using UnityEngine;

namespace TellaDor.Graphics
{
    public class OffsetTextureDescriptor : BaseDescriptor
    {
        public Renderer[] renderers = new Renderer[0];
        public Vector2[] offsets = new Vector2[0];

        public int OffsetElement;
    }
}
