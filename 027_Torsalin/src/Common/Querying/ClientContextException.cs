using System;
using Torsalin.Exceptions;

namespace Torsalin.Common.Querying
{
    /// <summary>
    /// Serializable so it can cross application-domain or serialization boundaries.
    /// </summary>
    [Serializable]
    public class ClientContextException : UIException
    {
    }
}
