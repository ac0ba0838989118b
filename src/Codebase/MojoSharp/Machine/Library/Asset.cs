/*
 * Lets scripts show, hide or stop a smart object by name. Arguments are popped in reverse order,
 * and the work is handed to the main thread.
 */
using MojoSharp.Context;
using MojoSharp.SmartObjects;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace MojoSharp.Machine {
	public class Asset : Class {

		[Inject]
		private IVehicleService _vehicleService;

		private static float _distanceToAsset;
		
		private Vector3 assetPos;

		private Vector3 userVehiclePos;

		public Asset(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread) : base(vm, stack, context, mainThread) {
		}
		
		[ClassMethod("void", "string assetName, bool enable", "Enable or disable the asset based on 'enable' value.")]
		public void Enable() {
			// The last argument is on top of the stack, so the bool pops before the name.
			var status = Stack.PopBoolean();
			var assetName = Stack.PopString();
			MainThread.Execute(() => {
				SetEnabled(assetName, status);
			});
			// Sleeps for one frame's duration before the script continues; Kill has no such pause.
			WaitUntilNextFrame();
		}

		[ClassMethod("void", "string assetName", "Terminate the execution of target asset's script and disable that asset.")]
		public void Kill() {
			var assetName = Stack.PopString();
			MainThread.Execute(() => {
				KillScripts(assetName);
			});
		}

		private void SetEnabled(string assetName, bool status) {
			var obj = Context.GetSmartObject(assetName);
			// A name with no matching smart object is ignored silently.
			if (obj != null) {
				obj.ParentObject.SetActive(status);
			}
		}

		private void KillScripts(string assetName) {
			var obj = Context.GetSmartObject(assetName);
			if (obj != null) {
				// Ends the object's script thread, then deactivates its parent object.
				obj.FinishThread();
				obj.ParentObject.SetActive(false);
			}
		}
	}
}
