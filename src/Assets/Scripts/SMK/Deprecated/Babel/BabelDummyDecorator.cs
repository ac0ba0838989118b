/// <summary>
/// Runs the wrapped input read, then always reports DPadUp as pressed.
/// </summary>
public class BabelDummyDecorator : CustomControllerDecorator
{
    public override void GetInputsFromHardware()
    {
        base.GetInputsFromHardware();
        rewiredController.SetButtonValue("DPadUp", true);
    }
}
