/// <summary>Marks a place of the scenery where the trainee's machine can be placed: its transform is the machine's position and rotation.</summary>
public class SpawnPointDescriptor : BaseDescriptor
{
}
