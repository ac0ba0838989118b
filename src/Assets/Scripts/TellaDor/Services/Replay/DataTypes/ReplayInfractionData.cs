/*
 * Serializes an optional infraction event for replay. A leading bool marks whether it is present;
 * id, category, count, key, time and points follow, and Read consumes them in the same order to
 * rebuild the event.
 */
using System.IO;
using TellaDor.Services.Infraction;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayInfractionData : ReplayBaseData
    {
        public InfractionEventData Infraction;

        public ReplayInfractionData()
        {
        }

        public ReplayInfractionData(InfractionEventData infraction)
        {
            Infraction = infraction;
        }

        public override void Read(BinaryReader reader)
        {
            // A false flag means Write saw a null infraction and wrote nothing more; Infraction
            // keeps its prior value, which is null on a fresh instance.
            if (!reader.ReadBoolean())
            {
                return;
            }

            // C# evaluates arguments left to right, so the reads run in the order Write emitted
            // the fields.
            Infraction = new InfractionEventData((InfractionId)reader.ReadInt32(), (Category)reader.ReadInt32(), reader.ReadInt32(),
                reader.ReadString(), reader.ReadSingle(), reader.ReadInt32());
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write(Infraction != null);
            if (Infraction == null)
            {
                return;
            }

            writer.Write((int)Infraction.Id);
            writer.Write((int)Infraction.Category);
            writer.Write(Infraction.Count);
            // A null key is stored as an empty string, so it reads back as empty rather than null.
            writer.Write(Infraction.LocutionKey ?? string.Empty);
            writer.Write(Infraction.Time);
            writer.Write(Infraction.Points);
        }

        public override string ToString()
        {
            return Infraction == null ? "none" : Infraction.Id + " (" + Infraction.Category + ") at " + Infraction.Time.ToString("F1", System.Globalization.CultureInfo.InvariantCulture) + " s, " + Infraction.Points + " points";
        }
    }
}
