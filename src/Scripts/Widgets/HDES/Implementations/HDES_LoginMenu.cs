/*
 * Groups the login screen's three texts, three Selectable buttons and two images as public
 * references on an AbstractHComponentDescriptor, with no behaviour of its own.
 */
using TellaDor.HUD.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_LoginMenu : AbstractHComponentDescriptor
    {
        public Text warningTitle;
        public Text screenTitle;
        public Text statusInfoDownload;
        public Selectable loginButton;
        public Selectable configurationButton;
        public Selectable updateButton;
        public Image configurationImage;
        public Image timingImage;

    }
}
