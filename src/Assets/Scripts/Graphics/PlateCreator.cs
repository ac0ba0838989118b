/// <summary>
/// Creator that delegates both choice and display to the plate descriptor's variant methods.
/// </summary>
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
