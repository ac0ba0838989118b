/*
 * Inspector data for MaterialCreator: renderers to recolour, candidate materials, and the chosen
 * index into blockColors.
 */
using UnityEngine;

namespace TellaDor.Graphics
{
    public class MaterialDescriptor : BaseDescriptor
    {
        public Renderer[] renderers = new Renderer[0];
        public Material[] blockColors = new Material[0];

        public int BlockColorElement;
    }
}
