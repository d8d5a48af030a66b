namespace Torsalin.Common.Logging
{
    /// <summary>
    /// Ordered from least to most severe, because the numeric values follow the declaration order.
    /// </summary>
    public enum LoggingLevel
	{
        Verbose,
        Debug,
        Info,
        Warning,
        Error,
	}
}
