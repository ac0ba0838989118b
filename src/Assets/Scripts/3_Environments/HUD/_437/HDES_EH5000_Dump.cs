/*
 * Holds two dump images, hoist light dump not floating and dump up.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
	public class HDES_EH5000_Dump : AbstractHComponentDescriptor
	{
		public Image HoistLightDumpNotFloating;
		public Image DumpUp;
	}
}
