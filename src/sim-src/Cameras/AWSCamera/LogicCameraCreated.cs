namespace TellaDor.Services
{
    /// <summary>The camera service has created its logic cameras.</summary>
    public delegate void LogicCameraCreated();
}
