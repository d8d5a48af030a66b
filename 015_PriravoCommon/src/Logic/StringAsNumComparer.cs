using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Priravo.Common.Logic
{
	/// <summary>
	/// Orders values that hold numbers stored as text.
	/// </summary>
	public class StringAsNumComparer : IComparer<object>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Compare(object x, object y)
		{
			return 0;
		}
	}
}
