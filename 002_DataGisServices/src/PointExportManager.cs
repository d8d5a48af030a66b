/*
 * Exports GNSS tracker points to CSV, Excel or KML files. ExportPointAndSave picks the extension
 * from the format, deletes any existing file of that name, and writes it through one of the three
 * export methods. The CSV and KML methods return text that it writes with File.WriteAllText, while
 * the Excel method writes the file itself. CSV and Excel emit the same seven fields per point:
 * time, latitude, longitude, speed, course, altitude and reliability as 1 or 0. KML text comes
 * from KmlToGpsTrack after optional filtering.
 */
using Data.Gis.Services.Converters.Kml;
using System;
using System.Collections.Generic;
using Torsalin.Common;
using System.IO;
using System.Text;
using System.Drawing;
using Torsalin.Common.Reporting;
using Torsalin.ReferenceCollector;

using System.Data;
using Data.Gis.Model.BaseObject;
using System.Linq;
using System.Globalization;

namespace Data.Gis.Services
{
    /// <summary>
    /// Сервис экспорта точек ГНСС треккера
    /// </summary>
    public class PointExportManager
    {
        /// <summary>
        /// Выполняет экспорт точек трекинга в файл и сохраняет его на диск.
        /// </summary>
        /// <param name="points">Массив точек для экспорта.</param>
        /// <param name="format">Формат экспорта.</param>
        /// <param name="fileNameWithoutExt">Имя файла без расширения.</param>
        /// <returns></returns>
        public string ExportPointAndSave(IList<GPSPoint> points, ExportFomat format, string fileNameWithoutExt)
        {
            // A format not covered by the switch writes nothing and returns this empty name.
            string fileName = "";

            switch (format)
            {
                case ExportFomat.Csv:
                    {
                        fileName = fileNameWithoutExt + ".csv";
                        // Any existing file with the same name is removed before writing.
                        if (File.Exists(fileName))
                        {
                            File.Delete(fileName);
                        }
                        // CSV is written with Encoding.Default, while KML below uses UTF-8.
                        File.WriteAllText(fileName, this.ExportPointCSV(points), Encoding.Default);
                        break;
                    }

                case ExportFomat.Excel:
                    {
                        fileName = fileNameWithoutExt + ".xlsx";
                        if (File.Exists(fileName))
                        {
                            File.Delete(fileName);
                        }
                        // The Excel writer creates the file from the name itself.
                        this.ExportPointExcel(points, fileName);
                        break;
                    }
                case ExportFomat.Kml:
                    {
                        fileName = fileNameWithoutExt + ".kml";
                        if (File.Exists(fileName))
                        {
                            File.Delete(fileName);
                        }
                        // KML export drops points with a zero coordinate and unreliable points,
                        // and draws the track in red.
                        File.WriteAllText(fileName, this.ExportPointKML(points, Color.Red, true, true), Encoding.UTF8);
                        break;
                    }
            }
            GC.Collect();
            return fileName;
        }

        /// <summary>
        /// Открывает папку и выделяет файл
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        public void OpenFolderAndMarkFile(string fileName)
        {
            System.Diagnostics.Process.Start("explorer.exe", "/select, " + fileName);
        }

