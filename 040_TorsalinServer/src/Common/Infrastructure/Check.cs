using System;

namespace Torsalin.Common.Infrastructure
{
    /// <summary>
    /// Argument checks that throw the usual argument exceptions.
    /// </summary>
    public static class Check
    {
        public static void NotNegative(int value, string name)
        {
            if (value < 0)
                throw new ArgumentOutOfRangeException(name, value, "Must not be negative.");
        }

        public static void NotNull(object value, string name)
        {
            if (value == null)
                throw new ArgumentNullException(name);
        }

        public static class Argument
        {
            public static void IsNotEmpty(string value, string name)
            {
                if (String.IsNullOrEmpty(value))
                    throw new ArgumentException("Must not be empty.", name);
            }
        }
    }
}
