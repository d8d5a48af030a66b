using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Data.Gis.Model.Models;
using Data.Gis.Model.Utility;
using Data.Gis.Services.Interfaces;

namespace Data.Gis.Services.Controllers
{
    /// <summary>
    /// Список последних открытых карт; сохраняется как XML в байтах настроек карты
    /// </summary>
    public class QuickMapSaver : IQuickMapSaver
    {
        public QuickMapSaver()
        {
            QMaps = new Dictionary<string, QuickMap>(StringComparer.OrdinalIgnoreCase);
        }

        public string MapPath { get; set; }

        public SHashtable OldMapXSettingsHash { get; set; }

        public Dictionary<string, QuickMap> QMaps { get; private set; }

        /// <summary>
        /// Путь к карте по умолчанию: файл fileName в папке folder
        /// </summary>
        public static string GetDefaultMapPath(string folder, string fileName)
        {
            return Path.Combine(folder, fileName);
        }

        public void AddPathToTable(string path, string name)
        {
            if (string.IsNullOrEmpty(path))
                return;
            QMaps[path] = new QuickMap { Path = path, Name = name, Time = DateTime.Now };
        }

        public void Initialize(byte[] data, bool merge)
        {
            if (!merge)
                QMaps.Clear();
            if (data == null || data.Length == 0)
                return;
            List<QuickMap> maps;
            using (var ms = new MemoryStream(data))
                maps = (List<QuickMap>)new XmlSerializer(typeof(List<QuickMap>)).Deserialize(ms);
            // При слиянии у одной и той же карты остаётся более позднее время открытия
            foreach (var map in maps.Where(m => !string.IsNullOrEmpty(m.Path)))
            {
                QuickMap known;
                if (!QMaps.TryGetValue(map.Path, out known) || known.Time < map.Time)
                    QMaps[map.Path] = map;
            }
        }

        public byte[] SaveBytes()
        {
            using (var ms = new MemoryStream())
            {
                new XmlSerializer(typeof(List<QuickMap>)).Serialize(ms, QMaps.Values.ToList());
                return ms.ToArray();
            }
        }
    }
}
