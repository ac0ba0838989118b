/*
 * Parents this object under the replayed graphic vehicle whose instance ID matches the one stored
 * in the recording. LoadDefaultData reads the ID and attaches at once if the replay service
 * already has graphic vehicles. Otherwise it subscribes to the service's event and attaches when
 * the event fires. Play does nothing per frame.
 */
using System.IO;
using TellaDor.Services.Registry;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Replay
{
    public class ReplayAttachToGraphicVehiclePlayer : ReplayBasePlayer<ReplayEmptyData>
    {
        [Inject]
        private ISceneReplayService _replayService;
        private int _vehicleId;

        public override void InitPlayer()
        {

        }

        public override void LoadDefaultData(BinaryReader reader)
        {
            _vehicleId = reader.ReadInt32();

            GraphicVehicleReady();
        }

        private void GraphicVehicleReady()
        {
            // A null vehicle list means the graphic vehicles are not available yet, so attaching
            // is deferred to the event.
            if (ObjectUtil.IsNull(_replayService.GraphicVehicles))
            {
                _replayService.OnGraphicVehicleReplay += OnGraphicVehicleReplay;
                return;
            }

            AttachToGraphicVehicle();
        }

        private void OnGraphicVehicleReplay()
        {
            // Unsubscribes first, so one subscription leads to at most one attach.
            _replayService.OnGraphicVehicleReplay -= OnGraphicVehicleReplay;
            AttachToGraphicVehicle();
        }

        private void AttachToGraphicVehicle()
        {
            // Every candidate is expected to carry a RegistrableIdentity; Find returns the first
            // one whose InstanceID equals the stored ID.
            GameObject _graphicVehicle = _replayService.GraphicVehicles.Find(
                s => s.GetComponent<RegistrableIdentity>().InstanceID.Equals(_vehicleId));
            
            // If there is no match, this object stays where it is.
            if (ObjectUtil.IsNull(_graphicVehicle))
            {
                return;
            }

            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(_graphicVehicle.transform, transform);
        }

        protected override void DoDestroy()
        {
            
        }

        public override void Play(int index)
        {
            return;
        }
    }
}
