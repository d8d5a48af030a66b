using System;

namespace Torsalin.Exceptions
{
    /// <summary>
    /// Inherits from UIException rather than directly from TorsalinException.
    /// </summary>
    [Serializable()]
    public class ExcelException
        : UIException
    {
    }
}
