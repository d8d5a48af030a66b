using System;
using System.Runtime.CompilerServices;
using Torsalin.Exceptions;

namespace Torsalin.MetaData.Configuration
{
    /// <summary>
    /// Marked serializable so the exception can cross serialization boundaries like its base.
    /// </summary>
    [Serializable]
    public class GenUIConfigurationException : TorsalinException
    {
    }
}
