/*
 * Client-side infraction service fed by network messages. Initialization reads the display flag
 * from configuration and registers handlers for infraction events, max-points responses and points
 * events. It then asks the server for the maximum points and reports ready. Incoming messages
 * become InfractionEventData or InfractionPointsData and go to subscribers through private events,
 * reachable only through the Subscribe and UnSubscribe methods. FinalizeInScene unregisters the
 * handlers by the ids saved during initialization, so it must follow InitializeInScene.
 */
using System;
using System.Collections.Generic;
using TellaDor.Configuration;
using TellaDor.Services.Network.Messages;
using TellaDor.Services.Orchestrator.Plugins;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class PIInfractionService : AbstractService,
                                       IInfractionService,
                                       ISceneService
    {
        #region Injectables

        [Inject] private IConfiguration          _configuration = null;
        [Inject] private INetworkMessageService _netService    = null;

        #endregion

        private bool              _displayInfractions;
        /// <summary>
        /// Handler ids returned at registration; FinalizeInScene needs all three to unregister.
        /// </summary>
        private NetworkMessageID  _networkMessageId;
        private NetworkMessageID  _infractionMaxPointsMessageId;
        private NetworkMessageID  _networkMessageId1;
        private event Action<InfractionEventData>  OnAnyInfraction;
        private event Action<InfractionPointsData>  OnInfractionPoints;

        public override event ServiceReady                OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        #region Methods

        public int SecurityMaxPoints { get; set; }
        public int EfficiencyMaxPoints { get; set; }

        /// <summary>
        /// Get-only and never assigned in this class, so both current-point properties stay 0;
        /// received points are only forwarded to subscribers.
        /// </summary>
        public int SecurityCurrentPoints { get; }
        public int EfficiencyCurrentPoints { get; }

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // When CheckInstance reports an existing instance, this raises the failure event and
            // returns before any handler is registered.
            if (CheckInstance())
            {
                OnServiceFailed?.Invoke(this,
                                        ServiceInitializationError.ALREADY_INITIALIZED,
                                        ServiceErrorLevel.ERROR,
                                        String.Format(SERVICE_INITIALIZED_TWICE_ERRMSG, ServiceName));
                return;
            }
            _configuration.TryGetValue("Product_InfractionsNotification", out _displayInfractions);
            _networkMessageId = _netService.RegisterClientMessageHandler<InfractionNetMessage>( NetMessageType.INFRACTION_EVENT, OnNotifyInfraction);
            // Registers the request message type before it is sent below.
            _netService.RegisterServerBroadcastOthers<EmptyNetMessage>( NetMessageType.INFRACTION_MAXPOINTS_REQUEST);
            _infractionMaxPointsMessageId = _netService.RegisterClientMessageHandler<InfractionPointsNetMessage>(NetMessageType.INFRACTION_MAXPOINTS_RESPONSE, ReceiveInfractionMaxPointsSync);
            _networkMessageId1 = _netService.RegisterClientMessageHandler<InfractionPointsNetMessage>( NetMessageType.INFRACTION_POINTS_EVENT, OnNotifyInfractionPoints);
            // The answer arrives later in ReceiveInfractionMaxPointsSync; until then the max
            // points keep their default unless set through the public setters.
            _netService.ClientSendMessageToServer(NetMessageType.INFRACTION_MAXPOINTS_REQUEST, new EmptyNetMessage());
            NotifyIsReady();
        }

        public void FinalizeInScene()
        {
            _netService.UnRegisterClientMessageHandler(_networkMessageId);
            _netService.UnRegisterClientMessageHandler(_infractionMaxPointsMessageId);
            _netService.UnRegisterClientMessageHandler(_networkMessageId1);
        }

        void OnNotifyInfraction(BaseNetMessage message)
        {
            InfractionNetMessage netMsg = message as InfractionNetMessage;
            // Raw ids from the message are cast straight to the InfractionId and Category enums.
            var infractionEventData = new InfractionEventData((InfractionId)netMsg.Data.infractionId, (Category)netMsg.Data.categoryId, -1, netMsg.Data.locution, netMsg.Data.time, netMsg.Data.points);  

            if (ObjectUtil.IsNotNull(OnAnyInfraction))
            {
                OnAnyInfraction(infractionEventData);
            }
        }
        void OnNotifyInfractionPoints(BaseNetMessage message)
        {
            InfractionPointsNetMessage netMsg = message as InfractionPointsNetMessage;
            // Points are forwarded as received and are not stored on this service.
            var infractionPointsData = new InfractionPointsData(netMsg.SecurityPoints, netMsg.EfficiencyPoints);

            if (ObjectUtil.IsNotNull(OnInfractionPoints))
            {
                OnInfractionPoints(infractionPointsData);
            }
        }

        private void NotifyIsReady()
        {
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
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
            OnAnyInfraction    -= callback;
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

        /// <summary>
        /// Returns a new empty list on each call; no infractions are kept here.
        /// </summary>
        public List<InfractionEventData> GetInfractionList()
        {
            return new List<InfractionEventData>();
        }

        private void ReceiveInfractionMaxPointsSync(BaseNetMessage netmsg)
        {
            // Direct cast, so a message of another type throws here instead of yielding null.
            var infractionPointsNetMessage = (InfractionPointsNetMessage)netmsg;
            EfficiencyMaxPoints = infractionPointsNetMessage.EfficiencyPoints;
            SecurityMaxPoints = infractionPointsNetMessage.SecurityPoints;
        }
        #endregion

        public PIInfractionService(ServiceHelper serviceHelper) : base(serviceHelper) { }
    }
}
