using System;

/// <summary>
/// One cell of the grid that divides a dumper's bucket floor: the particles of material that lie on it and how full it
/// is, in percent of the particles that fill it.
/// </summary>
[Serializable]
public class BucketCell
{
    public int particles;
    public float fillingPercent;
}
