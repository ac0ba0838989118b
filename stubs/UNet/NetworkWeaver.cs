// Stand-in for the old UNet networking (UnityEngine.Networking): its weaver, the build step that turns the calls of a
// networked behaviour's [Command] and [ClientRpc] methods into messages. Here the server weaves a behaviour's type when
// it first spawns it: each call of a command or RPC is counted as a message that the host sends (NetworkServer's
// GetStatsOut) and, the first time for each behaviour, logged with its arguments; the method then runs where it is
// called, the host being server and client at once.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using HarmonyLib;

namespace UnityEngine.Networking
{
    internal static class NetworkWeaver
    {
        static readonly Harmony harmony = new Harmony("UnityEngine.Networking.Weaver");
        static readonly HashSet<Type> woven = new HashSet<Type>();
        // Weakly: a behaviour that is gone is not kept for its log
        static readonly ConditionalWeakTable<NetworkBehaviour, HashSet<string>> logged = new ConditionalWeakTable<NetworkBehaviour, HashSet<string>>();

        internal static void Weave(Type type)
        {
            for (; type != typeof(NetworkBehaviour) && woven.Add(type); type = type.BaseType)
                foreach (var method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (method.IsDefined(typeof(CommandAttribute)) || method.IsDefined(typeof(ClientRpcAttribute)))
                        harmony.Patch(method, prefix: new HarmonyMethod(typeof(NetworkWeaver), nameof(Send)));
        }

        /// <summary>
        /// Unlike UNet, which sends the call to the other side, this prefix returns void, so
        /// Harmony still runs the method here.
        /// </summary>
        static void Send(NetworkBehaviour __instance, MethodBase __originalMethod, object[] __args)
        {
            NetworkServer.CountMessage();
            if (!logged.GetOrCreateValue(__instance).Add(__originalMethod.Name))
                return;
            var command = __originalMethod.GetCustomAttribute<CommandAttribute>();
            Debug.Log(string.Format(CultureInfo.InvariantCulture, "[UNet] {0} netId {1}: {2} {3}({4}) on channel {5}", __instance.GetType().Name, __instance.netId,
                command != null ? "command" : "RPC", __originalMethod.Name, string.Join(", ", __args.Select(Format)),
                command != null ? command.channel : __originalMethod.GetCustomAttribute<ClientRpcAttribute>().channel));
        }

        static string Format(object arg) => arg is Array array ? arg.GetType().GetElementType().Name + "[" + array.Length + "]" : string.Format(CultureInfo.InvariantCulture, "{0}", arg);
    }
}
