using System.ServiceModel;
using NLog;
using NLog.LogReceiverService;

namespace Torsalin.Server.Services.Logging
{
	/// <summary>
	/// Receives remote log events for writing to a file; the file writer toFile is empty, so the
	/// events are dropped.
	/// </summary>
	public class NLogRecieverToFile : NLogReciever
	{
		private Torsalin.Common.Logging.Logger log = Torsalin.Common.Logging.LogManager.GetLogger(typeof(NLogRecieverToFile).FullName);

		public NLogRecieverToFile(string authServiceName)
			: base(authServiceName)
		{
		}

		/// <summary>
		/// Events are handled in the order received, one formatted message each.
		/// </summary>
		protected override void ProcessLogMessages(LogEventInfo[] logEvents)
		{
			for (int i = 0; i < logEvents.Length; i++)
			{
				LogEventInfo eventInfo = logEvents[i];
				toFile(eventInfo.FormattedMessage);
			}
		}

		private void toFile(string text)
		{
		}
	}

}
