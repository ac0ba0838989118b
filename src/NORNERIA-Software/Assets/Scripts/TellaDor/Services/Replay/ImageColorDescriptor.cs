using UnityEngine;
using UnityEngine.UI;

/// <summary>The UI images whose colours an object changes while it runs.</summary>
public class ImageColorDescriptor : MonoBehaviour
{
    public Image[] images;
}
