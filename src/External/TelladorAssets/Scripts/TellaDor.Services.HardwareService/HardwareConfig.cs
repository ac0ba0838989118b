using System.Xml.Serialization;
using System.Collections.Generic;
using System;
using System.Xml;
using System.IO;
using UnityEngine;
using System.Linq;


namespace TellaDor.Services.HardwareService
{
	/// <summary>
	/// Hardware configuration reference class.
	/// </summary>
	[Serializable]
	[XmlRoot("HardwareConfig")]
	public class HardwareConfig
	{
        /// <summary>
        /// HardwareConfigParam list.
        /// </summary>
        private List<HardwareConfigParam> _parameters;

        /// <summary>
        /// HardwareConfigParam dictionary.
        /// </summary>
        private Dictionary<string, HardwareConfigParam> _parametersDictionary = new Dictionary<string, HardwareConfigParam>();

        /// <summary>
        /// The dictionary comes from its field initializer, so right after construction the rebuild
        /// branch in GetParamByID is skipped.
        /// </summary>
        public HardwareConfig()
        {
            _parameters = new List<HardwareConfigParam>();
        }

        /// <summary>
        /// Returns the parameter using the id.
        /// </summary>
        /// <param name="id">Parameter id.</param>
        /// <returns>The parameter, or null if not found.</returns>
        public HardwareConfigParam GetParamByID(string id)
        {
            // Rebuilds the lookup from the list only when the dictionary is null. Stored keys are
            // lower-cased and trimmed.
            if (_parametersDictionary == null)
            {
                _parametersDictionary = new Dictionary<string, HardwareConfigParam>();

                foreach (HardwareConfigParam param in _parameters)
                    _parametersDictionary.Add(param.key.ToLower().Trim(), param);
            }

            // The id is lower-cased but not trimmed. "SteeringWheelType" matches a stored "
            // steeringwheeltype ", but an id with surrounding spaces does not match. A null id
            // throws on ToLower.
            if (!_parametersDictionary.ContainsKey(id.ToLower()))
            {
                return null;
            }

            return _parametersDictionary[id.ToLower()];
        }

        /// <summary>
        /// Try get param thanks to key.
        /// </summary>
        /// <param name="key">What param key find</param>
        /// <param name="param">Founded param</param>
        /// <returns></returns>
        public bool TryGetValue(string key,out HardwareConfigParam param)
        {
            // Case-insensitive like GetParamByID, but reads the dictionary without any rebuild;
            // param is null when the key is absent.
            if(_parametersDictionary.TryGetValue(key.ToLower(), out param))
            {
                return true;
            }
            return false;
        }
        #region Properties

        [SerializeField]
        [XmlArrayItem()]
        public HardwareConfigParam[] Parameters
		{
			// Returns a copy of the list, so editing the returned array does not change the
			// config.
			get { return _parameters.ToArray(); }
			set
            {
                // Replaces the list and rebuilds the lookup. A null array throws in ToList. Two
                // params whose keys differ only by case or surrounding spaces make Add throw.
                _parameters = value.ToList(); ;

                if (_parametersDictionary == null)
                    _parametersDictionary = new Dictionary<string, HardwareConfigParam>();

                _parametersDictionary.Clear();

                foreach (HardwareConfigParam param in _parameters)
                    _parametersDictionary.Add(param.key.ToLower().Trim(), param);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Agrega un parametro a la lista.
        /// </summary>
        /// <param name="p">Parámetro a agregar.</param>
        /// <returns>void.</returns>
        public void AddParameter(HardwareConfigParam p)
        {
            // The indexer overwrites an entry with the same normalized key: both items stay in the
            // list, but only the latest one is in the lookup.
            this._parameters.Add(p);
            _parametersDictionary[p.key.ToLower().Trim()] = p;
        }

        /// <summary>
        /// Elimina un parametro de la lista.
        /// </summary>
        /// <param name="p">Parámetro a eliminar.</param>
        /// <returns>void.</returns>
        public void RemoveParameter(HardwareConfigParam p)
        {
            // Only the list changes; the lookup keeps the removed param until Parameters is set
            // again.
            this._parameters.Remove(p);
        }

        /// <summary>
        /// Loads hardware config file from a file path.
        /// </summary>
        /// <param name="configFilePath">Hardware config xml file path.</param>
        /// <returns>HardwareConfig object.</returns>
        public static HardwareConfig LoadConfigFile(string configFilePath)
        {
            // A missing file yields null rather than an exception; the hardware services fall back
            // to an empty config.
            if (!File.Exists(configFilePath))
            {
                return null;
            }

            FileStream fs = new FileStream(configFilePath, FileMode.Open);
            XmlSerializer sr = new XmlSerializer(typeof(HardwareConfig));
            // DTDs are ignored and no resolver is set, so external entities referenced by the file
            // are not loaded.
            XmlReaderSettings readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            // Malformed XML makes Deserialize throw, and that exception is not caught here.
            HardwareConfig conf = (HardwareConfig)sr.Deserialize(XmlReader.Create(fs, readerSettings));
            fs.Close();

            return conf;
        }

        /// <summary>
        /// Saves the HardwareConfig object to an xml file.
        /// </summary>
        /// <param name="db">Database object.</param>
        /// <param name="configFilePath">File path where the xml file is saved.</param>
        /// <returns>void.</returns>
        public static void SaveConfigFile(HardwareConfig db, string configFilePath)
        {
            // FileMode.Create truncates an existing file or creates a new one.
            FileStream fs = new FileStream(configFilePath, FileMode.Create);
            XmlSerializer sr = new XmlSerializer(typeof(HardwareConfig));
            sr.Serialize(fs, db);
            fs.Flush();
            fs.Close();
        }
        #endregion
    }
}
