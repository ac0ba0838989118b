/// <summary>
/// Creator that delegates choice and display to the wheel pivot descriptor's variant methods.
/// </summary>
public class WheelPivotCreator : DescriptorCreator<WheelsPivotDescriptor>
{
    protected override void Choose()
    {
        Descriptor.ChooseVariant();
    }

    public override void SetSettings()
    {
        Descriptor.ShowVariants();
    }
}
