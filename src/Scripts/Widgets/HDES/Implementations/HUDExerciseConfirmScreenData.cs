/*
 * Carries a string-to-string parameter map that starts empty rather than null.
 */
using System.Collections.Generic;

namespace TellaDor.HUD
{
    public class HUDExerciseConfirmScreenData
    {
        public Dictionary<string, string> Params = new Dictionary<string, string>();
    }
}
