/*
 * Environment event component holding a default snow thickness mode; it declares OnEnvEvent but
 * never raises it itself.
 */
using System;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public class DeformableSurfaceEnvironment : MonoBehaviour, IEnvironmentEvent
    {
        public ThicknessSnowMode ThicknessSnowDefault;

        public event Action<IEnvironmentEvent, bool> OnEnvEvent;
    }
}
