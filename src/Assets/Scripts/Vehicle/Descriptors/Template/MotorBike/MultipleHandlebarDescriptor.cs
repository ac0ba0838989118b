/*
 * Maps integer ids to handlebar transforms. GetHandlebarGroup searches the array linearly and
 * returns the first group whose id matches, or null if none matches.
 */
using UnityEngine;

[System.Serializable]
public class HandlebarGroup
{
    public int id;
    public Transform handlebarElement;
}

[DisallowMultipleComponent]
public class MultipleHandlebarDescriptor : BaseVehicleDescriptor
{
    [SerializeField] HandlebarGroup[] handlebarGroups;

    #region Public Methods
    public HandlebarGroup GetHandlebarGroup(int id)
    {
        // With duplicate ids, groups after the first match can never be returned.
        foreach (HandlebarGroup handlebar in handlebarGroups)
        {
            if (handlebar.id == id)
            {
                return handlebar;
            }
        }

        return null;
    }

    #endregion
}
