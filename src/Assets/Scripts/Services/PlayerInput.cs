namespace TellaDor.Services
{
    // The input players of the simulator; a player's name is its ToString().
    public enum PlayerInput
    {
        Automotive,
        AutomotiveSB,
        EventsSIM,
        EventsSIMSB,
        OnlyBabel,
        OnlyBabelSB,
        Military,
        OnlyBabelMilitary
    }
}
