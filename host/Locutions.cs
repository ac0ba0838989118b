// The text-to-speech's system voice, which RT-Voice finds on the machine: one voice of the product's configured
// language (Configuration_TTS_Language in the configuration file), which the locution service selects.
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Crosstales.RTVoice;
using Crosstales.RTVoice.Model;
using UnityEngine;

namespace Host
{
    public static class Locutions
    {
        public static void Register()
        {
            var language = (string)XDocument.Load(Path.Combine(Application.dataPath, "Configuration.xml")).Descendants("parameter")
                .First(p => (string)p.Attribute("key") == "Configuration_TTS_Language").Attribute("value");
            if (!Speaker.Voices.Any(v => v.Culture == language))
                Speaker.Voices.Add(new Voice("System voice", language));
        }
    }
}
