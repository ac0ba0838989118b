/*
 * Holds an alcohol test state, mapped to the XML element ALCOHOL_TEST_STATE as a string, with
 * _State giving an integer view that parses or formats it on each access.
 */
using TellaDor.Control;
using System;
using System.Xml.Serialization;

namespace TellaDor.Control
{
    public class AlcoholTest
    {

        [XmlElement("ALCOHOL_TEST_STATE")]
        public string State { get; set; }

        public int _State
        {
            get
            {
                // Int32.Parse throws if State is null or not an integer, for example on a fresh
                // instance before Reset.
                return Int32.Parse(this.State);
            }
            set
            {
                State = value.ToString();
            }
        }

        public virtual void Reset()
        {
            // After this pair, State is "0" either way, because the second line writes "0" again
            // through _State.
            State = "0";
            _State = 0;
        }

        public override string ToString()
        {
            return string.Format("[AlcoholTest: State={0}]", State);
        }
    }
}
