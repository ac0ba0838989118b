/*
 * Exercise parameter with its key, chosen value string and possible values. GetValue returns the
 * first entry whose Value matches exactly, or null when none does.
 */
namespace TellaDor
{
    public class ExerciseParam
    {
        public string key;
        /// <summary>
        /// Starts as an empty array, so GetValue works before any values are assigned.
        /// </summary>
        public ExerciseParamValue[] Values = new ExerciseParamValue[0];

        public string value;

        public string Title;

        public string Category;

        public ExerciseParamValue GetValue(string value)
        {
            return System.Array.Find(Values, v => v.Value == value);
        }
    }
}
