/*
 * Bus writer that publishes the exercise time manager's current time as the session time.
 */
using System;

namespace TellaDor.Services.Bus
{
	public class TimeWriter : IBusWriter
	{
		private IDataBusService _busService;
		private ExerciseTimeManager _timeManager;

        public TimeWriter(IDataBusService busService, ExerciseTimeManager timeManager)
        {
			_busService = busService;
			_timeManager = timeManager;
		}

		public static TimeWriter Create(IDataBusService busService, ExerciseTimeManager timeManager)
		{
			return new TimeWriter(busService, timeManager);
		}

		public void Write()
		{
            // The value is rounded to three decimals and then narrowed to float; for example,
            // 12.34567 becomes 12.346.
            _busService.Write(DataBusKey.TimeSession, (float)Math.Round(_timeManager.GetCurrentTime(), 3));
		}

        public void Dispose(){
        }
    }
}
