/*
 * Records which of a load handler's sand mounds is active, as an index, so ReplayDumperLoadPlayer
 * can show the same mound. HasToRecord calls SandPlanesChanged, which both detects a change and
 * updates sandPlaneIndex, so DoRecord writes the value that detection just stored; -2 marks the
 * state where no mound is active.
 */
using TellaDor.Services.Replay.DataTypes;
using VehicleDynamics;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    public class ReplayDumperLoadRecorder : ReplayBaseRecorder
    {
        int sandPlaneIndex;
        int previousSandPlaneIndex;
        ReplayIntData data;
        LoadHandler loadHandler;

        public override RecorderID ID => RecorderID.DUMPER_BUCKET_LOAD;

        protected override void Init()
        {
            loadHandler = GetComponent<LoadHandler>();

            // If no mound is active at Init, both indexes keep their default of 0.
            for (int i = 0; i < loadHandler.sandMounds.Length; i++)
            {
                if (loadHandler.sandMounds[i].activeInHierarchy)
                {
                    sandPlaneIndex = i;
                    previousSandPlaneIndex = i;
                    break;
                }
            }

            data = new ReplayIntData(sandPlaneIndex);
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
            data = new ReplayIntData(sandPlaneIndex);
            data.Write(Writer);
        }

        protected override bool HasToRecord()
        {
            return SandPlanesChanged() || FirstFrame;
        }

        private bool SandPlanesChanged()
        {
            // Example: with mounds [A, B, C] and previous index 0, activating B makes this return
            // true with index 1; later deactivating all of them records -2 once, and further
            // frames with none active return false.
            for (int i = 0; i < loadHandler.sandMounds.Length; i++)
            {
                if (loadHandler.sandMounds[i].activeInHierarchy && i != previousSandPlaneIndex)
                {
                    sandPlaneIndex = i;
                    previousSandPlaneIndex = i;
                    return true;
                }
            }

            // This check uses activeSelf while the loop above uses activeInHierarchy, so a mound
            // active on itself but hidden by a parent returns false without recording.
            foreach (GameObject sandMound in loadHandler.sandMounds)
            {
                if (sandMound.activeSelf)
                {
                    return false;
                }
            }

            if (sandPlaneIndex == -2)
            {
                return false;
            }

            sandPlaneIndex = -2;
            previousSandPlaneIndex = -2;
            return true;
        }

        public override bool ShouldAddRecorder()
        {
            return GetComponent<LoadHandler>() && !GetComponent<ShovelDescriptor>();
        }

        public override void DefaultConfiguration()
        {
            Rate = 15;
            MemoryReservationInKiloBytes = 6000;
        }
    }
}
