using UnityEngine;

namespace TellaDor.Graphics
{
    /// <summary>
    /// Marks renderers whose material is one element of a block of colours: its creator puts the element on them, one
    /// chosen at random in the simulation, the one that the simulator chose when following it (instructor, replay).
    /// </summary>
    public class MaterialDescriptor : BaseDescriptor
    {
        public Renderer[] renderers = new Renderer[0];
        public Material[] blockColors = new Material[0];

        /// <summary>The element of the block of colours that the renderers wear.</summary>
        public int BlockColorElement;
    }
}
