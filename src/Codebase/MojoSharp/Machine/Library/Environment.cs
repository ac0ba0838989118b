/*
 * Script commands for weather, time of day, intensity, asphalt and ambient modifiers, and wind.
 * Each one pops one string, upper-cases it, parses it into the matching EnvironmentParams enum on
 * the script thread, and hands the value to the environment service on the main thread. The
 * weather, day-time and both modifier commands all call SetModifier, passing TWeather, TDaytime or
 * TModifier values.
 */
using MojoSharp.Context;
using MojoSharp.SmartObjects;
using TellaDor.Services.EnvironmentService;
using Zenject;

namespace MojoSharp.Machine {
	public class Environment : Class {

		[Inject]
		private IEnvironmentService environment;

		public Environment(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread) : base(vm, stack, context, mainThread) { }
		
		[ClassMethod("void", "string selectedWeather", "Set the selected weather. Values: SUNNY - CLOUDY - RAINY - ICY - HAIL - SNOW")]
		public void ChangeWeather() {
			// "rainy" becomes "RAINY" and parses to that TWeather value.
			EnvironmentParams.TWeather selected = EnumUtils.ParseValue<EnvironmentParams.TWeather>(Stack.PopString().ToUpperInvariant());
			MainThread.Execute(() => {
				environment.SetModifier(selected);
			});
		}
		
		[ClassMethod("void", "string selectedDayTime", "Set the selected day time. Values: DAY - DUSK - NIGHT - DAWN .")]
		public void ChangeDayTime() {
			// Day-time values are TDaytime and go to SetModifier, like weather.
			EnvironmentParams.TDaytime selected = EnumUtils.ParseValue<EnvironmentParams.TDaytime>(Stack.PopString().ToUpperInvariant());
			MainThread.Execute(() => {
				environment.SetModifier(selected);
			});
		}
		
		[ClassMethod("void", "string selectedIntensity", "Set the selected weather intensity. Values: NONE - LOW - MODERATE - HIGH")]
		public void SetIntensity() {
			// Weather intensity goes to SetIntensity; ChangeWindIntensity parses the same enum but
			// calls SetWindIntensity.
			EnvironmentParams.TIntensity selected = EnumUtils.ParseValue<EnvironmentParams.TIntensity>(Stack.PopString().ToUpperInvariant());
			MainThread.Execute(() => {
				environment.SetIntensity(selected);
			});
		}
		
		[ClassMethod("void", "string modifier", "Set the selected asphalt modifier. Values: AQUAPLANING - OIL - DEGRADEDASPHALT - ICYADHERENCE")]
		public void ModifyAsphalt() {
			EnvironmentParams.TModifier selected = EnumUtils.ParseValue<EnvironmentParams.TModifier>(Stack.PopString().ToUpperInvariant());
			MainThread.Execute(() => {
				environment.SetModifier(selected);
			});
		}

		[ClassMethod("void", "string modifier", "Set the selected asphalt modifier. Values: FOG")]
		public void ModifyAmbient() {
			// Parses the same TModifier enum as ModifyAsphalt, so either command accepts any
			// TModifier value; the help text only lists the expected ones.
			EnvironmentParams.TModifier selected = EnumUtils.ParseValue<EnvironmentParams.TModifier>(Stack.PopString().ToUpperInvariant());
			MainThread.Execute(() => {
				environment.SetModifier(selected);
			});
		}
		
		[ClassMethod("void", "string direction", "Set the selected wind direction. Values: NORTH, SOUTH, EAST, WEST")]
		public void ChangeWindDirection() {
			// Wind direction goes through its own SetWindDirection call rather than SetModifier.
			EnvironmentParams.TDirection selected = EnumUtils.ParseValue<EnvironmentParams.TDirection>(Stack.PopString().ToUpperInvariant());
			MainThread.Execute(() => {
				environment.SetWindDirection(selected);
			});
		}
		
		[ClassMethod("void", "string intensity", "Set the selected wind intensity. Values:  NONE - LOW - MODERATE - HIGH")]
		public void ChangeWindIntensity() {
			EnvironmentParams.TIntensity selected = EnumUtils.ParseValue<EnvironmentParams.TIntensity>(Stack.PopString().ToUpperInvariant());
			MainThread.Execute(() => {
				environment.SetWindIntensity(selected);
			});
		}
	}
}
