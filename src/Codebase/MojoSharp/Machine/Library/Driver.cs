/*
 * Script commands that set the driver's breathalyzer and tiredness levels by forwarding parsed
 * enum values to the camera service on the main thread.
 */
using MojoSharp.Context;
using MojoSharp.SmartObjects;
using TellaDor.Modules;
using TellaDor.Services;
using Zenject;

namespace MojoSharp.Machine {
	public class Driver : Class {

		[Inject]
		private IAWSCameraService cameraService;

		public Driver(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread) : base(vm, stack, context, mainThread) { }

		[ClassMethod("void", "string breathalyzerLevel", "Set the selected breathalyzer level. Values: NONE - LOW - MEDIUM - HIGH")]
		public void SetBreathalyzerLevel() {
			// Upper-casing before parsing lets scripts pass "low" for LOW. The string is parsed on
			// the script thread, and only the enum value is captured by the lambda.
			BreathalyzerLevel breathalyzerLevel = EnumUtils.ParseValue<BreathalyzerLevel>(Stack.PopString().ToUpperInvariant());
			MainThread.Execute(() => {
				cameraService.OnBreathalyerLevel(breathalyzerLevel);
			});
		}
		
		[ClassMethod("void", "string tirednessLevel", "Set the selected tiredness level. Values: NONE - MEDIUM - HIGH")]
		public void SetTirednessLevel() {
			TirednessLevel tirednessLevel = EnumUtils.ParseValue<TirednessLevel>(Stack.PopString().ToUpperInvariant());
			MainThread.Execute(() => {
				cameraService.OnTirednessLevel(tirednessLevel);
			});
		}
	}
}
