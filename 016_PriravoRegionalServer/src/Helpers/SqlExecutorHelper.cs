/*
 * Provides an IMethod implementation whose SqlCommand property reads back null and discards
 * whatever is assigned to it.
 */
namespace Priravo.Regional.Server.Helpers
{
    using Torsalin.MetaData.Interfaces;

    using System.Diagnostics;
    using System.Globalization;

    public class SqlExecutorHelper : IMethod
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string sqlCommand;
		public string SqlCommand
		{
			get
			{
				return default(string);
			}
			set
			{
			}
		}
		/// <summary>
		/// Returns null for every value and culture, without reading either argument.
		/// </summary>
		public object Process(object value, CultureInfo cultureInfo)
		{
			return default(object);
		}
    }
}
