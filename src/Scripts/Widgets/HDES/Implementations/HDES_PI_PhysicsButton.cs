namespace TellaDor.HUD
{
    /// <summary>A button of the instructor's collisions: whether it turns the physics of the collisions on or off.</summary>
    public class HDES_PI_PhysicsButton : AbstractHComponentDescriptor
    {
        public bool activatePhysics;
    }
}