        #region Экспорт
        /// <param name="points"></param>
        /// <param name="fileName"></param>
        public void ExportPointExcel(IList<GPSPoint> points, string fileName)
        {
            // The writer is created with OverwriteMode.Overwrite and disposed by the using block
            // after saving.
            using (IExcelWriter w = RC.GetUnsafe<IExcelManager>().CreateNew(fileName, OverwriteMode.Overwrite))
            {
                
                //Настройки стиля
                uint fontStyle = w.CreateFontStyle(null, null, true, false, false, null);
                // All header cells share one style, combining the created font style with a border
                // style whose four borders are Thin.
                uint bordStyle = w.CreateBorderStyle(BorderStyle.Thin, BorderStyle.Thin, BorderStyle.Thin, BorderStyle.Thin);
                uint headerStyle = w.CreateStyle(fontStyle, null, bordStyle, null, null, null, null, null, null);


                // Row 1 holds the seven headings in columns A to G, each 20 wide; data rows start
                // at row 2 below them.
                w.SetCellValue("A", 1, "Время");
                w.SetCellStyle("A", 1, headerStyle);
                w.SetColumnWidth("A", 20);

                w.SetCellValue("B", 1, "Широта");
                w.SetCellStyle("B", 1, headerStyle);
                w.SetColumnWidth("B", 20);

                w.SetCellValue("C", 1, "Долгота");
                w.SetCellStyle("C", 1, headerStyle);
                w.SetColumnWidth("C", 20);

                w.SetCellValue("D", 1, "Скорость");
                w.SetCellStyle("D", 1, headerStyle);
                w.SetColumnWidth("D", 20);

                w.SetCellValue("E", 1, "Курс");
                w.SetCellStyle("E", 1, headerStyle);
                w.SetColumnWidth("E", 20);

                w.SetCellValue("F", 1, "Высота");
                w.SetCellStyle("F", 1, headerStyle);
                w.SetColumnWidth("F", 20);

                w.SetCellValue("G", 1, "Актуальность");
                w.SetCellStyle("G", 1, headerStyle);
                w.SetColumnWidth("G", 20);

                //Заполняем таблицу
                using (DataTable dataTable = new DataTable())
                {
                    // Column order here must match headings A to G, because the table is inserted
                    // as one block at A2; time is stored as preformatted text, not as a date.
                    dataTable.Columns.Add("DateTime", typeof(string));
                    dataTable.Columns.Add("Latitude", typeof(double));
                    dataTable.Columns.Add("Longitude", typeof(double));
                    dataTable.Columns.Add("Speed", typeof(int));
                    dataTable.Columns.Add("Course", typeof(double));
                    dataTable.Columns.Add("Altitude", typeof(int));
                    dataTable.Columns.Add("Reliability", typeof(Byte));


                    foreach (GPSPoint point in points)
                    {
                        // Reliability is turned into 1 or 0 for the Byte column.
                        dataTable.Rows.Add(new object[7]{  point.DateTime.ToString("dd.MM.yyyy HH:mm:ss"),
                                                                            point.Latitude,
                                                                            point.Longitude,
                                                                            point.Speed,
                                                                            point.Course,
                                                                            point.Altitude,
                                                                            point.Reliability?1:0});
                    }
                    // The whole table goes below the header row in one call before the workbook is
                    // saved.
                    w.InsertLargeTable("A", 2, dataTable);
                    //Сохраняем
                    w.Save();
                }
            }
        }

        /// <summary>
        /// Экспорт точек
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public string ExportPointCSV(IList<GPSPoint> points)
        {
            //заголовок
            const string head = "Время;Широта;Долгота;Скорость;Курс;Высота;Актуальность";

            //формируем csv
            StringBuilder sb = new StringBuilder();

            //добавили заголовок
            sb.AppendLine(head);

            // Russian culture formats numbers with a comma decimal separator, e.g. 55.75 becomes
            // 55,75, and the semicolon field separator does not clash with it.
            var culture = CultureInfo.GetCultureInfo("ru-Ru");

            points.ToList().ForEach(x =>
            {

                // Each data row ends with a trailing semicolon, unlike the header line; time uses
                // day.month.year with a 24-hour clock.
                sb.AppendLine(string.Format("{0};{1};{2};{3};{4};{5};{6};",
                              x.DateTime.ToString("dd.MM.yyyy HH:mm:ss"),
                              x.Latitude.ToString(culture),
                              x.Longitude.ToString(culture),
                              x.Speed.ToString(culture),
                              x.Course.ToString(culture),
                              x.Altitude.ToString(culture),
                              x.Reliability?"1":"0"));
            });
            return sb.ToString();
        }

        /// <summary>
        /// Экспорт точек
        /// Может убирать точки с нулевыми координатами и неактуальные точки
        /// </summary>
        /// <param name="points"></param>
        /// <param name="trackColor">Цвет трека</param>
        /// <param name="excludeNullLatLon">Убирать точки с нулевыми координатами</param>
        /// <param name="excludeNotActuality">Убирать неактуальные точки</param>
        /// <returns></returns>
        public string ExportPointKML(IList<GPSPoint> points, Color trackColor, bool excludeNullLatLon = false, bool excludeNotActuality = false)
        {

            if (excludeNullLatLon)
            {
                // A point is dropped when either coordinate is exactly zero, not only when both
                // are.
                points = points.Where(x => (x.Latitude != 0 && x.Longitude != 0)).ToList();
            }

            if (excludeNotActuality)
            {
                // Points with Reliability false are dropped; both filters build new lists, so the
                // caller's list is left unchanged.
                points = points.Where(x => x.Reliability == true).ToList();
            }

            // Serialization to KML text, including the track color, is done by KmlToGpsTrack.
            return KmlToGpsTrack.PointsToXmlString(points, trackColor);
        }

        #endregion
    }
}
