/*
 * Registers the snowplow's animated blade parts as networked children of this object and then
 * removes this behaviour. ShouldAddBehaviour requires a SnowPlowDescriptor.
 * AddBehaviourToGameObject passes every component in the left-rotate, right-rotate and lift blade
 * containers to NetGameObjectUtils.AddNetChild, and DefaultConfiguration destroys the component.
 */
using UnityEngine;
using UnityEngine.Networking;

public class SnowplowBladesSync : NetAuthorityBehaviour {
	#region Virtual
	
	protected override bool ShouldAddBehaviour() {
		return GetComponent<SnowPlowDescriptor>().IsNotNull();
	}

	protected override void AddBehaviourToGameObject() {
		foreach (SnowPlowDescriptor.AnimComponent component in GetComponent<SnowPlowDescriptor>().snowplowContainer.RotateLeftBladeContainer) { NetGameObjectUtils.AddNetChild(gameObject, component.Component, true); }

		foreach (SnowPlowDescriptor.AnimComponent component in GetComponent<SnowPlowDescriptor>().snowplowContainer.RotateRightBladeContainer) { NetGameObjectUtils.AddNetChild(gameObject, component.Component, true); }
		
		foreach (SnowPlowDescriptor.AnimComponent component in GetComponent<SnowPlowDescriptor>().snowplowContainer.LiftBladeContainer) { NetGameObjectUtils.AddNetChild(gameObject, component.Component, true); }
	}
	
	protected override void DefaultConfiguration() {
		// The true argument lets DestroyImmediate remove this component even when it is part of an
		// asset.
		DestroyImmediate(this, true);
	}

	#endregion
}
