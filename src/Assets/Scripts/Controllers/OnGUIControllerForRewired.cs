/*
 * Holds axis and button values pushed in from code and replays them onto a Rewired custom
 * controller. SetAxis and SetButton store the latest value for each element. GetInputsFromHardware
 * writes every stored value by element name, and EnableGetInputs attaches that pass to
 * ReInput.InputSourceUpdateEvent.
 */
using System.Collections.Generic;
using Rewired;

public class OnGUIControllerForRewired : CustomControllerForRewired
{
    private static OnGUIControllerForRewired instance;
    public static OnGUIControllerForRewired Instance => instance;
    
    private readonly Dictionary<ControllerElementIdentifier, float> currentAxisStatus = 
        new Dictionary<ControllerElementIdentifier, float>();
    private readonly Dictionary<ControllerElementIdentifier, bool> currentButtonsStatus = 
        new Dictionary<ControllerElementIdentifier, bool>();

    public override void Initialize() {
        // The last instance initialised becomes the one returned by Instance.
        instance = this;
    }

    public void SetAction(InputAction action, float value) {
    }

    public void SetAction(InputAction action, bool value) {
    }

    public void SetAxis(ControllerElementIdentifier axis, float value) {
        currentAxisStatus[axis] = value;
    }

    /// <summary>
    /// Values persist: a button stays pressed on every pass until it is set false or cleared.
    /// </summary>
    public void SetButton(ControllerElementIdentifier button, bool value) {
        currentButtonsStatus[button] = value;
    }

    public override void GetInputsFromHardware() {
        foreach (KeyValuePair<ControllerElementIdentifier,float> kvp in currentAxisStatus) {
            rewiredController.SetAxisValue(kvp.Key.name, kvp.Value);
        }
        
        foreach (KeyValuePair<ControllerElementIdentifier, bool> kvp in currentButtonsStatus) {
            rewiredController.SetButtonValue(kvp.Key.name, kvp.Value);
        }
    }

    public void EnableGetInputs(bool enabled) {
        // Each call with true adds another subscription, so two such calls replay the values twice
        // per update.
        if (enabled) ReInput.InputSourceUpdateEvent += GetInputsFromHardware;
        else ReInput.InputSourceUpdateEvent -= GetInputsFromHardware;
    }

    public void UpdateController(CustomController controller) {
        currentAxisStatus.Clear();
        // Stored values are dropped, so nothing set for the previous controller is replayed on the
        // new one.
        currentButtonsStatus.Clear();
        rewiredController = controller;
    }

    public CustomController GetCurrentController() {
        return rewiredController;
    }

    public override void Dispose() {
        currentAxisStatus.Clear();
        currentButtonsStatus.Clear();
    }


    public override string GetControllerName() {
        return "OnGUI";
    }
}
