using Rewired;
using Zenject;

/// <summary>
/// A controller that adds to what another one reads: the decorated controller (bound as CustomControllerForRewired)
/// makes the Rewired controller and reads its source; the decorator takes over its input update, so that at every update
/// the decorated reading runs first (GetInputsFromHardware here) and what a subclass sets after it overrides it.
/// </summary>
public abstract class CustomControllerDecorator : CustomControllerForRewired
{
    [Inject]
    protected CustomControllerForRewired decoratedController;

    public override void Initialize()
    {
        decoratedController.Initialize();
        ReInput.InputSourceUpdateEvent -= decoratedController.GetInputsFromHardware;
        rewiredController = decoratedController.rewiredController;
        if (rewiredController != null)
            ReInput.InputSourceUpdateEvent += GetInputsFromHardware;
    }

    public override void Dispose()
    {
        ReInput.InputSourceUpdateEvent -= GetInputsFromHardware;
        decoratedController.Dispose();
        rewiredController = null;
    }

    public override void GetInputsFromHardware()
    {
        decoratedController.GetInputsFromHardware();
    }

    public override string GetControllerName()
    {
        return decoratedController.GetControllerName();
    }
}
