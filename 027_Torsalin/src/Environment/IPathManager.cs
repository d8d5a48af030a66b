namespace Torsalin.Environment
{
    /// <summary>
    /// Интерфейс к сервису путей среды
    /// </summary>
    public interface IPathManager
    {
        /// <summary>
        /// Путь к файлу дислокации объектов
        /// </summary>
        string ConfigurationDOD { get; }

        /// <summary>
        /// Путь к каталогу файлов конфигурации системы
        /// типа Default
        /// </summary>
        string ConfigurationDefault { get; }

        /// <summary>
        /// Путь к каталогу файлов конфигурации системы
        /// типа Custom
        /// </summary>
        string ConfigurationCustom { get; }

        /// <summary>
        /// Путь к каталогу файлов конфигурации системы
        /// типа Permission
        /// </summary>
        string ConfigurationPermission { get; }

        /// <summary>
        /// Путь к каталогу файлов, которые можно безболючно удалять
        /// </summary>
        string TempPath { get; }
        
        /// <summary>
        /// Путь к каталогу шаблонов
        /// </summary>
        string Templates { get; }

        /// <summary>
        /// Каталог для временных файлов отчетов. 
        /// </summary>
        string ReportTempPath { get; }

        /// <summary>
        /// Путь "Мои документы" из реестра ОС
        /// </summary>
        string MyDocuments { get; }

        /// <summary>
        /// Текущий путь расположения приложения.
        /// </summary>
        string ExecutingLocation { get; }
        
        /// <summary>
        /// Получить значение типового пути
        /// </summary>
        /// <param name="name">Имя</param>
        string GetPath(string name);

        /// <summary>
        /// Присвоить значение типовому пути
        /// </summary>
        /// <param name="name">Имя</param>
        /// <param name="value">Значение</param>
        void SetPath(string name, string value);


        /// <summary>
        /// Сгенерировать новое уникальное название для файла
        /// </summary>
        /// <param name="directoryName">Название директории</param>
        /// <param name="fileName">Начальное название файла</param>
        /// <param name="extensionName">Расширения файла от 3-ми символов</param>
        /// <returns>Новое уникальное название для файла</returns>
        string GenerateUniqName(string directoryName, string fileName, string extensionName);
    }
}
