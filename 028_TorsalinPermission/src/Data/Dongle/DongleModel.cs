using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.Xml.Serialization;

namespace Data.Dongle.Model
{
    /// <summary>
    /// Зарегистрированный на сервере ключ клиента (таблица Dongle базы ключей)
    /// </summary>
    [Table(Name = "Dongle")]
    public class Dongle
    {
        /// <summary>
        /// Адрес ключа
        /// </summary>
        [Column(IsPrimaryKey = true)]
        public int Address { get; set; }

        [Column]
        public string Name { get; set; }

        [Column]
        public bool IsActive { get; set; }

        /// <summary>
        /// Число разрешенных подключений
        /// </summary>
        [Column]
        public int Count { get; set; }

        /// <summary>
        /// Дата блокировки (null - без блокировки)
        /// </summary>
        [Column]
        public DateTime? DateBlock { get; set; }
    }

    /// <summary>
    /// Ключ в файле привязки ключей
    /// </summary>
    public class HardLockKey
    {
        [XmlAttribute]
        public int Address { get; set; }

        [XmlAttribute]
        public int Count { get; set; }

        public DateTime? DateBlock { get; set; }
    }

    /// <summary>
    /// Содержимое файла привязки ключей
    /// </summary>
    [XmlRoot("Dongles")]
    public class DonglesBinding
    {
        private List<HardLockKey> dongles = new List<HardLockKey>();

        [XmlElement("Dongle")]
        public List<HardLockKey> Dongles
        {
            get { return dongles; }
            set { dongles = value; }
        }
    }

    /// <summary>
    /// Файл привязки ключей: путь относительно каталога файлов ключей и его содержимое
    /// </summary>
    public class DongleFile
    {
        public DongleFile(string url)
        {
            Url = url;
            File = new DonglesBinding();
        }

        public string Url { get; private set; }

        public DonglesBinding File { get; set; }
    }
}
