/*
 * Plain component giving a platform target and a local-Euler-angles flag.
 */
using UnityEngine;

public class PlatformTargetReferenceDescriptor : MonoBehaviour
{
    public Transform PlatformTarget;
    public bool UseLocalEulerAngles;
}
