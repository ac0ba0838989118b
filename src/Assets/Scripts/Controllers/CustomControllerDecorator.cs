/*
 * Wraps an injected CustomControllerForRewired, reusing its Rewired controller while taking over
 * its InputSourceUpdateEvent subscription. The base overrides just forward, so a subclass
 * overriding GetInputsFromHardware decides when the wrapped controller reads its hardware.
 */
using Rewired;
using Zenject;

public abstract class CustomControllerDecorator : CustomControllerForRewired
{
    [Inject]
    protected CustomControllerForRewired decoratedController;

    public override void Initialize()
    {
        decoratedController.Initialize();
        // Without this swap both handlers would stay subscribed, and the wrapped controller would
        // read hardware twice per update.
        ReInput.InputSourceUpdateEvent -= decoratedController.GetInputsFromHardware;
        rewiredController = decoratedController.rewiredController;
        if (rewiredController != null)
            ReInput.InputSourceUpdateEvent += GetInputsFromHardware;
    }

    public override void Dispose()
    {
        ReInput.InputSourceUpdateEvent -= GetInputsFromHardware;
        // The wrapped Dispose destroys the shared Rewired controller, so here the reference is
        // only cleared.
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
