using System;

namespace Torsalin.Common.Reporting.Framework
{
    /// <summary>
    /// Проверки условий: при невыполнении выбрасывается ArgumentException с переданным сообщением.
    /// </summary>
    public static class Ensure
    {
        public static void That(bool condition, string message)
        {
            if (!condition)
                throw new ArgumentException(message);
        }

        public static void IsNotNull(object value, string message)
        {
            That(value != null, message);
        }

        public static void ItsAboveZero(int value, string message)
        {
            That(value > 0, message);
        }
    }
}
