/*
 * Extends HDES_Dashboard with a legacy units label, a circles flag and three circle transforms.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_Tachometer : HDES_Dashboard
    {
        public Text _unitsText;

        public bool _hasCircles;

        public Transform _circleGTransform;

        public Transform _circleOTransform;

        public Transform _circleRTransform;
    }
}
