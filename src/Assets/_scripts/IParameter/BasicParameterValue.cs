using System;

namespace TellaDor.Configuration
{
    // A value of a parameter, by the id of the button that shows it.
    [Serializable]
    public class BasicParameterValue
    {
        public int bId;

        public virtual string value { get; set; }

        public BasicParameterValue(int bId, string value)
        {
            this.bId = bId;
            this.value = value;
        }
    }
}
