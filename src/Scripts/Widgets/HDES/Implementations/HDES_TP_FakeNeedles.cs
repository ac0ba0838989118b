/*
 * Holds three Needles, for the ammeter, brake pressure and diesel exhaust, each paired with a
 * mid-value float that HideInInspector keeps out of the Inspector. Nothing in this class assigns
 * those floats.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.HUD.Services;
using TMPro;
using TellaDor.HUD;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_TP_FakeNeedles : AbstractHComponentDescriptor
    {
        [HideInInspector]
        public float AmmeterMidValue;
        public Needle AmmeterNeedle;

        [HideInInspector]
        public float BrakePressureMidValue;
        public Needle BrakePressureNeedle;

        [HideInInspector]
        public float DieselExhaustMidValue;
        public Needle DieselExhaustNeedle;
    }
}
