/*
 * Turns action events received over the network into one-pass button presses on a Rewired custom
 * controller. Initialize builds a lookup from action id to button element id, using the player's
 * custom map for this controller. It then hooks host start and stop, so message handlers are
 * registered and removed along with the host. ReceiveEvent marks an action as pressed. The next
 * GetInputsFromHardware pass writes every recorded action to its button and then resets all flags
 * to false, so each batch of events yields a press lasting one pass.
 */
using System.Collections.Generic;
using System.Linq;
using Rewired;
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using Zenject;

public class NetControllerForRewired : CustomControllerForRewired {
    /// <summary>
    /// Maps action id to a pressed flag. Entries are added by ReceiveEvent and reset to false after
    /// each pass, and stay until Dispose clears them.
    /// </summary>
    private readonly Dictionary<int, bool> currentStatus = new Dictionary<int, bool>();

    [Inject] private INetworkService netService;
    [Inject] private INetworkMessageService netMessageService;
    [Inject] private IInputService inputService;
    private Dictionary<int, int> actionIdToButtonElementIdDict;
    private NetworkMessageID networkMessageId;

    private CustomController NetCustomController => rewiredController;

    public override void Initialize() {
        base.Initialize();
        if (NetCustomController == null) { return; }
        InitMap();
        SubscribeToNet();
    }

    private void SubscribeToNet() {
        netService.OnHostStarted += SubscribeMessages;
        netService.OnHostStopped += UnsubscribeMessages;
        // If already connected, handlers are registered now instead of waiting for OnHostStarted.
        if (netService.IsConnected()) SubscribeMessages();
    }

    private void SubscribeMessages() {
        netMessageService.RegisterServerBroadcastOthers<PIEventNetMessage>(NetMessageType.PI_EVENT);
        // The handler id is kept so UnsubscribeMessages can remove this exact registration.
        networkMessageId = netMessageService.RegisterClientMessageHandler<PIEventNetMessage>(NetMessageType.PI_EVENT, ReceiveEvent);
    }

    private void UnsubscribeMessages() {
        netMessageService.UnRegisterClientMessageHandler(networkMessageId);
        netMessageService.UnRegisterServerMessageHandler(NetMessageType.PI_EVENT);
    }

    private void InitMap() {
        var map = GetMap(NetCustomController);
        actionIdToButtonElementIdDict = CreateActionIdToButtonElementIdDict(map);
    }

    private ControllerMap GetMap(CustomController controller) {
        return ReInput.players.GetPlayer(GetPlayerName()).controllers.maps.GetAllMaps(ControllerType.Custom)
            .FirstOrDefault(map => map.controllerId == controller.id);
    }
    
    private Dictionary<int,int> CreateActionIdToButtonElementIdDict(ControllerMap map) {
        var dict = new Dictionary<int, int>();
        foreach (ActionElementMap aem in map.ButtonMaps) {
            // If several button maps share an action id, the last one wins.
            dict[aem.actionId] = aem.elementIdentifierId;
        }
        return dict;
    }

    private void ReceiveEvent(UnityEngine.Networking.MessageBase netMsg) {
        var piEventMsg = netMsg as PIEventNetMessage;
        // Several events for the same action before the next pass collapse into a single press.
        currentStatus[piEventMsg.actionId] = true;
    }

    public override void Dispose() {
        base.Dispose();
        currentStatus.Clear();
    }

    public override void GetInputsFromHardware() {
        foreach (KeyValuePair<int,bool> kvp in currentStatus) {
            int actionId = kvp.Key;
            bool isPressed = kvp.Value;
            // Actions with no mapped button are skipped.
            if (!actionIdToButtonElementIdDict.TryGetValue(actionId, out int buttonId)) continue;
            NetCustomController.SetButtonValueById(buttonId,isPressed);
        }

        // Reset after writing, so a press lasts only until the next pass unless another event
        // arrives.
        CollectionUtils.SetValueToAll(currentStatus, false);
    }

    public override string GetControllerName() {
        return "Net";
    }
}
