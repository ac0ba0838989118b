using System.Xml.Serialization;
using TellaDor.Configuration;
using UnityEngine;

namespace TellaDor.Services.HardwareService
{
    /// <summary>
    /// Hardware configuration parameter reference class.
    /// </summary>
	public class HardwareConfigParam : BaseParam
	{
        /// <summary>
        /// Device name attribute value.
        /// </summary>
        [SerializeField]
		private string _deviceName;

        /// <summary>
        /// Configuration parameter default constructor.
        /// </summary>
		public HardwareConfigParam() : base()
        {
		}

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="key">Sets the key firts</param>
        /// <param name="deviceName">Sets the Devicename</param>
        public HardwareConfigParam(string key, string deviceName)
        {
            // key is inherited from BaseParam and is stored as given; HardwareConfig normalizes it
            // only when building its lookup.
            this.key = key;
            this.DeviceName = deviceName;
        }

        #region Properties

        /// <summary>
        /// Device name attribute.
        /// </summary>
        [XmlAttribute("deviceName")]
        public string DeviceName
        {
            // Serialized as the deviceName XML attribute, while the private backing field is
            // marked for Unity serialization.
            set
            {
                _deviceName = value;
            }
            get
            {
                return _deviceName;
            }
        }

        #endregion
    }
}
