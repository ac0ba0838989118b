/*
 * Reads a recorded infraction timeline and, during playback, raises OnAnyInfraction whenever the
 * timeline hands back an entry it has not just played. While loading, it also collects every
 * non-null infraction into InfractionEventDataList in stream order, independent of where playback
 * is.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TellaDor.Services.Infraction;
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    public class ReplayInfractionPlayer : ReplayBasePlayer<ReplayInfractionData>
    {
        /// <summary>
        /// The last entry played, kept for a reference comparison.
        /// </summary>
        private ReplayInfractionData played;

        public List<InfractionEventData> InfractionEventDataList { get; } = new List<InfractionEventData>();

        public event Action<InfractionEventData> OnAnyInfraction;

        public override void InitPlayer()
        {
        }

        public override void LoadDefaultData(BinaryReader reader)
        {
        }

        /// <summary>
        /// The same loop as the base, repeated here so non-null infractions can also be collected.
        /// </summary>
        public override void LoadData(BinaryReader reader, int lastIndex)
        {
            LoadDefaultData(reader);
            for (int index = reader.ReadInt32(); index != -1; index = reader.ReadInt32())
            {
                var data = new ReplayInfractionData();
                data.Read(reader);
                RecordData.Add(index, data);
                if (data.Infraction != null)
                {
                    InfractionEventDataList.Add(data.Infraction);
                }
            }
            RecordData.FinishTimeline(lastIndex);
        }

        public override void Play(int index)
        {
            ReplayInfractionData data = RecordData.Get(index);
            // Reference comparison: as long as the index maps to the same entry, the event fires
            // only once.
            if (data == played)
            {
                return;
            }

            played = data;
            if (data.Infraction != null)
            {
                OnAnyInfraction?.Invoke(data.Infraction);
            }
        }
    }
}
