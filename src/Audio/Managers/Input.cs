namespace TellaDor.Services.Audio.Managers
{
    /// <summary>The input actions that the machine's sounds read.</summary>
    public static class Input
    {
        /// <summary>The wipers' switch: one wipe, slow or rapid.</summary>
        public enum InputButton
        {
            WIPERS_ONCE = RewiredActions.Vehicle_WiperSlow,
            WIPERS_SLOW = RewiredActions.Vehicle_WiperMid,
            WIPERS_RAPID = RewiredActions.Vehicle_WiperFast
        }
    }
}
