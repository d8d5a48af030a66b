/*
 * Holds one report row as a flat set of auto-implemented properties with no logic, validation or
 * links between values; each getter and setter is marked NoInlining, so the runtime never inlines
 * these accessors into their callers.
 */
using System.Runtime.CompilerServices;

namespace Priravo.Regional.Server.Report
{
	/// <summary>
	/// No access modifier is given, so the class is internal and only reachable inside its own
	/// assembly; a new instance starts with every number at zero and every string null.
	/// </summary>
	class DataOperatingFiresForMoscowTyumenReport
	{
		/// <summary>
		/// Kept as decimal rather than an integer type, so any value, fractional or negative, is
		/// stored exactly as assigned.
		/// </summary>
		public decimal PrinadKod
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		/// <summary>
		/// The string properties default to null, not to an empty string, so code that formats or
		/// compares them must handle rows where they were never set.
		/// </summary>
		public string PrinadName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		public string LeshozName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		/// <summary>
		/// The int counters default to 0, so an unset counter cannot be told apart from a real
		/// zero.
		/// </summary>
		public int WorksAndLocalizedFiresTotal
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		public int WorksAndLocalizedFiresWasThisDay
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		public int LocalizedFires
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		public int LocalizedFiresInThisDay
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		public int LiquidFires
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		public int FoundAndLiquidInThisDay
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		/// <summary>
		/// Area values are decimal with no unit or range enforced here; a negative value is stored
		/// as given.
		/// </summary>
		public decimal PassedCoveredArea
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		public decimal PassedCoveredAreaRiding
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		public decimal PassedNotCoveredArea
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		public decimal PassedNotForestArea
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		/// <summary>
		/// Nothing ties the Period values to the Passed values or to the counters, so no totals are
		/// computed here.
		/// </summary>
		public int PeriodFiresCount
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		public decimal PeriodCoveredArea
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		public decimal PeriodCoveredAreaRiding
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		public decimal PeriodNotCoveredArea
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		public decimal PeriodNotForestArea
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		/// <summary>
		/// Like the other counts, the people and equipment figures accept any int, including
		/// negative values.
		/// </summary>
		public int PeopleWorked
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		public int PeopleApliedWorked
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		public int TechnicAir
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		public int TechnicAutoTrack
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}
	}
}
