/*
 * Abstract WCF receiver for remote NLog events: the ILogReceiverServer entry point turns each
 * incoming NLogEvents batch into a LogEventInfo array and passes it to the abstract overload that
 * subclasses implement.
 */
using System;
using System.ServiceModel;
using NLog;
using NLog.LogReceiverService;

namespace Torsalin.Server.Services.Logging
{
	/// <summary>
	/// InstanceContextMode.Single makes WCF serve every call with one shared instance, so subclass
	/// state lives across calls.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	public abstract class NLogReciever : ILogReceiverServer
	{
		private string authenticationServeName;

		public NLogReciever(string authServiceName)
		{
			AuthenticationServeName = authServiceName;
		}

		#region Interface

		public void ProcessLogMessages(NLogEvents events)
		{
			LogEventInfo[] columnEvents = System.Linq.Enumerable.ToArray(events.ToEventInfo());
			ProcessLogMessages(columnEvents);
		}

		protected abstract void ProcessLogMessages(LogEventInfo[] logEvents);

		#endregion

		#region Properties

		protected string AuthenticationServeName
		{
			get { return authenticationServeName; }
			set { authenticationServeName = value; }
		}
		#endregion
	}
}
