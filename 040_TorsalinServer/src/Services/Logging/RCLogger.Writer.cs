using Torsalin.Common.Logging;

namespace Torsalin.Server.Services.Logging
{
	/// <summary>
	/// The other half of RCLogger: the server log it writes to, and whether exceptions are
	/// written in short (simple) form.
	/// </summary>
	public partial class RCLogger
	{
		private bool simple;

		public RCLogger(Logger logger, bool simple = false)
		{
			this.logger = logger;
			this.simple = simple;
		}

		private bool IsSimple()
		{
			return simple;
		}
	}
}
