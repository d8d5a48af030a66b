using System;

namespace Torsalin.Exceptions
{
    /// <summary>
    /// Common base so callers can catch every exception of this library in one clause.
    /// </summary>
    [Serializable]
    public class TorsalinException : System.Exception
    {
    }
}
