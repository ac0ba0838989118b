/*
 * Groups several handlebar transforms under an integer id, without lookup or validation.
 */
using UnityEngine;

[System.Serializable]
public class HandlebarElementsGroup
{
    public int id;
    public Transform[] handlebarElements;
}

public class MultipleHandlebarElementsDescriptor : BaseVehicleDescriptor
{
    public HandlebarElementsGroup[] handlebarElementsGroups;

}
