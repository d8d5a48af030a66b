using System.ServiceModel;
using NLog;
using NLog.LogReceiverService;

namespace Torsalin.Server.Services.Logging
{
	/// <summary>
	/// Receives remote log events and writes them to the server's log file of remote events
	/// (NLogReciever.log in the log folder beside the server).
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
			string folder = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, Torsalin.Server.Commands.Globals.LogPath);
			lock (this)
			{
				System.IO.Directory.CreateDirectory(folder);
				System.IO.File.AppendAllText(System.IO.Path.Combine(folder, "NLogReciever.log"), text + System.Environment.NewLine);
			}
		}
	}

}
