/*
 * Records whether this game object is active in the hierarchy, on the first frame and whenever the
 * flag differs from the last value written; the active status player replays this flag. No default
 * data is written.
 */
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    public class ReplayActiveStatusRecorder : ReplayBaseRecorder
    {
        private ReplayBoolData data;

        public override RecorderID ID
        {
            get { return RecorderID.ACTIVE_STATUS; }
        }

        protected override void Init()
        {
            data = GetCurrentStatus();
        }

        public override bool ShouldAddRecorder()
        {
            MultiTag multiTag = GetComponent<MultiTag>();

            // Objects tagged for multiple active status are excluded even when otherwise eligible;
            // objects with the active status tag, or whose name contains "_TM", are included.
            bool containsRecordTag = multiTag != null && multiTag.ContainsTag(Tags.ReplayActiveStatus);
            bool containsRecordMultipleTag = multiTag != null && multiTag.ContainsTag(Tags.ReplayMultipleActiveStatus);
            bool dazzleActive = gameObject.name.Contains("_TM");

            return (containsRecordTag || dazzleActive) && !containsRecordMultipleTag;
        }

        protected override void DoRecord()
        {
            data = GetCurrentStatus();
            data.Write(Writer);
        }

        protected override bool HasToRecord()
        {
            // data holds the last written status, so the comparison is against what playback will
            // show, not against the previous sample.
            return !data.Equals(GetCurrentStatus()) || FirstFrame;
        }

        protected override void WriteDefaultData()
        {

        }

        public override void DefaultConfiguration()
        {
            base.DefaultConfiguration();

            // Samples at rate 3 instead of the base default.
            Rate = 3;
        }

        private ReplayBoolData GetCurrentStatus()
        {
            // activeInHierarchy is false whenever any parent is inactive, not only when this
            // object is.
            return new ReplayBoolData(gameObject.activeInHierarchy);
        }
    }
}
