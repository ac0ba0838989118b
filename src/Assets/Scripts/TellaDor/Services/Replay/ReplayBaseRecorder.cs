/*
 * Base for replay recorders. StartRecorder sets up an in-memory stream and writes default data;
 * Record is then called per frame index and, whenever HasToRecord agrees, appends the index
 * followed by the subclass payload. ToFile copies the result out, and it must run before
 * StopRecorder, which closes the writer and drops the stream.
 */
using System.IO;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    public abstract class ReplayBaseRecorder : MonoBehaviour, IReplayRecorder
    {
        private MemoryStream memory;

        public abstract RecorderID ID { get; }

        public int Rate { get; set; }

        public int MemoryReservationInKiloBytes { get; set; }

        public int RecordedFrames { get; private set; }

        protected RecordStatus Status { get; set; } = RecordStatus.Ready;

        protected BinaryWriter Writer { get; private set; }

        protected bool FirstFrame { get; private set; } = true;

        public abstract bool ShouldAddRecorder();

        public virtual void DefaultConfiguration()
        {
            Rate = 1;
            MemoryReservationInKiloBytes = 100;
        }

        protected abstract void Init();
        protected abstract void WriteDefaultData();
        protected abstract bool HasToRecord();
        protected abstract void DoRecord();

        protected virtual void Dispose()
        {
        }

        public void StartRecorder()
        {
            // Resets Rate to 1 and the reservation to 100 KB unless a subclass overrides this; the
            // stream starts with 102400 bytes of capacity and grows as needed.
            DefaultConfiguration();
            memory = new MemoryStream(MemoryReservationInKiloBytes * 1024);
            Writer = new BinaryWriter(memory);
            Init();
            WriteDefaultData();
        }

        public void Record(int index)
        {
            // The first eligible call ignores Rate; after that, with Rate 5, only indexes
            // divisible by 5, such as 5, 10 and 15, pass. A Rate of 0 throws here after the first
            // frame.
            if (Status != RecordStatus.Ready || (!FirstFrame && index % Rate != 0))
            {
                return;
            }

            if (HasToRecord())
            {
                // The index goes first, because the player's loop reads it before creating and
                // reading each entry.
                Writer.Write(index);
                DoRecord();
                RecordedFrames++;
            }
            // Cleared even when HasToRecord declined, so only the first eligible call counts as
            // the first frame.
            FirstFrame = false;
        }

        public void ToFile(BinaryWriter writer)
        {
            // The end marker that stops the player's loop.
            Writer.Write(-1);
            Writer.Flush();
            // Header of a two-byte ID and a four-byte length, followed by the payload; for
            // example, two transform frames make 2 × (4 + 24) + 4 = 60 bytes of payload.
            writer.Write((short)ID);
            writer.Write((int)memory.Length);
            memory.WriteTo(writer.BaseStream);
        }

        public void StopRecorder()
        {
            Dispose();
            Writer.Close();
            memory = null;
        }
    }
}
