using System.Collections.Generic;

namespace TellaDor
{
    /// <summary>An exercise parameter (SCENARIO, DAYTIME...) and the values it can take.</summary>
    public class ExerciseParam
    {
        public string key;
        public List<ExerciseParamValue> Values = new List<ExerciseParamValue>();
    }
}
