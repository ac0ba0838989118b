/*
 * Holds three machine part images: back, arm and bucket.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
	public class HDES_PI_CATD6_MachineImage : AbstractHComponentDescriptor
	{
		public Image backImage;
		public Image armImage;
		public Image bucketImage;
	}
}
