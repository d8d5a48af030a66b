using System.Windows;
using Torsalin.GenUI.Enums;
using Torsalin.MetaData.Configuration.Card;

namespace Torsalin.GenUI.Interfaces;

public interface IGenUICard
{
    /// <summary>
    /// Must be called before Save, so the card knows its object and mode.
    /// </summary>
    void Initialize(object editedObject, CardEditMode mode);

    CardDefinition CardConfig { get; }
    
    /// <summary>
    /// Сохраняет данные, введенные пользователем.
    /// </summary>
    bool Save();
}
