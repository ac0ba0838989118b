/*
 * Network message carrying one infraction: its infraction and category ids, locution, time and
 * points.
 */
namespace TellaDor.Services.Network.Messages
{
    public class InfractionNetMessage : BaseNetMessage
    {
        public class InfractionNetData
        {
            public int infractionId;
            public int categoryId;
            public string locution;
            public float time;
            public int points;
        }

        public InfractionNetData Data = new InfractionNetData();

        public void AddData(int infractionId, int categoryId, string locution, float time, int points)
        {
            // Replaces Data with a new object, so a reference taken earlier keeps the old values.
            Data = new InfractionNetData { infractionId = infractionId, categoryId = categoryId, locution = locution, time = time, points = points };
        }
    }
}
