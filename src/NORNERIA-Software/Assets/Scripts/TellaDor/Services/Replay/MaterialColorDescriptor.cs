/*
 * Component holding an inspector-set array of Renderers for other code to read.
 */
using UnityEngine;

public class MaterialColorDescriptor : MonoBehaviour
{
    public Renderer[] renderers;
}
