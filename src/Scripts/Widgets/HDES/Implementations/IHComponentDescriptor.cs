namespace TellaDor.HUD
{
    /// <summary>The view of a HUD component: the widgets (images, texts, needles) that its component fills in.</summary>
    public interface IHComponentDescriptor
    {
    }
}
