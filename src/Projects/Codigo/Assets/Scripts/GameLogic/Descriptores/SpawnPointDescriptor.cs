/// <summary>
/// Descriptor with no members beyond BaseDescriptor's validation.
/// </summary>
public class SpawnPointDescriptor : BaseDescriptor
{
}
