using Torsalin.MetaData.Configuration.Part;

namespace Torsalin.GenUI.Interfaces;

/// <summary>
/// Интерфейс для описания построительного метода парта по данным, 
/// полученным из конфигурационного файла.
/// </summary>
public interface IPartBuilder
{
    /// <summary>
    /// Build a new interface instance with the initialized state.
    /// </summary>
    /// <param name="partDefinition">Configuration object with specified parameters.</param>
    /// <returns>Initialized IPart.</returns>
    IPart Build(PartDefinition partDefinition);

    /// <summary>
    /// Построить акутальные definition для парта
    /// </summary>
    PartDefinition GetRealPartDefinition(PartDefinition partDefinition);
}
