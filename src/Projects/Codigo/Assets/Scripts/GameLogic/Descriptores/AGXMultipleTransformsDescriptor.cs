using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of transforms set in the Inspector. This component adds no behaviour of its own.
/// </summary>
public class AGXMultipleTransformsDescriptor : MonoBehaviour
{
    public List<Transform> Transforms;
    // Start is called before the first frame update
    void Start()
    {
    }
}
