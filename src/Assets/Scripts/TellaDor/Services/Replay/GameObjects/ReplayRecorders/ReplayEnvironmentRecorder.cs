/*
 * Records environment configuration changes as a queue of presets. WriteDefaultData enqueues the
 * current configuration instead of writing it, and each OnEnvConfiguration event enqueues another.
 * HasToRecord stays true while the queue is non-empty and each DoRecord writes one preset, so
 * several changes in one step are written over successive recording steps in arrival order.
 */
using System.Collections.Generic;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.Replay.DataTypes;
using Zenject;

namespace TellaDor.Services.Replay
{
    public class ReplayEnvironmentRecorder: ReplayBaseRecorder
    {
        [Inject]
        IEnvironmentService environmentService;

        private Queue<ReplayEnvironmentData> presetsToSave = new Queue<ReplayEnvironmentData>();

        private ReplayEnvironmentData data;

        public override RecorderID ID => RecorderID.ENVIRONMENT;

        protected override void WriteDefaultData()
        {
            data = new ReplayEnvironmentData(environmentService.EnvironmentConfig);
            presetsToSave.Enqueue(data);
        }

        protected override void Init()
        {
            // The subscription taken here is removed in Dispose; the two must stay paired.
            environmentService.OnEnvConfiguration += OnEnvironmentConfiguration;
        }

        protected override void Dispose()
        {
            environmentService.OnEnvConfiguration -= OnEnvironmentConfiguration;
        }

        protected override void DoRecord()
        {
            presetsToSave.Dequeue().Write(Writer);
        }

        protected override bool HasToRecord()
        {
            return presetsToSave.Count > 0;
        }

        public override bool ShouldAddRecorder()
        {
            // Added only on the object carrying ReplayServicesDescriptor, and not when the service
            // is a DebugEnvironmentService.
            return ObjectUtil.IsNotNull(GetComponent<ReplayServicesDescriptor>()) && !(environmentService is DebugEnvironmentService);
        }

        private void OnEnvironmentConfiguration(IEnvironmentConfiguration environmentConfiguration)
        {
            ReplayEnvironmentData config = new ReplayEnvironmentData(environmentConfiguration);
            presetsToSave.Enqueue(config);
            data = config;
        }
    }
}
