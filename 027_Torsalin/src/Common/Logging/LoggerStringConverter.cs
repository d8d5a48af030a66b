using System;

namespace Torsalin.Common.Logging
{
    /// <summary>
    /// Turns the level names of the logging XML into LoggingLevel values.
    /// </summary>
    public static class LoggerStringConverter
    {
        /// <summary>
        /// The level of the given name, in any letter case ("info", "Warning", ...). An unknown
        /// name or a number throws.
        /// </summary>
        public static LoggingLevel ToLog(string loggingLevel)
        {
            LoggingLevel result;
            if (loggingLevel == null || !Enum.TryParse(loggingLevel.Trim(), true, out result)
                || !Enum.IsDefined(typeof(LoggingLevel), result) || Char.IsDigit(loggingLevel.Trim()[0]))
            {
                throw new ArgumentException("Unknown logging level \"" + loggingLevel + "\"");
            }

            return result;
        }
    }
}
