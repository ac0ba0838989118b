/*
 * Base for replay players: LoadData reads a recorder's payload into a ReplayTimeline, and
 * subclasses implement Play to apply the entry for a frame index. The loop expects the layout
 * ReplayBaseRecorder writes: default data first, then index and payload pairs ending at -1.
 */
using System.IO;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    public abstract class ReplayBasePlayer<T> : MonoBehaviour, IReplayPlayer where T : ReplayBaseData
    {
        protected ReplayTimeline<T> RecordData = new ReplayTimeline<T>();

        public int RecordedFrames => RecordData.Count;

        public abstract void InitPlayer();
        public abstract void LoadDefaultData(BinaryReader reader);
        public abstract void Play(int index);

        public virtual void LoadData(BinaryReader reader, int lastIndex)
        {
            LoadDefaultData(reader);
            for (int index = reader.ReadInt32(); index != -1; index = reader.ReadInt32())
            {
                // T must have a public parameterless constructor; players whose data type lacks
                // one override LoadData.
                T data = System.Activator.CreateInstance<T>();
                data.Read(reader);
                RecordData.Add(index, data);
            }

            // Called after the -1 marker, with the replay's last index.
            RecordData.FinishTimeline(lastIndex);
        }

        public virtual void FinishInitialization()
        {
        }

        public virtual void Pause()
        {
        }

        public virtual void Unpause()
        {
        }

        public string Describe(int index)
        {
            T data = RecordData.Get(index);
            // A null entry is shown as "-".
            return data == null ? "-" : data.ToString();
        }

        protected virtual void DoDestroy()
        {
        }

        protected virtual void OnDestroy()
        {
            // Subclass cleanup runs before the timeline is cleared.
            DoDestroy();
            RecordData.Clear();
        }
    }
}
