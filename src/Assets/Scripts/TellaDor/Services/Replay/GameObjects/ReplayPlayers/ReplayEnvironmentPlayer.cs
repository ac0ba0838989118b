/*
 * Replays environment changes (time of day, weather, intensity, wind and modifier events) through
 * the injected environment service. LoadData reads index-keyed presets until -1 and reads no
 * header, matching the recorder, whose default data goes to its queue rather than to the stream.
 * Play applies a preset only when it differs from the last one applied.
 */
using System.Collections.Generic;
using System.IO;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.Replay.DataTypes;
using Zenject;

namespace TellaDor.Services.Replay
{
    public class ReplayEnvironmentPlayer: ReplayBasePlayer<ReplayEnvironmentData>
    {
        [Inject]
        IEnvironmentService environmentService;

        private ReplayEnvironmentData previousReplayPreset;

        public override void InitPlayer()
        {
        }

        public override void LoadDefaultData(BinaryReader reader)
        {
        }

        public override void LoadData(BinaryReader reader, int lastIndex)
        {
            // Every loaded preset is built from this same empty seed, since the loop never
            // reassigns it; the seed is also the first value Play compares against.
            previousReplayPreset = new ReplayEnvironmentData();

            for (int index = reader.ReadInt32(); index != -1; index = reader.ReadInt32()) {
                ReplayEnvironmentData preset = new ReplayEnvironmentData(previousReplayPreset);
                preset.Read(reader);
                RecordData.Add(index, preset);
            }

            RecordData.FinishTimeline(lastIndex);
        }

        public override void Play(int index)
        {
            ReplayEnvironmentData preset = RecordData.Get(index);

            // Missing frames and frames equal to the last applied preset are skipped, so a preset
            // held over several indexes is pushed to the service once.
            if (ObjectUtil.IsNull(preset) || IsFrameEquals(preset))
                return;

            environmentService.SetModifier(preset.Daytime);
            environmentService.SetModifier(preset.Weather);
            environmentService.SetIntensity(preset.Intensity);
            environmentService.SetWindIntensity(preset.IntensityWind);
            environmentService.SetWindDirection(preset.DirectionWind);

            foreach (KeyValuePair<EnvironmentParams.TModifier, bool> event_state in preset.CurrentModifierEventsState)
            {
                environmentService.SetModifier(event_state.Key, event_state.Value);
            }

            previousReplayPreset = preset;
        }

        private bool IsFrameEquals(ReplayEnvironmentData preset)
        {
            return ObjectUtil.IsNotNull(previousReplayPreset) && previousReplayPreset.Equals(preset);
        }
    }
}
