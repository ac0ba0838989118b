/*
 * Stores an int and a float under the names fullPathHash and fixedTime, written and read as eight
 * bytes in that order.
 */
using System.IO;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayPassengerAnimationData : ReplayBaseData
    {
        public int fullPathHash;
        public float fixedTime;

        public ReplayPassengerAnimationData()
        {
        }

        public ReplayPassengerAnimationData(int fullPathHash, float fixedTime)
        {
            this.fullPathHash = fullPathHash;
            this.fixedTime = fixedTime;
        }

        public override void Read(BinaryReader reader)
        {
            fullPathHash = reader.ReadInt32();
            fixedTime = reader.ReadSingle();
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write(fullPathHash);
            writer.Write(fixedTime);
        }

        public override string ToString()
        {
            // Invariant culture keeps the decimal point stable, for example "state 42 at 1.5 s".
            // There is no Equals override, so instances compare by reference.
            return "state " + fullPathHash + " at " + fixedTime.ToString(System.Globalization.CultureInfo.InvariantCulture) + " s";
        }
    }
}
