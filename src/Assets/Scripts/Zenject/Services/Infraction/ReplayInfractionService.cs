/*
 * Replay-time infraction service that takes its data from ReplayInfractionPlayer and
 * ReplayInfractionPointsPlayer objects in the scene instead of the network. Initialization copies
 * the recorded infraction list, subscribes to both players' events and relays them to this
 * service's subscribers. Points events also update the current-point properties. Either player may
 * be absent, in which case its part is skipped. OnExerciseEndInScene unsubscribes from the
 * players, and FinalizeInScene releases the list.
 */
using TellaDor.Configuration;
using System;
using System.Collections.Generic;
using TellaDor.Services.Replay;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class ReplayInfractionService : MonoService, IInfractionService
    {
        #region Injectables

        [Inject] private IConfiguration _configuration = null;

        #endregion

        private bool                 _displayInfractions;
        /// <summary>
        /// Filled once from the replay player; events relayed later are not appended.
        /// </summary>
        private List<InfractionEventData> _infractionEventDataList = new List<InfractionEventData>();
        private event Action<InfractionEventData>  OnAnyInfraction;
        private event Action<InfractionPointsData>  OnInfractionPoints;

        private ReplayInfractionPlayer      _replayInfractionPlayer;
        private ReplayInfractionPointsPlayer  _replayInfractionPointsPlayer;

        public override event ServiceReady                OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        #region Methods

        public int SecurityMaxPoints { get; set; }
        public int EfficiencyMaxPoints { get; set; }
        public int SecurityCurrentPoints { get; private set; }
        public int EfficiencyCurrentPoints { get; private set; }

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            if (CheckInstance())
            {
                OnServiceFailed?.Invoke(this,
                                        ServiceInitializationError.ALREADY_INITIALIZED,
                                        ServiceErrorLevel.ERROR,
                                        String.Format("Service {0} has been instanced twice", ServiceName));
                return;
            }
            _configuration.TryGetValue("Product_InfractionsNotification", out _displayInfractions);
            InitInfractionList();
            InitInfractionPoints();
            NotifyIsReady();
        }


        private void NotifyIsReady()
        {
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public void FinalizeInScene()
        {
            _infractionEventDataList.Clear();
            // After this the list is null, so InitInfractionList and GetInfractionList need a
            // fresh instance of the service.
            _infractionEventDataList = null;
        }

        public void InitInfractionList()
        {
            // Without a replay player the list stays empty and no infraction events are relayed.
            _replayInfractionPlayer = FindObjectOfType<ReplayInfractionPlayer>();
            if (_replayInfractionPlayer == null)
            {
                return;
            }

            // Snapshot of what the player holds at initialization time.
            _infractionEventDataList.AddRange(_replayInfractionPlayer.InfractionEventDataList);
            _replayInfractionPlayer.OnAnyInfraction += ReplayInfractionPlayerOnAnyInfraction;
        }

        private void InitInfractionPoints()
        {
            _replayInfractionPointsPlayer = FindObjectOfType<ReplayInfractionPointsPlayer>();
            if (_replayInfractionPointsPlayer == null)
            {
                return;
            }

            _replayInfractionPointsPlayer.OnInfractionPoints += ReplayInfractionPlayerOnInfractionPoints;
        }

        private void ReplayInfractionPlayerOnAnyInfraction(InfractionEventData infractionEventData)
        {
            OnAnyInfraction?.Invoke(infractionEventData);
        }

        private void ReplayInfractionPlayerOnInfractionPoints(InfractionPointsData infractionPointsData)
        {
            // Stores the values first, then emits a fresh object built from the stored properties.
            SecurityCurrentPoints = infractionPointsData.CurrentSecurityPoints;
            EfficiencyCurrentPoints = infractionPointsData.CurrentEfficiencyPoints;
            OnInfractionPoints?.Invoke(new InfractionPointsData(SecurityCurrentPoints, EfficiencyCurrentPoints));
        }

        public List<InfractionEventData> GetInfractionList()
        {
            // Returns a copy, so callers cannot change the service's own list.
            return new List<InfractionEventData>(_infractionEventDataList);
        }

        /// <summary>
        /// Fixed result for every category.
        /// </summary>
        public int Count(Category category)
        {
            return -1;
        }

        public void SubscribeAnyInfraction(Action<InfractionEventData> callback)
        {
            OnAnyInfraction += callback;
        }

        public void UnSubscribeAnyInfraction(Action<InfractionEventData> callback)
        {
            OnAnyInfraction -= callback;
        }

        public void SubscribeInfractionPoints(Action<InfractionPointsData> onInfractionPoints)
        {
            OnInfractionPoints += onInfractionPoints;
        }

        public void UnSubscribeInfractionPoints(Action<InfractionPointsData> onInfractionPoints)
        {
            OnInfractionPoints -= onInfractionPoints;
        }

        public void OnExerciseEndInScene()
        {
            IsServiceReady = false;
            // Null checks mirror the optional lookups in initialization.
            if (_replayInfractionPlayer != null)
            {
                _replayInfractionPlayer.OnAnyInfraction -= ReplayInfractionPlayerOnAnyInfraction;
            }
            if (_replayInfractionPointsPlayer != null)
            {
                _replayInfractionPointsPlayer.OnInfractionPoints -= ReplayInfractionPlayerOnInfractionPoints;
            }
        }

        /// <summary>
        /// Fixed result for every id.
        /// </summary>
        public int Count(InfractionId id)
        {
            return 0;
        }

        public void SetDisplayInfractions(bool display)
        {
            _displayInfractions = display;
        }

        public bool GetDisplayInfractions()
        {
            return _displayInfractions;
        }

        #endregion
    }
}
