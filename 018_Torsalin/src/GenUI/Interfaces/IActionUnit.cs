using System.Collections.Generic;

namespace Torsalin.GenUI.Interfaces;

public interface IActionUnit
{
    /// <summary>
    /// Имя действия (erp.dictGroup.List.MenuClick).
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Дружественное имя (в коде используется имя).
    /// </summary>
    string FriendlyName { get; }

    /// <summary>
    /// Источник действия (erp.dictGroup.List).
    /// </summary>
    string Source { get; }

    /// <summary>
    /// UI описание.
    /// </summary>
    string UIDescrition { get; }

    /// <summary>
    /// Конфигурация действия
    /// </summary>
    string Data { get; }

    /// <summary>
    /// Holds parameters that do not fit the fixed fields above; it may be empty.
    /// </summary>
    Dictionary<string, object> ExtraData { get; }
}
