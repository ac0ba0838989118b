/*
 * Empty marker interface for descriptor types passed to InitializeComponent.
 */
namespace TellaDor.HUD
{
    public interface IHComponentDescriptor
    {
    }
}
