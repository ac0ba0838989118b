/*
 * Records and replays the moment a crossing entity stops. The recorder writes false on the first
 * frame, then writes true once, on the first frame where CrossingEntityMovement.Stop is seen, and
 * never writes again. The player calls StopAnimation on frames whose data is true. No default data
 * is written or read.
 */
namespace TellaDor.Services.Replay
{
    using TellaDor.Services.Replay.DataTypes;

    using System.IO;
    using Zenject;
    using UnityEngine;

    using SmokyData;

    public class ReplayCrossingEntityPlayer : ReplayBasePlayer<ReplayBoolData>
    {
        [Inject]
        ISceneReplayService replayService;

        private CrossingEntityMovement crossingEntityMovement;
        ReplayBoolData data;

        public override void InitPlayer()
        {
            crossingEntityMovement = GetComponent<CrossingEntityMovement>();
            // Only a starting value; Play replaces it with the recorded data.
            data = new ReplayBoolData();
        }


        public override void LoadDefaultData(BinaryReader reader)
        {

        }

        public override void Play(int index)
        {
            data = RecordData.Get(index);
            if (data.Status)
            {
                crossingEntityMovement.StopAnimation();
            }
        }


    }

    public class ReplayCrossingEntityRecorder : ReplayBaseRecorder
    {
        CrossingEntityMovement crossingEntityMovement;
        bool stop = false;

        ReplayBoolData data;
        ReplayBoolData nextData;

        public override RecorderID ID
        {
            get
            {
                return RecorderID.CROSSING_ENTITY_ANIMATOR;
            }
        }
        protected override void Init()
        {
            crossingEntityMovement = GetComponent<CrossingEntityMovement>();
            data = new ReplayBoolData(false);
            nextData = new ReplayBoolData(false);
        }

        protected override void WriteDefaultData()
        {
        }

        protected override void DoRecord()
        {
            // Writes whatever HasToRecord prepared: false on the first frame, true on the stop
            // frame.
            data = nextData;
            data.Write(Writer);
        }

        protected override bool HasToRecord()
        {
            if (FirstFrame)
            {
                return FirstFrame;
            }

            // The stop flag makes this one-shot, so later frames with Stop still set write
            // nothing.
            if (!stop && crossingEntityMovement.Stop)
            {
                nextData = new ReplayBoolData(true);
                stop = true;
                return true;
            }
            return false;
        }

        public override bool ShouldAddRecorder()
        {
            bool should = ObjectUtil.IsNotNull(GetComponent<CrossingEntityMovement>());
            return should;
        }

        

    }
}
