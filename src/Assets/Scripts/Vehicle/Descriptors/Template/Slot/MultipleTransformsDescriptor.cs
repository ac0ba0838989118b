/*
 * Plain MonoBehaviour holding a list of transforms, with no validation.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultipleTransformsDescriptor : MonoBehaviour
{
    public List<Transform> transforms;
}
