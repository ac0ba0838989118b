namespace TellaDor.Services
{
    /// <summary>What a layer of a logic camera draws: the environment, the global overlays, or the passengers' cabin.</summary>
    public enum LOGIC_CAMERA_LAYER_TYPE
    {
        LAYER_ENVIRONMENT,
        LAYER_GLOBAL,
        LAYER_PASSENGER
    }
}
