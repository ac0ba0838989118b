/*
 * Base of replay records; each Read consumes exactly what its Write produced. Clear does nothing
 * unless overridden.
 */
using System.IO;

namespace TellaDor.Services.Replay.DataTypes
{
    public abstract class ReplayBaseData
    {
        public abstract void Read(BinaryReader reader);
        public abstract void Write(BinaryWriter writer);

        public virtual void Clear()
        {
        }
    }
}
