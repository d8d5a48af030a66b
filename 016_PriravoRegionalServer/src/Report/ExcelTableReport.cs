using System;
using System.Collections.Generic;
using System.IO;
using Torsalin.Common.Reporting;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Лист Excel отчета-таблицы: имя отчета в A1, подписи столбцов в строке 3, строки данных с 4-й.
    /// Пустое значение оставляет ячейку пустой, дата пишется датой, строка - строкой, прочее - числом.
    /// </summary>
    internal static class ExcelTableReport
    {
        /// <summary>
        /// Пишет таблицу в новый файл каталога (имя файла - имя отчета) и возвращает путь к файлу
        /// </summary>
        public static string Write(IExcelManager excel, string directory, string title, string[] captions, IEnumerable<object[]> rows)
        {
            Directory.CreateDirectory(directory);
            using (IExcelWriter ew = excel.CreateNew(Path.Combine(directory, title + ".xlsx"), OverwriteMode.Suffix))
            {
                ew.SetCellValue("A", 1, title);
                for (int i = 0; i < captions.Length; i++)
                    ew.SetCellValue(ew.ColumnIndexToName(i), 3, captions[i]);

                int row = 4;
                foreach (object[] values in rows)
                {
                    for (int i = 0; i < values.Length; i++)
                    {
                        string column = ew.ColumnIndexToName(i);
                        if (values[i] is DateTime)
                            ew.SetCellValue(column, row, (DateTime)values[i]);
                        else if (values[i] is string)
                            ew.SetCellValue(column, row, (string)values[i]);
                        else if (values[i] != null)
                            ew.SetCellValue(column, row, Convert.ToDecimal(values[i]));
                    }
                    row++;
                }

                ew.Save();
                return ew.FileName;
            }
        }

        /// <summary>
        /// Ответ задачи - записанный файл
        /// </summary>
        public static void Fill(ReportWrapper report, string fileName)
        {
            report.FileName = Path.GetFileNameWithoutExtension(fileName);
            report.FileExtension = Path.GetExtension(fileName);
            report.Body = File.ReadAllBytes(fileName);
        }
    }
}
