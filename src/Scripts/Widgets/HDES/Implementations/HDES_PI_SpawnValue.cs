namespace TellaDor.HUD
{
    /// <summary>A spawn point's button of the instructor: the index of its spawn point (from 1).</summary>
    public class HDES_PI_SpawnValue : AbstractHComponentDescriptor
    {
        public int SpawnPointIndex;
    }
}
