namespace Torsalin.Common.Logging
{
    using System.Collections;

    /// <summary>
    /// Returns true to keep a message; parameters carry the context the filter checks against.
    /// </summary>
    public interface ILogFilter
    {
        bool IsMessageEnabled(object message, IDictionary parameters);
    }
}
