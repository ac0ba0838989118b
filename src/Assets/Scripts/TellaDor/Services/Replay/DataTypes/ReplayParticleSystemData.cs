/*
 * Records one particle system's state for replay: emission and emitting flags, start lifetime,
 * whether its game object is enabled, and whether it is paused. Write emits four bool bytes and
 * one float, eight bytes in all, and Read must consume them in that same order. Equality covers
 * all five fields.
 */
using System.IO;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayParticleSystemData : ReplayBaseData
    {
        public bool EmissionEnabled;
        public float StartLifeTime;
        public bool GoEnabled;
        public bool IsEmitting;
        public bool IsPaused;

        public ReplayParticleSystemData()
        {
        }

        public ReplayParticleSystemData(bool emissionEnabled, float startLifeTime, bool goEnabled, bool isEmitting, bool isPaused)
        {
            EmissionEnabled = emissionEnabled;
            StartLifeTime = startLifeTime;
            GoEnabled = goEnabled;
            IsEmitting = isEmitting;
            IsPaused = isPaused;
        }

        public override void Read(BinaryReader reader)
        {
            EmissionEnabled = reader.ReadBoolean();
            StartLifeTime = reader.ReadSingle();
            GoEnabled = reader.ReadBoolean();
            IsEmitting = reader.ReadBoolean();
            IsPaused = reader.ReadBoolean();
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write(EmissionEnabled);
            writer.Write(StartLifeTime);
            writer.Write(GoEnabled);
            writer.Write(IsEmitting);
            writer.Write(IsPaused);
        }

        public override bool Equals(object obj)
        {
            return obj is ReplayParticleSystemData data && data.EmissionEnabled == EmissionEnabled && data.StartLifeTime == StartLifeTime
                && data.GoEnabled == GoEnabled && data.IsEmitting == IsEmitting && data.IsPaused == IsPaused;
        }

        public override int GetHashCode()
        {
            // Uses only the lifetime, which Equals also compares, so equal records hash alike.
            return StartLifeTime.GetHashCode();
        }

        public override string ToString()
        {
            // IsPaused and StartLifeTime are not shown; for example, emission on, emitting, and
            // the object disabled gives "emission on, playing, inactive".
            return (EmissionEnabled ? "emission on" : "emission off") + (IsEmitting ? ", playing" : "") + (GoEnabled ? "" : ", inactive");
        }
    }
}
