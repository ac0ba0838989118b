/*
 * On instances that are authorized but lack authority, copies one networked front wheel's rotation
 * onto the other wheels every physics step. LoadWheels fills the front and back lists from
 * WheelsPivotDescriptor, registers the first front wheel as a net child and keeps it as
 * syncedWheel. FixedUpdate reloads when that reference is null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class TrafficVehicleWheelSync : NetAuthorityBehaviour {
	#region Fields

	[SerializeField] public GameObject syncedWheel;
	
	[SerializeField] public List<Transform> frontWheels = new List<Transform>();

	[SerializeField] public List<Transform> backWheels = new List<Transform>();
	
	private Vector3 tempEulerAngles = Vector3.zero;

	private Quaternion tempQuaternion = Quaternion.identity;
	
	#endregion

	private void FixedUpdate() {
		if (!authorized) {
			return;
		}

		if (hasAuthority) {
			return;
		}

		if (syncedWheel.IsNull()) {
			LoadWheels();
		}

		foreach (Transform wheel in frontWheels) {
			if (wheel) {
				wheel.localRotation = syncedWheel.transform.localRotation;
			}
		}
        
		// Y and Z of tempEulerAngles are never set and stay zero, so back wheels take only the X
		// angle; a synced wheel at (30, 15, 0) gives back wheels (30, 0, 0).
		this.tempEulerAngles.x = this.syncedWheel.transform.localEulerAngles.x;
		this.tempQuaternion    = Quaternion.Euler(this.tempEulerAngles);
        
		foreach (Transform wheel in backWheels) {
			if (wheel) {
				wheel.localRotation = this.tempQuaternion;
			}
		}
	}
	
	#region Virtual

	protected override bool ShouldAddBehaviour() {
		return GetComponent<WheelsPivotDescriptor>().IsNotNull();
	}
	
	protected override void AddBehaviourToGameObject() {
		LoadWheels();
	}

	private void LoadWheels() {
		WheelsPivotDescriptor traffic = GetComponent<WheelsPivotDescriptor>();
		
		frontWheels.Clear();
		backWheels.Clear();
		
		frontWheels.AddRange(traffic.FrontWheels);
		backWheels.AddRange(traffic.BackWheels);

		// FrontWheels must hold at least one entry, since index 0 becomes the synced wheel.
		NetGameObjectUtils.AddNetChild(gameObject, frontWheels[0].gameObject, true);

		syncedWheel = (frontWheels[0].gameObject);
	}

	protected override void DefaultConfiguration() {
		this.sendRate = 0;
	}

	#endregion
}
