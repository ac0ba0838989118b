/*
 * Records the pair of security and efficiency point totals from the injected infraction service.
 * The first recorded frame snapshots both totals; after that, a frame is written only when the
 * service has reported new points since the last write. Each entry is two ints, which the points
 * player reads back in the same order.
 */
using TellaDor.Services.Infraction;
using TellaDor.Services.Replay.DataTypes;
using Zenject;

namespace TellaDor.Services.Replay
{
    public class ReplayInfractionPointsRecorder : ReplayBaseRecorder
    {
        [Inject]
        IInfractionService infractionService;

        private ReplayMultipleIntData points;
        /// <summary>
        /// Set by the service callback and cleared in DoRecord, so a change during rate-skipped
        /// frames is kept until the next eligible frame writes the latest values.
        /// </summary>
        private bool changed;

        public override RecorderID ID => RecorderID.INFRACTION_POINTS;

        protected override void Init()
        {
            infractionService.SubscribeInfractionPoints(OnInfractionPoints);
        }

        protected override void Dispose()
        {
            infractionService.UnSubscribeInfractionPoints(OnInfractionPoints);
        }

        protected override void WriteDefaultData()
        {
        }

        protected override bool HasToRecord()
        {
            // The first frame has the points that the exercise starts with (the service sets them once the load completes)
            if (FirstFrame)
            {
                points = new ReplayMultipleIntData(new[] { infractionService.SecurityCurrentPoints, infractionService.EfficiencyCurrentPoints });
            }
            return FirstFrame || changed;
        }

        protected override void DoRecord()
        {
            changed = false;
            points.Write(Writer);
        }

        public override bool ShouldAddRecorder()
        {
            // Added only when ObjectUtil.IsNotNull accepts the ReplayServicesDescriptor lookup on
            // this object and the service is not a DummyInfractionService.
            return ObjectUtil.IsNotNull(GetComponent<ReplayServicesDescriptor>()) && !(infractionService is DummyInfractionService);
        }

        private void OnInfractionPoints(InfractionPointsData data)
        {
            points = new ReplayMultipleIntData(new[] { data.CurrentSecurityPoints, data.CurrentEfficiencyPoints });
            changed = true;
        }
    }
}
