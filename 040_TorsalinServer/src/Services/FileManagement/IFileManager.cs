using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;

namespace Torsalin.Server.Services.FileManagement {
    /// <summary>
    /// IFileManager
    /// Сервис управления файлами WCF
    /// </summary>
    [ServiceContract]
    public interface IFileManager {
        /// <summary>
        /// Получить поток файла
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        /// <returns>Поток файла</returns>
        [OperationContract]
        Stream GetFileStream(string fileName);

        /// <summary>
        /// Загрузить файл
        /// </summary>
        /// <param name="inputStream">Потоковый файл</param>
        [OperationContract]
        void UploadByFileStream(FileStreamDescribed inputStream);

        /// <summary>
        /// Получить размер файла
        /// </summary>
        /// <param name="filename">Имя файла</param>
        /// <returns>Размер файла, байт</returns>
        [OperationContract]
        long GetFileSize(string filename);

        /// <summary>
        /// Удалить файл
        /// </summary>
        /// <param name="filename">Имя файла</param>
        [OperationContract]
        void RemoveFile(string filename);

        /// <summary>
        /// Получить список имен логических дисков.
        /// </summary>
        /// <returns>Список дисков</returns>
        [OperationContract]
        List<String> GetDisks();

        /// <summary>
        /// Получить содержимое директории
        /// </summary>
        /// <param name="dir">Путь директории</param>
        /// <param name="masks">Список масок получаемых файлов</param>
        /// <returns>Список файлов и директорий</returns>
        [OperationContract]
        List<string> GetDirectoryContent(string dir, string[] masks);

        /// <summary>
        /// Получить строку TXT-файла
        /// </summary>
        /// <param name="filepath">Путь файла</param>
        /// <param name="fromLetter">С какого символа файла читать</param>
        /// <param name="readLines">Сколько строк прочесть</param>
        /// <returns>Строка файла</returns>
        [OperationContract]
        String GetTxtFileString(string filepath, long fromLetter, int readLines);
    }

}
