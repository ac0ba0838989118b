using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace TellaDor.Configuration
{
    /// <summary>
    /// The parameters of the exercise's results, read from ResultsParameters.xml in the data folder: a &lt;results&gt;
    /// element holding &lt;param key="..."&gt; elements, each with its &lt;value id="..." description="..."/&gt;.
    /// </summary>
    [XmlRoot("results")]
    public class ResultDB
    {
        public const string FileName = "ResultsParameters.xml";

        [XmlElement("param")]
        public List<ResultsParam> Parameters = new List<ResultsParam>();

        /// <summary>The results' parameters of the file; none, with an error in the log, when the file is missing.</summary>
        public static ResultDB Read(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("[Configuration] The results file " + path + " does not exist");
                return new ResultDB();
            }

            using (var stream = File.OpenRead(path))
            {
                return (ResultDB)new XmlSerializer(typeof(ResultDB)).Deserialize(stream);
            }
        }
    }
}
