/*
 * Exposes a single script command with no arguments that calls the training manager service's
 * Reboot on the main thread.
 */
using MojoSharp.Context;
using TellaDor.Modules;
using TellaDor.Services;
using Zenject;

namespace MojoSharp.Machine {
	public class Exercise : Class {
		
		[Inject]
		private ITrainingManagerSceneService tmService;

		public Exercise(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread) : base(vm, stack, context, mainThread) { }
		
		[ClassMethod("void", "", "Reboot the scripts of the exercise")]
		public void Reboot() {
			MainThread.Execute(() => {
				tmService.Reboot();
			});
		}
	}
}
