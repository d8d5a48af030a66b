/*
 * Orders values by their text, putting numbers by value before other text, which is compared in
 * the current culture.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace Priravo.Common.Logic
{
	public class StringAsNumComparer : IComparer<object>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Compare(object x, object y)
		{
			// Пустые значения идут первыми; числа сравниваются как числа, остальное - как строки
			string sx = x?.ToString();
			string sy = y?.ToString();
			if (string.IsNullOrEmpty(sx) || string.IsNullOrEmpty(sy))
				return string.IsNullOrEmpty(sx) ? (string.IsNullOrEmpty(sy) ? 0 : -1) : 1;
			decimal dx, dy;
			// NumberStyles.Number with the invariant culture accepts a sign, a '.' decimal point
			// and ',' group separators, so "1,000" parses as 1000.
			bool nx = decimal.TryParse(sx, NumberStyles.Number, CultureInfo.InvariantCulture, out dx);
			bool ny = decimal.TryParse(sy, NumberStyles.Number, CultureInfo.InvariantCulture, out dy);
			if (nx && ny)
				return dx.CompareTo(dy);
			// A number sorts before text, e.g. "10" before "abc".
			if (nx != ny)
				return nx ? -1 : 1;
			return string.Compare(sx, sy, System.StringComparison.CurrentCulture);
		}
	}
}
