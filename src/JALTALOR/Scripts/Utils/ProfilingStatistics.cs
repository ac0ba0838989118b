/*
 * Shows or hides the attached FPS counter on a button press. The input service is injected, and
 * the toggle is subscribed to the configured action only once that service reports ready. Enabling
 * starts the counter disabled, and disabling unsubscribes the toggle.
 */
using CodeStage.AdvancedFPSCounter;
using TellaDor.Services;
using UnityEngine;
using Zenject;

[RequireComponent(typeof(AFPSCounter))]
public class ProfilingStatistics: MonoBehaviour
{ 
    IInputService input;
    AFPSCounter fpsCounter;

    [SerializeField]
    [Rewired.ActionIdProperty(typeof(RewiredActions))]
    int showWindowAction = 219;

    [Inject]
    void Inject(IInputService i)
    {
        input = i;
        input.OnServiceReady += OnInputReady;
    }

    void OnInputReady(IService service)
    {
        // Unhooks itself so the button subscription is made only once.
        input.OnServiceReady -= OnInputReady;
        input.SubscribeButtonPressed(ChangeMode, showWindowAction);
    }

    private void OnEnable()
    {
        fpsCounter = GetComponent<AFPSCounter>();
        fpsCounter.OperationMode = OperationMode.Disabled;
    }

    void ChangeMode(InputEventData obj)
    {
        // Modes other than Disabled and Normal are left unchanged.
        switch (fpsCounter.OperationMode)
        {
            case OperationMode.Disabled: fpsCounter.OperationMode = OperationMode.Normal; break; 
            case OperationMode.Normal: fpsCounter.OperationMode = OperationMode.Disabled; break;
        }
    }

    private void OnDisable()
    {
        if(input != null)
            input.UnsubscribeButtonPressed(ChangeMode, showWindowAction);
    }
}
