/*
 * Owns the script Context and a MainThreadHelper on a new GameObject, and gives each registered
 * smart object its own virtual machine. Execute starts the named method on every object, and
 * Reboot stops each machine and swaps in a fresh one. Destroy stops all machines, empties the
 * registry and destroys the helper object.
 */
using MojoSharp.Context;
using MojoSharp.Machine;
using MojoSharp.SmartObjects;
using UnityEngine;
using Zenject;

namespace MojoSharp {
	public class MojoManager {

		private readonly DiContainer container;

		public Context.Context Context { get; } = new Context.Context();
		public MainThreadHelper MainThread { get; }

		public MojoManager(DiContainer container) {
			this.container = container;
			MainThread = new GameObject("MojoSharp").AddComponent<MainThreadHelper>();
		}

		public void Add(SmartObject smartObject) {
			smartObject.SetMachine(new VirtualMachine(Context, MainThread, container));
			Context.Add(smartObject);
		}

		public void Execute(string method) {
			foreach (SmartObject smartObject in Context.getSceneObjects.Values) {
				smartObject.ExecuteMethod(method);
			}
		}

		public void Reboot() {
			foreach (SmartObject smartObject in Context.getSceneObjects.Values) {
				// Finish does not wait: a running thread stops before its next instruction, while
				// the new machine serves later calls.
				smartObject.FinishThread();
				smartObject.SetMachine(new VirtualMachine(Context, MainThread, container));
			}
		}

		public void Destroy() {
			foreach (SmartObject smartObject in Context.getSceneObjects.Values) {
				smartObject.FinishThread();
			}
			Context.getSceneObjects.Clear();
			Object.Destroy(MainThread.gameObject);
		}
	}
}
