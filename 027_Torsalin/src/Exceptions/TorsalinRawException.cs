using System;

namespace Torsalin.Exceptions
{
    /// <summary>
    /// Inherits directly from Exception, outside the TorsalinException hierarchy.
    /// </summary>
    [Serializable()]
    public class TorsalinRawException
        : Exception
    {
    }
}
