namespace TellaDor.Services.EnvironmentService.Shadow
{
    /// <summary>The shadows of the time of day, drawn farther inside tunnels.</summary>
    public interface IShadowManager
    {
        void ToggleTunnelDistance();
        void OutOfTunnel();
    }
}
