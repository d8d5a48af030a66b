using System.Collections.Generic;
using Torsalin.GenUI.Enums;
using Torsalin.MetaData.Configuration.Part;

namespace Torsalin.GenUI.Interfaces;

/// <summary>
/// Представляет часть документа(парт).
/// Имеет редактируемые части.
/// </summary>
public interface IPart
{
    /// <summary>
    /// Инициализация с эдит-объектом
    /// </summary>
    void Initialize(object data);

    /// <summary>
    /// Инициализация с эдит-объектом и режимом редактирования.
    /// </summary>
    void Initialize(object data, CardEditMode editMode, Dictionary<string,object> args);

    /// <summary>
    /// Вызывается при активации редактора.
    /// </summary>
    void Activated();

    /// <summary>
    /// Вызывается при деактивации редактора.
    /// </summary>
    void Deactivated();

    /// <summary>
    /// Called when the part's control is loaded into the visual tree, which can happen later than
    /// Initialize because parts are built asynchronously.
    /// </summary>
    void PartLoaded();

    void PartUnloaded();

    /// <summary>
    /// Парт конфигурации
    /// </summary>
    PartDefinition PartDefinition { get; }
}
