/*
 * Script commands for terrain cargo: setting dumper loads, reading ditch and pipeline mass, volume
 * and uncovered share, and toggling the visibility of ditch and crane download zones. Both
 * services are optionally injected. Ditches and zones are looked up by name on the script thread.
 * Load setters and visibility toggles run on the main thread. The moved-mass, moved-volume and
 * pipeline readers wait on a flag set by their main-thread action before pushing a result.
 */
using MojoSharp.Context;
using MojoSharp.SmartObjects;
using TellaDor.Services;
using Zenject;

namespace MojoSharp.Machine {
	public class Cargo : Class {

		[InjectOptional]
		private IDeformableTerrainsOperationsService deformableTerrainService;
		
		[InjectOptional]
		private ICraneConfigService craneConfigService;

		public Cargo(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread) : base(vm, stack, context, mainThread) { }
		
		[ClassMethod("void", "", "Sets non-user dumper's load percentage to 0.")]
		public void SetDumpersEmpty() {
			MainThread.Execute(() => {
				// None of the load setters pop arguments; the level is fixed by which method is
				// called.
				deformableTerrainService.GetSceneryCargoManager().SetLoadDumpersAsEmpty();
			});
		}

		[ClassMethod("void", "int pct", "Sets user dumper's load percentage to 0.")]
		public void SetUserDumperLoad0() {
			MainThread.Execute(() => {
				deformableTerrainService.GetSceneryCargoManager().SetUserDumperLoadLevel0();
			});
		}
		
		[ClassMethod("void", "int pct", "Sets user dumper's load percentage to 25.")]
		public void SetUserDumperLoad25() {
			MainThread.Execute(() => {
				deformableTerrainService.GetSceneryCargoManager().SetUserDumperLoadLevel25();
			});
		}

		[ClassMethod("void", "int pct", "Sets user dumper's load percentage to 50.")]
		public void SetUserDumperLoad50() {
			MainThread.Execute(() => {
				deformableTerrainService.GetSceneryCargoManager().SetUserDumperLoadLevel50();
			});
		}
		
		[ClassMethod("void", "int pct", "Sets user dumper's load percentage to 75.")]
		public void SetUserDumperLoad75() {
			MainThread.Execute(() => {
				deformableTerrainService.GetSceneryCargoManager().SetUserDumperLoadLevel75();
			});
		}

		[ClassMethod("void", "", "Sets user dumper's load percentage to 100.")]
		public void SetUserDumperLoad100() {
			MainThread.Execute(() => {
				deformableTerrainService.GetSceneryCargoManager().SetUserDumperLoadLevel100();
			});
		}
		
		/// <summary>
		/// Pops nothing and pushes nothing.
		/// </summary>
		[ClassMethod("HideMethod", "int pct", "Sets user dumper's load level to a percentage.")]
		public void SetUserDumperLoadPct() { }

		[ClassMethod("float", "string ditchName", "Gets initial mass in a given ditch")]
		public void DitchInitialMass() {
			string name = Stack.PopString();
			IDitch ditch = deformableTerrainService.GetSceneryCargoManager().GetDitch(name);
			// Reads the initial mass directly on the script thread and pushes it, with no hop to
			// the main thread and no wait.
			Stack.Push(ditch.initialSubmergedMass);
		}
		
		
		[ClassMethod("float", "string ditchName", "Gets moved mass in a given ditch")]
		public void DitchMovedMass() {
			string name = Stack.PopString();
			IDitch ditch = deformableTerrainService.GetSceneryCargoManager().GetDitch(name);
			// Holds the result across threads and stays 0 until the main-thread lambda assigns it.
			double mass = 0;
			bool resume = false; 
			MainThread.Execute(() => {
				mass = ditch.GetMovedMass();
				// Set only after mass is stored, so once the wait sees true the pushed value is
				// the computed one rather than 0.
				resume = true;
			});
			// Waits for resume to become true, passing the frame length in milliseconds.
			Utils.ThreadUtils.WaitUntilTrue(ref resume, DeltaTime);
			Stack.Push(mass);
		}
		
		[ClassMethod("float", "string ditchName", "Gets initial volume in a given ditch")]
		public void DitchInitialVolume() {
			string name = Stack.PopString();
			IDitch ditch = deformableTerrainService.GetSceneryCargoManager().GetDitch(name);
			Stack.Push(ditch.initialSubmergedVolume);
		}
		
		[ClassMethod("float", "string ditchName", "Gets moved volume in a given ditch")]
		public void DitchMovedVolume() {
			string name = Stack.PopString();
			IDitch ditch = deformableTerrainService.GetSceneryCargoManager().GetDitch(name);
			// Named mass, but it holds the moved volume; uses the same flag pattern as
			// DitchMovedMass.
			double mass = 0;
			bool resume = false; 
			MainThread.Execute(() => {
				mass = ditch.GetMovedVolume();
				resume = true;
			});
			Utils.ThreadUtils.WaitUntilTrue(ref resume, DeltaTime);
			Stack.Push(mass);
		}
		
		[ClassMethod("void", "string ditchName, bool visible", "Shows or hides a ditch zone")]
		public void ShowDitchZone() {
			// The visibility flag is the last argument, so it pops before the name.
			bool visible = Stack.PopBoolean();
			string name = Stack.PopString();
			IDitch ditch = deformableTerrainService.GetSceneryCargoManager().GetDitch(name);
			MainThread.Execute(() => {
				ditch.ChangeVisibility(visible);
			});
			// Pauses for one frame's duration after handing off, like ShowDownloadZone.
			WaitUntilNextFrame();
		}
		
		
		[ClassMethod("float", "string pipeName", "Gets uncovered percentage of a pipeline")]
		public void PipelineUncoveredPct() {
			string name = Stack.PopString();
			IDitch pipe = deformableTerrainService.GetSceneryCargoManager().GetDitch(name);
			double pct = 0;
			bool resume = false; 
			MainThread.Execute(() => {
				pct = pipe.GetUncoveredPercentaje();
				resume = true;
			});
			Utils.ThreadUtils.WaitUntilTrue(ref resume, DeltaTime);
			Stack.Push(pct);
		}
		
		
		[ClassMethod("void", "string downloadZoneName, bool visible", "Shows or hides a download zone for crane assets")]
		public void ShowDownloadZone() {
			bool visible = Stack.PopBoolean();
			string name = Stack.PopString();
			// The zone is fetched by name from the crane cargo manager on the script thread; only
			// SetVisuals runs on the main thread.
			DownloadCargoZoneDescriptor downloadZone = craneConfigService.CraneCargoManager.GetDownloadZone(name);
			MainThread.Execute(() => {
				downloadZone.SetVisuals(visible);
			});
			WaitUntilNextFrame();
		}
	}
}
