/*
 * Exposes one script command that marks dumpers empty through the optionally injected terrain
 * service, on the main thread.
 */
using MojoSharp.Context;
using TellaDor.Services;
using Zenject;

namespace MojoSharp.Machine {
	public class ConstruSim : Class {
		
		[InjectOptional]
		private IDeformableTerrainsOperationsService deformableTerrainService;

		public ConstruSim(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread) : base(vm, stack, context, mainThread) { }


		/// <summary>
		/// Makes the same service call as Cargo.SetDumpersEmpty and pops no arguments.
		/// </summary>
		[ClassMethod("HideMethod", "", "Sets dumpers load level to 0.")]
		public void SetDumpersEmpty() {
			MainThread.Execute(() => {
				deformableTerrainService.GetSceneryCargoManager().SetLoadDumpersAsEmpty();
			});
		}
	}
}
