using System.IO;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records one kind of data of its game object into memory: its default data first (what its player needs before
    /// the frames), then, every Rate frames that HasToRecord says changed, the frame's index and its data. ToFile hands
    /// it on to the recording, closed by the index -1.
    /// </summary>
    public abstract class ReplayBaseRecorder : MonoBehaviour, IReplayRecorder
    {
        private MemoryStream memory;

        public abstract RecorderID ID { get; }

        /// <summary>One frame of every Rate is looked at.</summary>
        public int Rate { get; set; }

        /// <summary>The memory that the recorder reserves for its data.</summary>
        public int MemoryReservationInKiloBytes { get; set; }

        public int RecordedFrames { get; private set; }

        /// <summary>A recorder that waits for something before its default data is NotReady until then: it records no frame meanwhile.</summary>
        protected RecordStatus Status { get; set; } = RecordStatus.Ready;

        protected BinaryWriter Writer { get; private set; }

        /// <summary>True until the recorder has looked at its first frame.</summary>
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
            DefaultConfiguration();
            memory = new MemoryStream(MemoryReservationInKiloBytes * 1024);
            Writer = new BinaryWriter(memory);
            Init();
            WriteDefaultData();
        }

        public void Record(int index)
        {
            if (Status != RecordStatus.Ready || (!FirstFrame && index % Rate != 0))
            {
                return;
            }

            if (HasToRecord())
            {
                Writer.Write(index);
                DoRecord();
                RecordedFrames++;
            }
            FirstFrame = false;
        }

        /// <summary>Writes what the recorder holds, as its ID, its length in bytes and its data closed by -1.</summary>
        public void ToFile(BinaryWriter writer)
        {
            Writer.Write(-1);
            Writer.Flush();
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
