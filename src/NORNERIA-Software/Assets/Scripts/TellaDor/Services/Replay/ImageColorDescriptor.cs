/*
 * Component holding an inspector-set array of UI Images for other code to read.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageColorDescriptor : MonoBehaviour
{
    public Image[] images;
}
