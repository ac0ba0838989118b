/*
 * Keeps this object active only when the OYD_Enabled setting equals its serialized _availableOYD
 * flag.
 */
using TellaDor.Configuration;
using Zenject;
using UnityEngine;

public class InterchangeablePiece : MonoBehaviour {
	[SerializeField] private bool _availableOYD;
	
	[Inject]
	private void OnInject(IConfiguration configuration)
	{
		bool isOYD;
		configuration.TryGetValue("OYD_Enabled",out isOYD);
		gameObject.SetActive(isOYD == _availableOYD);
	}
}
