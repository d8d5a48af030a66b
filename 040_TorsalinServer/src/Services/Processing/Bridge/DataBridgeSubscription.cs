/*
 * Holds one named subscription: a query, its type, a condition and a Hashtable of condition
 * parameters.
 */
namespace Torsalin.Server.Services.Processing.Bridge
{
	#region Using Directives

	using System.Collections;


#endregion

	public class DataBridgeSubscription
	{
		public string Name { get; set; }

		public string Query { get; set; }

		public string QueryType { get; set; }

		public string QueryCondition { get; set; }

		/// <summary>
		/// Unlike the other members this is a public field, and it stays null until a caller
		/// assigns a Hashtable.
		/// </summary>
		public Hashtable QueryConditionParameters;
	}
}
