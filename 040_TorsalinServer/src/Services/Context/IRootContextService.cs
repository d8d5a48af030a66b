using System.Collections.Generic;
using Torsalin.Common.Data;

namespace Torsalin.Server.Services.Context
{
    // Интерфейс сервиса корневого контекста
    public interface IRootContextService
    {
        // Получает настройки источника данных по имени
        DataSourceSetting GetDataSourceSetting(string name);

        // Список источников данных
        List<string> GetDataSources { get; }
    }
}
