using UnityEngine;

namespace TellaDor.Graphics
{
    /// <summary>
    /// Marks renderers whose texture is one tile of an atlas: its creator moves their texture to the offset of one of
    /// the tiles, one chosen at random in the simulation, the one that the simulator chose when following it.
    /// </summary>
    public class OffsetTextureDescriptor : BaseDescriptor
    {
        public Renderer[] renderers = new Renderer[0];
        public Vector2[] offsets = new Vector2[0];

        /// <summary>The tile of the atlas that the renderers show.</summary>
        public int OffsetElement;
    }
}
