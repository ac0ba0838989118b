/*
 * Shows one sand mound object chosen from the bucket load fraction. SetPercentBucket stores the
 * value and walks ascending thresholds, activating only the mound at the first matching index and
 * deactivating the rest.
 */
using UnityEngine;

public class LoadHandler : BaseVehicleDescriptor {
    public GameObject[] sandMounds;
    private float loadPercent;

    public void SetPercentBucket(float percent) {
        loadPercent = percent;
        UpdateSandMounts();
    }

    private void UpdateSandMounts()
    {
        // Exactly zero hides every mound.
        if (loadPercent == 0)
        {
            HideSandMound();
            return;
        }

        // Any other value up to 0.05, including a negative one, shows mound 0. Example: 0.3 fails
        // the 0.19 test and passes 0.33, giving mound 3.
        if (loadPercent <= 0.05f)
        {
            SetSandMound(0);
            return;
        }

        if (loadPercent <= 0.12f)
        {
            SetSandMound(1);
            return;
        }

        if (loadPercent <= 0.19f)
        {
            SetSandMound(2);
            return;
        }

        if (loadPercent <= 0.33f)
        {
            SetSandMound(3);
            return;
        }

        if (loadPercent <= 0.45f)
        {
            SetSandMound(4);
            return;
        }

        if (loadPercent <= 0.55f)
        {
            SetSandMound(5);
            return;
        }

        if (loadPercent <= 0.7f)
        {
            SetSandMound(6);
            return;
        }

        if (loadPercent <= 0.8f)
        {
            SetSandMound(7);
            return;
        }

        if (loadPercent <= 0.88f)
        {
            SetSandMound(8);
            return;
        }

        if (loadPercent <= 0.94f)
        {
            SetSandMound(9);
            return;
        }

        if (loadPercent <= 1.00f)
        {
            SetSandMound(10);
            return;
        }

        // Loads above 1 still map to mounds 11 and 12, so every band shows something only with at
        // least 13 entries. An index past the end of the array deactivates every mound.
        if (loadPercent <= 1.10f)
        {
            SetSandMound(11);
            return;
        }
        SetSandMound(12);
    }
    
    public void HideSandMound()
    {
        for (int i =0; i< sandMounds.Length; i++)
            sandMounds[i].SetActive(false);
    }

    public void SetSandMound(int idx)
    {
        for (int i =0; i< sandMounds.Length; i++)
            sandMounds[i].SetActive(i==idx);
    }
}
