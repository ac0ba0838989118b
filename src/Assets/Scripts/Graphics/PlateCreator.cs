/// <summary>Shows on every plate pivot the same variant of plate, one chosen at random in the simulation.</summary>
public class PlateCreator : DescriptorCreator<PlateDescriptor>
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
