using System;
using Torsalin.Exceptions;

namespace Torsalin.GisLogic
{
    /// <summary>
    /// Представляет код ошибки: достигнут лимит в количестве карт.
    /// </summary>
    [Serializable]
    public class ExceededMaximumMapCountException : UIException
    {
    }
}
