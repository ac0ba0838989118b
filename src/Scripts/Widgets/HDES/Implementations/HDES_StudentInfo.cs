/*
 * Holds student profile Text fields, including name, age, gender and zip, plus a token text, a
 * photo Image, a ppuGO object and a background Image. It declares fields only.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.HUD.Services;
using TellaDor.HUD;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_StudentInfo : AbstractHComponentDescriptor
    {

        public Text studentName;
        public Text age;
        public Text gender;
        public Text CS;
        public Text CIP;
        public Text zip;

        public Text ppuTokens;

        public Image texturePhoto;

        public GameObject ppuGO;

        public Image background;
    }
}
