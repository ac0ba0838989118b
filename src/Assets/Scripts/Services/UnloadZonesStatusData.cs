/*
 * Per-zone status: each entry pairs a zone id with a float value.
 */
namespace TellaDor.Services
{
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
