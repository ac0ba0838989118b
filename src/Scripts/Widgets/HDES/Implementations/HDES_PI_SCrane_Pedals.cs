/*
 * Adds no members to HDES_PI_2900_Servos and reuses that descriptor's fields unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.HUD.Services;
using TMPro;
using TellaDor.HUD;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_PI_SCrane_Pedals : HDES_PI_2900_Servos
    {

    }
}
