/*
 * Concrete receiver that prints each event's formatted message to the console, one line per event,
 * in batch order.
 */
using System;
using System.ServiceModel;
using NLog;
using NLog.LogReceiverService;

namespace Torsalin.Server.Services.Logging
{
	public class NLogRecieverConsole : NLogReciever
	{
		public NLogRecieverConsole(string authServiceName)
			: base(authServiceName)
		{
		}

		protected override void ProcessLogMessages(LogEventInfo[] logEvents)
		{
			for (int i = 0; i < logEvents.Length; i++)
			{
				LogEventInfo eventInfo = logEvents[i];
				Console.WriteLine(eventInfo.FormattedMessage);
			}
		}
	}

}
