/*
 * Plays a forklift movement sound while the fork moves and stops it when the motion ends. The fork
 * component is looked up directly in InitManager, so the main vehicle must already exist at that
 * point. The movement reported when motion starts picks the event through a lookup table.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using TellaDor.Utils.Debugging;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class ForkAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService vehicleService;
        [Inject] private IContextService context;
        /// <summary>
        /// Filled by InitDictionary; a movement without an entry makes the lookup in UpdateManager
        /// throw KeyNotFoundException.
        /// </summary>
        private Dictionary<Movement, AudioID> movementToAudio = new Dictionary<Movement, AudioID>();
        private IFork forklift;
        private PlayingAudioId forkAudio;

        protected override void InitManager()
        {
            forklift = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IFork>();
            InitDictionary();
        }

        private void InitDictionary()
        {
            movementToAudio.Add(Movement.DOWN, AudioConstants.Event.Fork_Movement_DOWN);
            movementToAudio.Add(Movement.UP, AudioConstants.Event.Fork_Movement_UP);
            movementToAudio.Add(Movement.L, AudioConstants.Event.Fork_Movement_L);
            movementToAudio.Add(Movement.R, AudioConstants.Event.Fork_Movement_R);
            movementToAudio.Add(Movement.PITCH_DOWN, AudioConstants.Event.Fork_Movement_Pitch_UP);
            movementToAudio.Add(Movement.PITCH_UP, AudioConstants.Event.Fork_Movement_Pitch_DOWN);
        }

        protected override void UpdateManager()
        {
            if (forklift.IsMoving())
            {
                // The sound is chosen once, when movement starts; a change of direction while the
                // fork keeps moving keeps the first sound.
                if (forkAudio.IsNull())
                {
                    forkAudio = PlayEvent(movementToAudio[forklift.GetMovement()], vehicleService.MainVehicle.Model3D);
                }
            }
            else
            {
                StopEvent(ref forkAudio, true);
            }
        }

        protected override void FinalizeManager()
        {
            StopEvent(ref forkAudio, true);
            movementToAudio.Clear();
            movementToAudio = null;
        }
    }
}
