/*
 * Mirrors passenger stop requests onto the data bus as two boolean flags, one for common
 * passengers and one for handicapped passengers. It does not poll: the constructor subscribes to
 * four events of the passengers service. A stop request sets the matching flag true, while a
 * release, a completed unboarding or a release-all sets flags false. Write does nothing, because
 * the flags change only when events fire, and Dispose detaches the same four handlers.
 */
using System;
using PLUME;
using PLUME.Sim.Components;
using PLUME.Sim.Inputs;
using TellaDor.Services.Passengers;

namespace TellaDor.Services.Bus
{
	public class PassengersWriter : IBusWriter
	{
		private IDataBusService bus;

		private IPassengersService passengersService;

		/// <summary>
		/// Returns null when no passengers service is given, so callers must check the result; bus
		/// is not checked.
		/// </summary>
		public static PassengersWriter Create(IDataBusService bus, IPassengersService pasService)
		{
			if (pasService != null)
			{
				return new PassengersWriter(bus, pasService);
			}
			return null;
		}

		private PassengersWriter(IDataBusService bus, IPassengersService pasService)
		{
			this.bus = bus;
			passengersService = pasService;
			passengersService.OnUnboardPassengersRequest += OnStopRequest;
			passengersService.OnReleaseUnboardPassengersRequest += OnReleaseStopRequest;
			passengersService.OnUnboardingCompleted += OnReleaseStopRequest;
			passengersService.OnReleaseAllPassengersRequests += OnReleaseAllPassengersRequests;
		}

		private void OnReleaseStopRequest(PassengerType passengerType)
		{
			// These are two separate ifs, so a type other than Common or Handicapped writes
			// nothing.
			if (passengerType.Equals(PassengerType.Common))
			{
				WriteStatus(DataBusKey.StopRequestedByCommon, status: false);
			}
			if (passengerType.Equals(PassengerType.Handicapped))
			{
				WriteStatus(DataBusKey.StopRequestedByHandicapped, status: false);
			}
		}

		private void OnStopRequest(PassengerType passengerType)
		{
			if (passengerType.Equals(PassengerType.Common))
			{
				WriteStatus(DataBusKey.StopRequestedByCommon, status: true);
			}
			if (passengerType.Equals(PassengerType.Handicapped))
			{
				WriteStatus(DataBusKey.StopRequestedByHandicapped, status: true);
			}
		}

		/// <summary>
		/// Clears both flags, whichever passenger type made the earlier request.
		/// </summary>
		private void OnReleaseAllPassengersRequests()
		{
			OnReleaseStopRequest(PassengerType.Common);
			OnReleaseStopRequest(PassengerType.Handicapped);
		}

		private void WriteStatus(DataBusKey dataBusKey, bool status)
		{
			bus.Write(dataBusKey, status);
		}

		/// <summary>
		/// Left empty because the bus is updated only from the event handlers.
		/// </summary>
		public void Write()
		{
		}

		public void Dispose()
		{
			passengersService.OnUnboardPassengersRequest -= OnStopRequest;
			passengersService.OnReleaseUnboardPassengersRequest -= OnReleaseStopRequest;
			passengersService.OnUnboardingCompleted -= OnReleaseStopRequest;
			passengersService.OnReleaseAllPassengersRequests -= OnReleaseAllPassengersRequests;
		}
	}
}
