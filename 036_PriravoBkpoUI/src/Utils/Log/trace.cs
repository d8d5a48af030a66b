using System.Diagnostics;
using Torsalin.Common.Logging;

namespace Utils.Log
{
	/// <summary>
	/// Трассировка шагов БКПО: имя вызвавшего метода и переданные значения в отладочный журнал
	/// </summary>
	public static class trace
	{
		public static void log(params object[] values)
		{
			string caller = new StackFrame(1).GetMethod()?.Name;
			Logger.MainLog.Debug(caller + ": " + string.Join(" ", values ?? new object[0]));
		}
	}
}
