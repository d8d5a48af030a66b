using System;
using System.Collections.Generic;

namespace Torsalin.Statistic
{
    public static class EqualityComparer
    {
        /// <summary>
        /// True when both are null or the same object, or both are byte arrays of equal content.
        /// E.g. {1,2} and {1,2} both give "01-02" and compare equal.
        /// </summary>
        public static bool BinaryEquals(object binaryValue1, object binaryValue2)
        {
            if (ReferenceEquals(binaryValue1, binaryValue2))
                return true;
            byte[] array1 = binaryValue1 as byte[];
            byte[] array2 = binaryValue2 as byte[];
            return array1 != null && array2 != null && BitConverter.ToString(array1) == BitConverter.ToString(array2);
        }
    }

}
