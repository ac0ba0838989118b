/*
 * Holds title and value Text references; SetParamValue overwrites only the value text.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_InfoParam : AbstractHComponentDescriptor
    {
        public Text m_Title;

        public Text m_Value;

        public void SetParamValue(string value)
        {
            m_Value.text = value;
        }
    }
}
