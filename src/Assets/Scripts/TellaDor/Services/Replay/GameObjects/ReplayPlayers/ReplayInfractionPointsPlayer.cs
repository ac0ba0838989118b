/*
 * Plays back recorded pairs of point totals, raising OnInfractionPoints with a new
 * InfractionPointsData each time the timeline hands back a different entry than the last one.
 */
using System;
using System.IO;
using TellaDor.Services.Infraction;
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    public class ReplayInfractionPointsPlayer : ReplayBasePlayer<ReplayMultipleIntData>
    {
        private ReplayMultipleIntData played;

        public event Action<InfractionPointsData> OnInfractionPoints;

        public override void InitPlayer()
        {
        }

        public override void LoadDefaultData(BinaryReader reader)
        {
        }

        /// <summary>
        /// Overridden because ReplayMultipleIntData has no parameterless constructor, so the base's
        /// Activator.CreateInstance would throw; each entry here is built with two slots.
        /// </summary>
        public override void LoadData(BinaryReader reader, int lastIndex)
        {
            for (int index = reader.ReadInt32(); index != -1; index = reader.ReadInt32())
            {
                var data = new ReplayMultipleIntData(2);
                data.Read(reader);
                RecordData.Add(index, data);
            }
            RecordData.FinishTimeline(lastIndex);
        }

        public override void Play(int index)
        {
            ReplayMultipleIntData data = RecordData.Get(index);
            if (data == played)
            {
                return;
            }

            played = data;
            // Slot 0 then slot 1, the order in which the recorder wrote security and then
            // efficiency points.
            OnInfractionPoints?.Invoke(new InfractionPointsData(data.Status[0], data.Status[1]));
        }
    }
}
