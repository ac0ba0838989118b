namespace TellaDor.Services
{
    /// <summary>The fleet of simulators this one belongs to; the Algoryx plugin is given it, and nothing in the project asks it anything.</summary>
    public interface ISimFleetService
    {
    }
}
