/*
 * Replays the load shown in a backhoe loader's shovels from recorded load values and modes. The
 * mode picks the target: front drives the first shovel, back drives the second, and init hides
 * every sand mount. Any other mode leaves the scene unchanged.
 */
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;
using Zenject;
using VehicleDynamics;
using TellaDor.Util.Extensions;

namespace TellaDor.Services.Replay
{
    public class ReplayMultiAGXLoadPlayer : ReplayBasePlayer<ReplayAGXMultiLoadData>
    {
        MultiLoadHandler multiLoadHandler;

        ShovelDescriptor shovelDescriptor;

        /// <summary>
        /// Both components come from this object, and Play needs them.
        /// </summary>
        public override void InitPlayer()
        {
            shovelDescriptor = GetComponent<ShovelDescriptor>();
            multiLoadHandler = GetComponent<MultiLoadHandler>();
        }

        public override void LoadDefaultData(System.IO.BinaryReader reader)
        {
        }

        public override void Play(int index)
        {
            ReplayAGXMultiLoadData value = RecordData.Get(index);

            if (value.ModeType == BackhoeLoaderModeComponent.BackhoeModeType.front)
            {
                // Front mode uses index 0 and back mode uses index 1, so the descriptor must have
                // at least two shovels, which the recorder's ShouldAddRecorder requires.
                multiLoadHandler.SetSandMount(shovelDescriptor.shovels[0],value.LoadValue);
            }
            else if (value.ModeType == BackhoeLoaderModeComponent.BackhoeModeType.back)
            {
                multiLoadHandler.SetSandMount(shovelDescriptor.shovels[1], value.LoadValue);
            }
            else if (value.ModeType == BackhoeLoaderModeComponent.BackhoeModeType.init)
            {
                multiLoadHandler.HideAllSandMounts(shovelDescriptor);
            }
        }
    }
}
