using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>A row of a parameter's information (the XMLParamsInfoButton prefab): its title and its value.</summary>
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
