/*
 * Static factories that pair a new creator with a descriptor. Create binds the first TDescriptor
 * on the object, or null if there is none. CreateWithChildrens covers the object and all its
 * descendants, inactive ones included.
 */
using System.Linq;
using UnityEngine;

public static class DescriptorCreators<TDescriptor, TCreator>
    where TDescriptor : Component
    where TCreator : DescriptorCreator<TDescriptor>, new()
{
    public static TCreator Create(GameObject go)
    {
        return CreateWithDescriptor(go.GetComponent<TDescriptor>());
    }

    public static TCreator CreateWithDescriptor(TDescriptor descriptor)
    {
        return new TCreator { Descriptor = descriptor };
    }

    public static TCreator[] CreateWithChildrens(GameObject go)
    {
        return go.GetComponentsInChildren<TDescriptor>(true).Select(CreateWithDescriptor).ToArray();
    }
}
