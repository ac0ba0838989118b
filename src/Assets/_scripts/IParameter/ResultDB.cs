/*
 * Results parameters that XmlSerializer reads from a "results" root, where each "param" element
 * fills one entry of Parameters. A missing file logs an error and returns an empty database. If an
 * existing file fails to parse, the serializer's exception propagates, and the using block still
 * closes the stream.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace TellaDor.Configuration
{
    [XmlRoot("results")]
    public class ResultDB
    {
        public const string FileName = "ResultsParameters.xml";

        [XmlElement("param")]
        public List<ResultsParam> Parameters = new List<ResultsParam>();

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
