/*
 * Records the transform of the mixer object held by the MixerDescriptor, writing a new frame only
 * when it has moved or on the first frame. Init caches the descriptor, HasToRecord checks for
 * movement, and DoRecord snapshots the transform and writes it. No header is written, which
 * matches the player reading none. The scenery setting is fetched lazily from the injected
 * configuration and cached after its first non-null result.
 */
using UnityEngine;
using TellaDor.Services.Replay.DataTypes;
using Zenject;
using TellaDor.Configuration;
using TellaDor.Services.SceneryService;
using TellaDor.ExamModes;
using TellaDor.UserInput;

namespace TellaDor.Services.Replay
{
    public class ReplayMixerRecorder : ReplayBaseRecorder
    {
        [Inject]
        IConfiguration _configuration;

        public override RecorderID ID
        {
            get { return RecorderID.MIXER; }
        }

        /// <summary>
        /// Asks the configuration only while the cached value is null, so a null result is
        /// requested again on the next access.
        /// </summary>
        public BasicScenerySetting Setting
        {
            get { 
                if (_basicScenerySetting != null) return _basicScenerySetting;
                _basicScenerySetting = _configuration.GetSetting<BasicScenerySetting>();
                return _basicScenerySetting;
            }
        }

        MixerDescriptor mixerDescriptor;

        ReplayTransformData data;

        BasicScenerySetting _basicScenerySetting;

        protected override void WriteDefaultData()
        {

        }

        protected override void Init()
        {
            mixerDescriptor = GetComponent<MixerDescriptor>();
            // Builds an initial snapshot so data is set before the first DoRecord call.
            data = new ReplayTransformData(mixerDescriptor.mixerObj.transform);
        }

        protected override void Dispose()
        {
            base.Dispose();
        }
        protected override void DoRecord()
        {
            // Takes a fresh snapshot each time, so the written frame reflects the transform at the
            // moment of recording.
            data = new ReplayTransformData(mixerDescriptor.mixerObj.transform);
            data.Write(Writer);
        }
        protected override bool HasToRecord()
        {
            // Movement is checked through ReplayUtils.HasMoved; FirstFrame forces a frame even
            // when nothing moved, so playback always has a starting pose.
            return ReplayUtils.HasMoved(mixerDescriptor.mixerObj.transform) || FirstFrame;
        }

        public override bool ShouldAddRecorder()
        {
            return GetComponent<MixerDescriptor>() != null;
        }
        
        public override void DefaultConfiguration()
        {
            base.DefaultConfiguration();
            // Rate and reservation are changed only when a MixerDescriptor exists; otherwise the
            // base defaults stay in place.
            if (ObjectUtil.IsNotNull(GetComponent<MixerDescriptor>()))
            {

                Rate = 1;
                MemoryReservationInKiloBytes = 2500;
            }
        }
    }
}
