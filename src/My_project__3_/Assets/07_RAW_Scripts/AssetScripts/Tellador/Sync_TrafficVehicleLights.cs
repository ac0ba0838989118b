/*
 * Mirrors a traffic vehicle's light state to other clients. After NetStart, each NetUpdate reads
 * five shader floats from the chassis renderer's property block, plus the dip-light clone's active
 * flag, into one struct and sends it by command. The RPC, on clients without authority, writes
 * those values back into that renderer's property block and toggles the clone. The descriptor
 * comes from the same object in AddBehaviourToGameObject, and OnDestroy clears the property block.
 */
using UnityEngine;
using UnityEngine.Networking;

public class TrafficVehicleLightSync : NetAuthorityBehaviour {
	public JALTALORTrafficVehicleGraphicsDescriptor descriptor;

	private struct SyncTrafficVehicleLights {
		public float PositionLights;
		
		public float BrakeLights;
		
		public float LeftBlinkerLights;
		
		public float RightBlinkerLights;
		
		public float EmergencyLights;
		
		public bool spotLightStatus;
	};
	
	/// <summary>
	/// Reused between updates, so a field that is not refreshed keeps its last value; for example,
	/// spotLightStatus stays false while DipLightClone is missing.
	/// </summary>
	private SyncTrafficVehicleLights lightsStatus;
	
	private MaterialPropertyBlock _materialPropertyBlock;
	
	private bool _started;
	
	protected override void NetStart() {
		lightsStatus           = new SyncTrafficVehicleLights();
		_materialPropertyBlock = new MaterialPropertyBlock();

		_started = true;
	}
	
	protected override void NetUpdate() {
		// NetStart creates the property block; until then there is nothing to read into.
		if (!_started) {
			return;
		}
		
		descriptor.ChasisRenderer.GetPropertyBlock(_materialPropertyBlock);

		if (_materialPropertyBlock.IsNotNull()) {
			lightsStatus.PositionLights       = _materialPropertyBlock.GetFloat("_PositionDips");
			lightsStatus.BrakeLights          = _materialPropertyBlock.GetFloat("_Brakes");
			lightsStatus.RightBlinkerLights   = _materialPropertyBlock.GetFloat("_RBlinker");
			lightsStatus.LeftBlinkerLights    = _materialPropertyBlock.GetFloat("_LBlinker");
			lightsStatus.EmergencyLights      = _materialPropertyBlock.GetFloat("_Emergency");
		}
		
		if (descriptor.DipLightClone.IsNotNull()) {
			lightsStatus.spotLightStatus = descriptor.DipLightClone.activeInHierarchy;
		}
			
		CmdSendLights(lightsStatus);
	}

	[Command(channel = 3)]
	void CmdSendLights(SyncTrafficVehicleLights status) {
		RpcReceiveLights(status);
	}
	
	[ClientRpc(channel = 3)]
	void RpcReceiveLights(SyncTrafficVehicleLights status) {
		if (hasAuthority) {
			return;
		}

		ApplyLightStatus(status);
	}
	
	private void ApplyLightStatus(SyncTrafficVehicleLights fullStatus) {
		// Reading the renderer's current block first keeps its other properties, so
		// SetPropertyBlock changes only these five floats.
		descriptor.ChasisRenderer.GetPropertyBlock(_materialPropertyBlock);
		
		_materialPropertyBlock.SetFloat("_PositionDips", fullStatus.PositionLights);
		_materialPropertyBlock.SetFloat("_Brakes",       fullStatus.BrakeLights);
		_materialPropertyBlock.SetFloat("_RBlinker",     fullStatus.RightBlinkerLights);
		_materialPropertyBlock.SetFloat("_LBlinker",     fullStatus.LeftBlinkerLights);
		_materialPropertyBlock.SetFloat("_Emergency",    fullStatus.EmergencyLights);
			
		descriptor.ChasisRenderer.SetPropertyBlock(_materialPropertyBlock);

		if (descriptor.DipLightClone.IsNotNull()) {
			descriptor.DipLightClone.SetActive(fullStatus.spotLightStatus);
		}
	}

	#region Virtual

	protected override bool ShouldAddBehaviour() {
		JALTALORTrafficVehicleGraphicsDescriptor traffic = GetComponent<JALTALORTrafficVehicleGraphicsDescriptor>();

		return traffic.IsNotNull() && traffic.DipLight.IsNotNull();
	}
	
	protected override void AddBehaviourToGameObject() {
		descriptor = GetComponent<JALTALORTrafficVehicleGraphicsDescriptor>();
	}

	protected override void DefaultConfiguration() {
		this.sendRate = 3;
	}

	private void OnDestroy() {
		descriptor = null;

		if (_materialPropertyBlock.IsNotNull()) {
			_materialPropertyBlock.Clear();

			_materialPropertyBlock = null;
		}
	}

	#endregion
}
