/*
 * Extends Unity's NetworkDiscovery to turn received broadcasts into simulation sessions for the
 * network service. Broadcast data is split on ':' and needs at least seven fields, from which
 * spaces are stripped. When a whitelist is configured, the first field must appear in it. The
 * third field is the student name; any name containing '-' is replaced by the localized guest
 * label.
 */
namespace TellaDor.Services.SimNetworkDiscovery
{
	using TellaDor.Configuration;
	using Services;
	using UnityEngine;
	using System;
	using UnityEngine.Networking;
	using Zenject;
	using System.Linq;

	[DisallowMultipleComponent]
	public class SimNetworkDiscovery : NetworkDiscovery
	{
		private ILocalizationService _localization;
		private INetworkService _networkService;
		String[] friendly_ips;

		[Inject]
		private void ResolveDependencies (INetworkService networkService, IConfiguration configuration, ILocalizationService localization)
		{
			this._networkService = networkService;
			_localization = localization;

			// Any exception while reading the whitelist is swallowed; friendly_ips then stays as
			// the out value, and a null list turns filtering off.
			try{
				if (!configuration.TryGetValue<string []>("Debug_NetworkWhiteList", out friendly_ips))
				{
					Debug.LogWarning(String.Format("{0} No está configurada la variable {1}", this, "Debug_NetworkWhiteList"));
				}
			}catch{}

		}

		public override void OnReceivedBroadcast (string fromAddress, string data)
		{		
			IStudent student = new BaseStudent ();

			if (string.IsNullOrEmpty(data))
			{
				return;
			}

			// Fields 0 to 6 are used and any extra fields are ignored; fewer than seven fields
			// drop the broadcast.
			string[] serverData = data.Split (':');
			if (serverData.Length < 7)
			{
				Debug.Log(String.Format("OnReceivedBroadcast {0} - {1} has an unexpected format. I don't show it", fromAddress, data));
				return;
			}
			// The whitelist is compared against field 0 with spaces removed, not against
			// fromAddress.
			if(friendly_ips != null && !friendly_ips.Contains(serverData[0].Replace(" ", "")))
			{
				Debug.Log(String.Format("OnReceivedBroadcast {0} - {1} is not in while list. I don't show it", fromAddress, data));
				return;
			}

			student.Name = serverData [2].Contains ("-") ? _localization.Get ("menu_guest") : serverData [2].Trim ();

			this._networkService.AddSimulationSession(new SimulatorNetSession(
               serverData [0].Replace (" ", ""), 
               serverData [1].Replace (" ", ""), 
               student, 
               serverData [3].Replace (" ", ""),
               serverData [4].Replace (" ", ""), 
               serverData [5].Replace (" ", ""),
                serverData [6].Replace (" ", "")));
		}

	}



}
