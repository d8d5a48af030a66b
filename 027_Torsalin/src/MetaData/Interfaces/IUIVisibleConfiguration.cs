namespace Torsalin.MetaData.Interfaces
{
    /// <summary>
    /// Описывает interface свойств конфигурационных сущностей, который
    /// может быть отображен в интерфейсном редакторе
    /// </summary>
    public interface IUIVisibleConfiguration : IConfiguration
    {
        /// <summary>
        /// имя конфигурации на родном языке
        /// </summary>
        string NativeName { get; }
        /// <summary>
        /// Описание конфигурации
        /// </summary>
        string Description { get; }
    }
}
