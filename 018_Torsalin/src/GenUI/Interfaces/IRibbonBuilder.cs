using Torsalin.MetaData.Interfaces;

namespace Torsalin.GenUI.Interfaces;

/// <summary>
/// Интерфейс для описания построительного метода Ribbon'а по данным, 
/// полученным из конфигурационного файла.
/// </summary>
public interface IRibbonBuilder
{
    /// <summary>
    /// Build a new interface instance with the initialized state.
    /// </summary>
    /// <param name="ribbonDefinition">Configuration object with specified parameters.</param>
    /// <returns>Initialized Ribbon.</returns>
    object Build(IConfiguration ribbonDefinition);
}
