using System.Collections.Generic;

namespace TellaDor.HUD
{
    /// <summary>The data of the exercise confirmation screen: the exercise's parameters and their values.</summary>
    public class HUDExerciseConfirmScreenData
    {
        public Dictionary<string, string> Params = new Dictionary<string, string>();
    }
}
