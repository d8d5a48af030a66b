using System;


namespace Torsalin.Interfaces.Common
{
    /// <summary>
    /// Интерфейс для определения детального инфо РВ
    /// </summary>
    public interface IXceedToolTipDetail
    {
        /// <summary>
        /// Деталь
        /// </summary>
        Type Type { get; }
    }
}
