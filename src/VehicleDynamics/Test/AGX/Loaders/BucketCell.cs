/*
 * Serializable record of one bucket cell's particle count and filling percentage.
 */
using System;

[Serializable]
public class BucketCell
{
    public int particles;
    public float fillingPercent;
}
