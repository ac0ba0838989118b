/*
 * Declares two parameterless calls for shadow handling, ToggleTunnelDistance and OutOfTunnel.
 */
namespace TellaDor.Services.EnvironmentService.Shadow
{
    public interface IShadowManager
    {
        void ToggleTunnelDistance();
        void OutOfTunnel();
    }
}
