/*
 * Stores a recorder's samples by frame index. Once FinishTimeline runs, it expands them into one
 * entry per frame, so Get is an array lookup. A frame without a sample holds the latest earlier
 * sample, and frames before the first sample hold the first one.
 */
using System.Collections.Generic;
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    public class ReplayTimeline<T> where T : ReplayBaseData
    {
        private readonly SortedList<int, T> recorded = new SortedList<int, T>();
        private T[] frames = new T[0];

        public int Count => recorded.Count;

        public void Add(int index, T data)
        {
            recorded[index] = data;
        }

        public void FinishTimeline(int lastIndex)
        {
            // For example, samples at 2 and 5 with lastIndex 6 give frames 0–4 the sample at 2 and
            // frames 5–6 the sample at 5; samples past lastIndex are dropped.
            frames = new T[lastIndex + 1];
            T current = recorded.Count > 0 ? recorded.Values[0] : null;
            for (int index = 0; index <= lastIndex; index++)
            {
                if (recorded.TryGetValue(index, out T data))
                {
                    current = data;
                }
                frames[index] = current;
            }
        }

        public T Get(int index)
        {
            // Before FinishTimeline or after Clear this returns null; indexes out of range clamp
            // to the first or last frame.
            if (frames.Length == 0)
            {
                return null;
            }
            return frames[UnityEngine.Mathf.Clamp(index, 0, frames.Length - 1)];
        }

        public void Clear()
        {
            recorded.Clear();
            frames = new T[0];
        }
    }
}
