/*
 * Records infraction events from the injected service, queuing them as they arrive and writing at
 * most one per recorded frame; at rate 1, two events queued before frame 10 land on frames 10 and
 * 11. The first frame always writes an entry, a null one if the queue is empty, which the player
 * skips.
 */
using System.Collections.Generic;
using TellaDor.Services.Infraction;
using TellaDor.Services.Replay.DataTypes;
using Zenject;

namespace TellaDor.Services.Replay
{
    public class ReplayInfractionRecorder : ReplayBaseRecorder
    {
        [Inject]
        IInfractionService infractionService;

        private readonly Queue<InfractionEventData> infractions = new Queue<InfractionEventData>();

        public override RecorderID ID => RecorderID.INFRACTION;

        protected override void Init()
        {
            // Unsubscribing passes the same method group, which builds an equal delegate.
            infractionService.SubscribeAnyInfraction(infractions.Enqueue);
        }

        protected override void Dispose()
        {
            infractionService.UnSubscribeAnyInfraction(infractions.Enqueue);
        }

        protected override void WriteDefaultData()
        {
        }

        protected override bool HasToRecord()
        {
            return FirstFrame || infractions.Count > 0;
        }

        protected override void DoRecord()
        {
            new ReplayInfractionData(infractions.Count > 0 ? infractions.Dequeue() : null).Write(Writer);
        }

        public override bool ShouldAddRecorder()
        {
            return ObjectUtil.IsNotNull(GetComponent<ReplayServicesDescriptor>()) && !(infractionService is DummyInfractionService);
        }
    }
}
