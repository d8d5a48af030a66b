using System;
using System.Collections.Generic;

namespace Torsalin.Common.Reporting.Interfaces
{
    /// <summary>
    /// Classes that map style names to Excel style indices.
    /// </summary>
    public interface IHaveStyles
    {
        /// <summary>
        /// Список стилів класу.
        /// Ключ - назва стилю з html- ознаки.
        /// Значення - індекс стилю з excel- документу.
        /// </summary>
        Dictionary<String, uint?> Styles { get; set; }
    }
}
