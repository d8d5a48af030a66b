using System;
using System.Collections.Generic;

namespace Torsalin.Statistic
{
    public static class EqualityComparer
    {
        /// <summary>
        /// True when both are null, or both are byte arrays of equal content. E.g. {1,2} and {1,2}
        /// both give "01-02" and compare equal.
        /// </summary>
        public static bool BinaryEquals(object binaryValue1, object binaryValue2)
        {
            return (binaryValue1 == null && binaryValue2 == null) || (binaryValue1 != null && binaryValue2 != null && BitConverter.ToString((byte[])binaryValue1) == BitConverter.ToString((byte[])binaryValue2));
        }
    }

}
