using Torsalin.MetaData.Interfaces;

namespace Torsalin.GenUI.Interfaces;

/// <summary>
/// Интерфейс для описания построительного метода Card'ы по данным, 
/// полученным из конфигурационного файла.
/// </summary>
public interface ICardBuilder
{
    /// <summary>
    /// Build a new interface instance with the initialized state.
    /// </summary>
    /// <param name="cardConfiguration">Configuration object with specified parameters.</param>
    /// <returns>Initialized IGenUICard.</returns>
    IGenUICard Build(IConfiguration cardConfiguration);
}
