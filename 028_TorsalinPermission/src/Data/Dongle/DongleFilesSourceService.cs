using System.IO;
using System.Xml.Serialization;
using Data.Dongle.Model;

namespace Data.Dongle.Services
{
    /// <summary>
    /// Файлы привязки ключей в каталоге файлов ключей (XML)
    /// </summary>
    public class DongleFilesSourceService
    {
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(DonglesBinding));
        private readonly string path;

        /// <param name="path">Каталог файлов ключей</param>
        public DongleFilesSourceService(string path)
        {
            this.path = path ?? string.Empty;
        }

        private string FullPath(string url)
        {
            return Path.Combine(path, url.Replace('\\', Path.DirectorySeparatorChar));
        }

        /// <summary>
        /// Файл привязки по пути относительно каталога; null - файла нет
        /// </summary>
        public DongleFile GetDonglesBindingByUrl(string url)
        {
            string fullPath = FullPath(url);
            if (!System.IO.File.Exists(fullPath))
                return null;

            using (var stream = System.IO.File.OpenRead(fullPath))
                return new DongleFile(url) { File = (DonglesBinding)serializer.Deserialize(stream) };
        }

        /// <summary>
        /// Записывает файл привязки (каталог создается)
        /// </summary>
        public void SaveDonglesBinding(DongleFile file)
        {
            string fullPath = FullPath(file.Url);
            string directory = Path.GetDirectoryName(fullPath);
            if (!string.IsNullOrEmpty(directory))
                Directory.CreateDirectory(directory);

            using (var stream = System.IO.File.Create(fullPath))
                serializer.Serialize(stream, file.File);
        }
    }
}
