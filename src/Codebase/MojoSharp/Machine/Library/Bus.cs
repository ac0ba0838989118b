/*
 * Script commands that reset passengers or request bus stops, forwarding each call to an optional
 * passenger service on the main thread.
 */
using MojoSharp.Context;
using MojoSharp.SmartObjects;
using TellaDor.Services;
using TellaDor.Services.Passengers;
using Zenject;

namespace MojoSharp.Machine {
	public class Bus : Class {
		
		/// <summary>
		/// Optional injection leaves this field null when no service is bound, and the ?. below
		/// then turns each call into a no-op.
		/// </summary>
		[InjectOptional]
		private IPassengersService passengerService;

		public Bus(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread) : base(vm, stack, context, mainThread) { }
		
		[ClassMethod("void", "", "Resets all Passengers")]
		public void ResetAll() {
			MainThread.Execute(() => {
				passengerService?.ResetAll();
			});
		}
		
		[ClassMethod("void", "string passengerType", "Ask for an stop from inside the bus. Values: COMMON - HANDICAPPED")]
		public void StopRequest() {
			// The name is upper-cased before parsing, so "handicapped" selects HANDICAPPED. It is
			// popped even when the service is absent, which keeps the stack balanced.
			PassengerType passengerType = EnumUtils.ParseValue<PassengerType>(Stack.PopString().ToUpperInvariant());
			MainThread.Execute(() => {
				 passengerService?.RequestBusStop(passengerType);
			});
		}

		[ClassMethod("void", "string passengerType", "Ask for an stop from outside the bus. Values: COMMON - HANDICAPPED")]
		public void UploadRequest() {
			PassengerType passengerType = EnumUtils.ParseValue<PassengerType>(Stack.PopString().ToUpperInvariant());
			MainThread.Execute(() => {
				passengerService?.UploadRequested(passengerType);
			});
		}
	}
}
