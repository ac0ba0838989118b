/// <summary>Shows on every wheel pivot the same variant of wheel, one chosen at random in the simulation.</summary>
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
