/*
 * Records the normalized load value and the backhoe mode whenever the load value changes, or on
 * the first frame. SetValues copies both current values into cached fields and into the shared
 * data object; DoRecord wraps that object in a new ReplayAGXMultiLoadData and writes it. No header
 * is written, matching the player.
 */
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;
using Zenject;
using VehicleDynamics;

namespace TellaDor.Services.Replay
{
    public class ReplayMultiAGXLoadRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID
        {
            get { return RecorderID.MULTI_AGX_LOAD; }
        }

        ReplayAGXMultiLoadData replayAGXMultiLoadData = new ReplayAGXMultiLoadData();

        float loadValueNorm;
        BackhoeLoaderModeComponent.BackhoeModeType modeType;
        ILoad loadManager;
        BackhoeLoaderModeComponent backhoeLoaderModeComponent;

        

        protected override void Init()
        {
            // Found in this object or its children; SetValues reads both, so both must exist when
            // Init runs.
            loadManager = GetComponentInChildren<ILoad>();
            backhoeLoaderModeComponent = GetComponentInChildren<BackhoeLoaderModeComponent>();
            SetValues();

            // Built from the object SetValues just filled, so the first frame carries the values
            // sampled in Init.
            replayAGXMultiLoadData = new ReplayAGXMultiLoadData(replayAGXMultiLoadData);
        }

        private void SetValues()
        {
            loadValueNorm = loadManager.LoadValueNormalized;
            modeType = backhoeLoaderModeComponent.BackhoeMode;

            replayAGXMultiLoadData.LoadValue = loadValueNorm;
            replayAGXMultiLoadData.ModeType = modeType;
        }

        protected override void WriteDefaultData()
        {

        }

        protected override void Dispose()
        {
            base.Dispose();
        }

        protected override void DoRecord()
        {
            // Writes whatever SetValues last stored, which HasToRecord refreshes when the load
            // changes.
            replayAGXMultiLoadData = new ReplayAGXMultiLoadData(replayAGXMultiLoadData);
            replayAGXMultiLoadData.Write(Writer);
        }

        protected override bool HasToRecord()
        {
            return LoadValueChanged();
        }

        /// <summary>
        /// Only the load value is compared, so a mode change with an unchanged load does not
        /// produce a frame. On the first frame it returns true without refreshing, so the values
        /// from Init are written.
        /// </summary>
        private bool LoadValueChanged()
        {
            if (FirstFrame) return true;

            // Exact float comparison: any difference, even a tiny one, refreshes the cached values
            // and records a frame.
            if (loadManager.LoadValueNormalized != loadValueNorm)
            {
                SetValues();
                return true;
            }

            return false;
        }

        public override bool ShouldAddRecorder()
        {
            // The (bool) cast checks that the MultiLoadHandler exists; more than one shovel is
            // needed because the player addresses shovels 0 and 1.
            return (bool)GetComponent<MultiLoadHandler>() && GetComponent<ShovelDescriptor>().shovels.Length>1;
        }
        public override void DefaultConfiguration()
        {
            // Sets rate and reservation directly without calling the base configuration first.
            Rate = 15;
            MemoryReservationInKiloBytes = 6000;
        }
    }
}
