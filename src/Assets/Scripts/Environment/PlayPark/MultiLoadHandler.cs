/*
 * Maps a continuous fill value to one visible sand-mound object on a shovel, and can also hide
 * every mound on every shovel of a shovel descriptor. SetSandMount picks an index from fixed
 * thresholds, and SetSandMound then enables only the object at that index.
 */
using VehicleDynamics;


public class MultiLoadHandler : BaseVehicleDescriptor
{
    public void SetSandMount(ShovelParameters shovelParameters, float value)
    {
        // The thresholds are checked in rising order, so the first one the value is under wins.
        // For example, 0.3 passes 0.25 and is under 0.45, so it gives index 2. A value of 1.05 or
        // more gives index 6.
        if (value < 0.02f) { HideSandMound(shovelParameters); return; }
        if (value < 0.1f) { SetSandMound(shovelParameters, 0); return; }
        if (value < 0.25f) { SetSandMound(shovelParameters, 1); return; }
        if (value < 0.45f) { SetSandMound(shovelParameters, 2); return; }
        if (value < 0.65f) { SetSandMound(shovelParameters, 3); return; }
        if (value < 0.85f) { SetSandMound(shovelParameters, 4); return; }
        if (value < 1.05f) { SetSandMound(shovelParameters, 5); return; }
        else { SetSandMound(shovelParameters, 6); return; }
    }

    public void HideAllSandMounts(ShovelDescriptor shovelDescriptor)
    {
        foreach (var item in shovelDescriptor.shovels)
        {
            foreach (var go in item.sandMounds)
            {
                go.SetActive(false);
            }
        }
    }


    void SetSandMound(ShovelParameters shovelParameters, int idx)
    {
        for (int i = 0; i < shovelParameters.sandMounds.Length; ++i)
        {
            // One pass enables only the entry equal to idx and disables all the others, so the
            // mound shown before never stays visible. If the array has no entry at idx, every
            // mound ends up hidden.
            shovelParameters.sandMounds[i].SetActive(i == idx);
        }
    }

    void HideSandMound(ShovelParameters shovelParameters)
    {
        for (int i = 0; i < shovelParameters.sandMounds.Length; ++i)
        {
            shovelParameters.sandMounds[i].SetActive(false);
        }
    }
}
