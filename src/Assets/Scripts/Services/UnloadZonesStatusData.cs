namespace TellaDor.Services
{
    /// <summary>How full the scenery's unload zones are, as the network sends it: each zone's id and cargo ratio.</summary>
    public class UnloadZonesStatusData
    {
        public struct ZoneData
        {
            public int id;
            public float value;
        }

        public ZoneData[] zonesData;
    }
}
