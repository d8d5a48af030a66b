using System.Collections.Generic;
using Data.Gis.Model.Models;
using Data.Gis.Model.Utility;

namespace Data.Gis.Services.Interfaces
{
    /// <summary>
    /// Хранит текущую карту, её настройки и список последних открытых карт
    /// </summary>
    public interface IQuickMapSaver
    {
        /// <summary> Путь к текущей карте </summary>
        string MapPath { get; set; }

        /// <summary> Сохранённые настройки карты MapX </summary>
        SHashtable OldMapXSettingsHash { get; set; }

        /// <summary> Последние открытые карты по пути к файлу </summary>
        Dictionary<string, QuickMap> QMaps { get; }

        /// <summary> Добавляет (или обновляет) карту в списке быстрого доступа </summary>
        void AddPathToTable(string path, string name);

        /// <summary> Загружает список из сохранённых байтов; merge - добавить к уже имеющимся </summary>
        void Initialize(byte[] data, bool merge);

        /// <summary> Список быстрого доступа для сохранения </summary>
        byte[] SaveBytes();
    }
}
