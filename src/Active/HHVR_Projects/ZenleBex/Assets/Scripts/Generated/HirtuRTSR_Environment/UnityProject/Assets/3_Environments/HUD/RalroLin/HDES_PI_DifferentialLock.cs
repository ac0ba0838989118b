/*
 * Holds three identical groups, forward, long and rear, each made of a Toggle, an image and an
 * icon.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_DifferentialLock : AbstractHComponentDescriptor
    {
        /// <summary>
        /// Same names and types as HDES_PI_LMVDifferentialLock, but neither class derives from the
        /// other.
        /// </summary>
        public Toggle DiffLockForwardToogle;

        public Image DiffLockForwardImage;

        public Image DiffLockForwardIcon;

        public Toggle DiffLockLongToogle;

        public Image DiffLockLongImage;

        public Image DiffLockLongIcon;

        public Toggle DiffLockRearToogle;

        public Image DiffLockRearImage;

        public Image DiffLockRearIcon;
    }
}
