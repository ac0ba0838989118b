using MojoSharp.Context;
using MojoSharp.Machine;
using MojoSharp.SmartObjects;
using UnityEngine;
using Zenject;

namespace MojoSharp {
	/// <summary>
	/// The scripts of the scene: the context of its smart objects, the main-thread helper that their scripts act
	/// through, and a virtual machine for each object.
	/// </summary>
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

		/// <summary>Runs that method of every smart object that has it.</summary>
		public void Execute(string method) {
			foreach (SmartObject smartObject in Context.getSceneObjects.Values) {
				smartObject.ExecuteMethod(method);
			}
		}

		/// <summary>Stops every object's scripts and gives it a new machine, for its methods to run anew.</summary>
		public void Reboot() {
			foreach (SmartObject smartObject in Context.getSceneObjects.Values) {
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
