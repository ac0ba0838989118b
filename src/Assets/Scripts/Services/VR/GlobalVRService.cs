using System;
using UnityEngine;

namespace TellaDor.Services.VR
{
    /// <summary>
    /// Virtual reality is on when the player is started in a VR mode, as a Unity player is, with the -vrmode
    /// command-line argument naming the device (not "None").
    /// </summary>
    public class GlobalVRService : IGlobalVRService
    {
        private const string VRModeArgument = "-vrmode";

        private readonly bool isVR;

        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        public string ServiceName => GetType().Name;
        public bool IsServiceReady { get; private set; }

        public GlobalVRService()
        {
            string[] args = Environment.GetCommandLineArgs();
            int index = Array.FindIndex(args, arg => string.Equals(arg, VRModeArgument, StringComparison.OrdinalIgnoreCase));
            isVR = index >= 0 && index + 1 < args.Length && !string.Equals(args[index + 1], "None", StringComparison.OrdinalIgnoreCase);
        }

        public void GlobalInitialization()
        {
            Debug.Log("[GlobalVRService] VR " + (isVR ? "on" : "off"));
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public bool IsVR()
        {
            return isVR;
        }
    }
}
