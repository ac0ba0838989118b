/*
 * Network message with its own serialization of unload zone statuses: a count, then each zone's
 * integer id and float value, in array order.
 */
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
    public class UnloadZonesStatusNetMessage : BaseNetMessage
    {
        public UnloadZonesStatusData Data { set; get; }

        public UnloadZonesStatusNetMessage()
        {
            Data = new UnloadZonesStatusData();
        }

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(Data.zonesData.Length);
            foreach (var zone in Data.zonesData)
            {
                writer.Write(zone.id);
                writer.Write(zone.value);
            }
        }

        public override void Deserialize(NetworkReader reader)
        {
            // Replaces the zone array with one sized by the count written first. Reads must follow
            // exactly the order Serialize writes, or every later field is misread.
            Data.zonesData = new UnloadZonesStatusData.ZoneData[reader.ReadInt32()];
            for (int i = 0; i < Data.zonesData.Length; i++)
            {
                Data.zonesData[i].id = reader.ReadInt32();
                Data.zonesData[i].value = reader.ReadSingle();
            }
        }
    }
}
