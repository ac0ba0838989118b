/// <summary>
/// Replaces the analog BladeRotation axis with separate left and right rotation buttons.
/// </summary>
public class CATD6EvrinoBabelControllerForRewired : CATD6BabelControllerForRewired
{
    protected override void SetBladeRotation()
    {
        SetButton("BladeRotLeft", BabelSignal.BladeRotLeft);
        SetButton("BladeRotRight", BabelSignal.BladeRotRight);
    }
}
