using UnityEngine;

/// <summary>The renderers whose material colours (colour, then emission) an object changes while it runs.</summary>
public class MaterialColorDescriptor : MonoBehaviour
{
    public Renderer[] renderers;
}
