using System;

namespace Torsalin.Server.Configuration
{
    /// <summary>
    /// Конфигурация задачи/сервиса, прочитанная из xml-описания; PreRequirementsManager хранит
    /// конфигурации задач предварительной подготовки по их идентификатору.
    /// </summary>
    [Serializable]
    public class AbstractConfig
    {
    }
}
