/*
 * Replay record of a load value and a backhoe mode, read and written as a float and then a 32-bit
 * int.
 */
using System.IO;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayAGXMultiLoadData : ReplayBaseData
    {
        public float LoadValue;
        public VehicleDynamics.BackhoeLoaderModeComponent.BackhoeModeType ModeType;

        public ReplayAGXMultiLoadData()
        {
        }

        public ReplayAGXMultiLoadData(ReplayAGXMultiLoadData other)
        {
            LoadValue = other.LoadValue;
            ModeType = other.ModeType;
        }

        public override void Read(BinaryReader reader)
        {
            LoadValue = reader.ReadSingle();
            // Read must follow Write's order, float first, or every later field in the stream
            // shifts.
            ModeType = (VehicleDynamics.BackhoeLoaderModeComponent.BackhoeModeType)reader.ReadInt32();
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write(LoadValue);
            writer.Write((int)ModeType);
        }

        public override string ToString()
        {
            // Two decimals with the invariant culture, so a load of 0.5 prints as 0.50 on every
            // machine.
            return ModeType + " " + LoadValue.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
