using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO.Packaging;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Torsalin.Common.Collections;
using System.Data.Objects;
using Torsalin.Common.Reporting.Enum;


namespace Torsalin.Common.Reporting
{
    /// <summary>
    /// Класс для работы с Excel-файлами
    /// </summary>
    public interface IExcelWriter : IDisposable
    {
        /// <summary>
        /// Имя файла
        /// </summary>
        string FileName { get; }

        /// <summary>
        /// Document properties of the Open XML package.
        /// </summary>
        PackageProperties PackageProperties { get; }

        /// <summary>
        /// Controls whether formulas are calculated.
        /// </summary>
        bool IsCalculationEnabled { get; set; }

        /// <summary>
        /// When set, zero values appear as empty cells.
        /// </summary>
        bool IsShowEmptyCellsInsteadOfZero { get; set; }

        /// <summary>
        /// Устанавливает позицию левой верхней ячейки чарта
        /// </summary>
        /// <param name="chartName"></param>
        /// <param name="topLeftColumn"></param>
        /// <param name="topLeftRow"></param>
        void SetChartPosition(string chartName, int topLeftColumn, int topLeftRow);

        /// <summary>
        /// Заполняет параметры позиции чарта по имени
        /// </summary>
        /// <param name="chartName"></param>
        /// <param name="topLeftColumn"></param>
        /// <param name="topLeftRow"></param>
        /// <param name="bottomRightColumn"></param>
        /// <param name="bottomRightRow"></param>
        void GetChartPosition(string chartName, out int topLeftColumn, out int topLeftRow, out int bottomRightColumn, out int bottomRightRow);

        /// <summary>
        /// Устанавливает ссылки на начало и конец координатной оси и данных, первого чарта на листе
        /// </summary>
        /// <param name="oxSignRangeCellRef1"></param>
        /// <param name="oxSignRangeCellRef2"></param>
        /// <param name="dataCellRef1"></param>
        /// <param name="dataCellRef2"></param>
        void SetChartDataCells(string oxSignRangeCellRef1, string oxSignRangeCellRef2, string dataCellRef1, string dataCellRef2);

        /// <summary>
        /// Устанавливает ссылки на начало и конец координатной оси и данных, чарта с именем chartName
        /// </summary>
        /// <param name="oxSignRangeCellRef1"></param>
        /// <param name="oxSignRangeCellRef2"></param>
        /// <param name="dataCellRef1"></param>
        /// <param name="dataCellRef2"></param>
        void SetChartDataCells(string chartName, string oxSignRangeCellRef1, string oxSignRangeCellRef2, string dataCellRef1, string dataCellRef2);

        /// <summary>
        /// T is the Open XML chart element type; serieIndex -1 means no index is given.
        /// </summary>
        void SetChartDataCells<T>(string chartName, string seriesName, string oxSignRangeCellRef1, string oxSignRangeCellRef2, string dataCellRef1, string dataCellRef2, int serieIndex = -1, bool isCheckType = false) where T : OpenXmlCompositeElement;
        /// <summary>
        /// Возвращает содержимое ячейки с указанными координатами
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        string GetCellValue(string column, int row);
        /// <summary>
        /// Возвращает содержимое комментария ячейки с указанными координатами
        /// </summary>
        string GetCommentValue(string column, int row);

        /// <summary>
        /// Устанавливает фильтр для заданного диапазона ячеек
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        /// <param name="columnCount"></param>
        void SetAutoFilter(string column, int row, int columnCount);

        /// <summary>
        /// Удаляет фильтр для всех ячеек
        /// </summary>
        void RemoveAutoFilter();

        /// <summary>
        /// Устанавливает колонтитулы
        /// </summary>
        /// <param name="header">Тег &header</param>
        /// <param name="footer">Тег &footer</param>
        void SetHeaderFooter(Header header, Header footer);

        /// <summary>
        /// Устанавливает колонтитулы
        /// </summary>
        /// <param name="firstHeader">Тег &FirstHeader</param>
        /// <param name="firstFooter">Тег &FirstFooter</param>
        /// <param name="evenHeader">Тег &EvenHeader</param>
        /// <param name="evenFooter">Тег &EvenFooter</param>
        /// <param name="oddHeader">Тег &OddHeader</param>
        /// <param name="oddFooter">Тег &OddFooter</param>
        void SetHeaderFooter(Header firstHeader, Header firstFooter, Header evenHeader, Header evenFooter, Header oddHeader, Header oddFooter);
      
        /// <summary>
        /// Копирует указанный регион в указанную позицию
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        /// <param name="columnCount"></param>
        /// <param name="rowCount"></param>
        /// <param name="targetColumn"></param>
        /// <param name="targetRow"></param>
        void CopyRegion(string column, int row, int columnCount, int rowCount, string targetColumn, int targetRow);

        /// <summary>
        /// Очищает указанный регион
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        /// <param name="columnCount"></param>
        /// <param name="rowCount"></param>
        void ClearRegion(string column, int row, int columnCount, int rowCount);

        /// <summary>
        /// Вставляет указанное количество строк перед указанной строкой
        /// </summary>
        /// <param name="row"></param>
        /// <param name="count"></param>
        void InsertRows(int row, int count);

        /// <summary>
        /// Удаляет указанное количество строк, начиная с указанной строки
        /// </summary>
        /// <param name="row"></param>
        /// <param name="count"></param>
        void DeleteRows(int row, int count);

        /// <summary>
        /// Вставляет указанное количество колонок перед указанной колонкой
        /// </summary>
        /// <param name="column"></param>
        /// <param name="count"></param>
        void InsertColumns(string column, int count);

        /// <summary>
        /// Удаляет указанное количество колонок, начиная с указанной колонки
        /// </summary>
        /// <param name="column"></param>
        /// <param name="count"></param>
        void DeleteColumns(string column, int count);

        /// <summary>
        /// Вставляет таблицу, заполненную данными
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        /// <param name="table"></param>
        void InsertSmallTable(string column, int row, DataTable table);

        /// <summary>
        /// Вставляет таблицу, заполненную объектами
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        /// <param name="objects"></param>
        /// <param name="fields"></param>
        void InsertSmallTable(string column, int row, IList objects, IList fields, bool isInsertZeroAsNull = false);

        /// <summary>
        /// Вставляет таблицу, заполненную данными, с оптимизацией размера таблицы
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        /// <param name="table"></param>
        void InsertLargeTable(string column, int row, DataTable table);

        /// <summary>
        /// Вставляет таблицу, заполненную объектами, с оптимизацией размера таблицы
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        /// <param name="objects"></param>
        /// <param name="fields"></param>
        void InsertLargeTable(string column, int row, IList objects, IList fields);

        /// <summary>
        /// Заменяет в документе все метки соотвествующими им свойствами объекта или элементами словаря
        /// </summary>
        /// <param name="implemetor"></param>
        /// <param name="prefix"></param>
        /// <param name="extTypes"></param>
        void ReplaceMarks(object implemetor, String prefix = null, IEnumerable<Type> extTypes = null);



        /// <summary>
        /// Производит замену в документе указанного текста на другой.
        /// </summary>
        /// <param name="oldText"></param>
        /// <param name="newText"></param>
        void ReplaceText(string oldText, string newText);

        /// <summary>
        /// Заменяет в документе все метки соотвествующими им элементами словаря.
        /// </summary>
        /// <param name="items"></param>
        void ReplaceMarks(IDictionary<string, object> items);

        /// <summary>
        /// Заменяет помеченные метками блоки документа соответствующих записям указанного перечисления.
        /// </summary>
        /// <param name="groupEnumerable"></param>
        /// <param name="extensionClasses"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        IDictionary<Object, IteratedTemplateReplaceResult> ReplaceIteratedGroupedMarks(IEnumerable groupEnumerable, List<Type> extensionClasses, params ObjectParameter[] parameters);
        /// <summary>
        /// Same grouped replacement with parameters given as name-value pairs instead of
        /// ObjectParameter.
        /// </summary>
        IDictionary<Object, IteratedTemplateReplaceResult> ReplaceIteratedGroupedMarks(IEnumerable groupEnumerable, List<Type> extensionClasses, params KeyValuePair<string, object>[] parameters);
        /// <summary>
        /// Takes several named data sets at once; results are keyed by group object.
        /// </summary>
        IDictionary<Object, IteratedTemplateReplaceResult> ReplaceIteratedGroupedMarks(IDictionary<String, IEnumerable> dataDictionary, List<Type> extensionClasses, params ObjectParameter[] parameters);

        /// <summary>
        /// Сохраняет изменения в файле
        /// </summary>
        void Save();

        /// <summary>
        /// Закрывает, сохраняет и возвращает содержимое
        /// </summary>
        /// <returns></returns>
        byte[] SaveAndClean();

        #region Листы

        /// <summary>
        /// Создаёт новый лист с заданным именем
        /// </summary>
        /// <param name="name"></param>
        /// <param name="sheetStateValues"></param>
        void CreateSheet(string name, SheetStateValues sheetStateValues = SheetStateValues.Visible);

        /// <summary>
        /// Возвращает индекс листа по имени
        /// </summary>
        /// <param name="sheetName"></param>
        /// <returns></returns>
        int GetSheetIndexByName(string sheetName);

        /// <summary>
        /// Inverse of GetSheetIndexByName.
        /// </summary>
        string GetSheetNameByIndex(int index);

        /// <summary>
        /// Делает активным лист с указанным индексом
        /// </summary>
        /// <param name="number"></param>
        void SetActiveSheet(int number);

        /// <summary>
        /// Скрывает лист с указанным индексом
        /// </summary>
        /// <param name="number"></param>
        void HideSheet(int number);

        /// <summary>
        /// Делает видимым лист с указанным индексом
        /// </summary>
        /// <param name="number"></param>
        void UnhideSheet(int number);
        #endregion

        /// <summary>
        /// Возвращает индекс активного листа
        /// </summary>
        /// <returns></returns>
        int GetActiveSheet();

        #region Заполнение

        /// <summary>
        /// Выводит указанный текст в ячейку с указанными координатами
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        /// <param name="value"></param>
        void SetCellValue(string column, int row, string value);
        /// <summary>
        /// Вводит комментарий в ячейку с указанными координатами
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        /// <param name="value"></param>
        void SetCommentValue(string column, int row, string value);

        /// <summary>
        /// Выводит указанное число в ячейку с указанными координатами
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        /// <param name="value"></param>
        void SetCellValue(string column, int row, double value);

        /// <summary>
        /// Выводит указанное число в ячейку с указанными координатами
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        /// <param name="value"></param>
        void SetCellValue(string column, int row, decimal value);

        /// <summary>
        /// Вставляет в сводный отчет функцию СУММЕСЛИ для указанных колонок
        /// </summary>
        /// <param name="conditionColumn"></param>
        /// <param name="condition"></param>
        /// <param name="columns"></param>
        /// <param name="row"></param>
        /// <param name="sumStartRow"></param>
        /// <param name="sumEndRow"></param>
        void InsertSummIfFunctionAtColumns(string conditionColumn, string condition, string[] columns, int row, int sumStartRow, int sumEndRow);

        /// <summary>
        /// Вставляет в сводный отчет функцию СУММЕСЛИ для указанной ячейки
        /// </summary>
        /// <param name="conditionColumn"></param>
        /// <param name="condition"></param>
        /// <param name="columnToSum"></param>
        /// <param name="row"></param>
        /// <param name="sumStartRow"></param>
        /// <param name="sumEndRow"></param>
        void InsertSummIfFunctionAt(string conditionColumn, string condition, string columnToSum, int row, int sumStartRow, int sumEndRow);

        /// <summary>
        /// Вставляет в сводный отчет функцию СУММ для указанных колонок
        /// </summary>
        /// <param name="columns"></param>
        /// <param name="row"></param>
        /// <param name="sumStartRow"></param>
        /// <param name="sumEndRow"></param>
        void InsertSummFunctionAtColumns(string[] columns, int row, int sumStartRow, int sumEndRow);

        /// <summary>
        /// Вставляет в сводный отчет функцию СУММ для указанной ячейки
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        /// <param name="sumStartRow"></param>
        /// <param name="sumEndRow"></param>
        void InsertSummFunctionAt(string column, int row, int sumStartRow, int sumEndRow);

        /// <summary>
        /// Выводит указанное число в ячейку с указанными координатами
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        /// <param name="value"></param>
        void SetCellValue(string column, int row, int value);

        /// <summary>
        /// Выводит указанную дату в ячейку с указанными координатами
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        /// <param name="value"></param>
        void SetCellValue(string column, int row, DateTime value);

        /// <summary>
        /// Выводит указанное значение в ячейку с указанными координатами с указанным типом данных
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        /// <param name="value"></param>
        void SetCellValue(string column, int row, object value, ValueType valueType);

        /// <summary>
        /// Выводит указанную формулу в ячейку с указанными координатами
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        /// <param name="formula"></param>
        void SetCellFormula(string column, int row, string formula);
        #endregion

        #region Вспомогательные методы
        /// <summary>
        /// Преобразует индекс колонки к букве
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        string ColumnIndexToName(int index);

        /// <summary>
        /// Преобразует букву колонки к индексу
        /// </summary>
        /// <param name="column"></param>
        /// <returns></returns>
        int ColumnNameToIndex(string column);

        /// <summary>
        /// Возвращает номер строки по ссылке на ячейку
        /// </summary>
        /// <param name="cellRef"></param>
        /// <returns></returns>
        int GetCellRowIndex(string cellRef);

        /// <summary>
        /// Возвращает имя колонки по ссылке на ячейку
        /// </summary>
        /// <param name="cellRef"></param>
        /// <returns></returns>
        string GetCellColumnName(string cellRef);
        #endregion

        #region Cтиль
        /// <summary>
        /// Создаёт стиль ячейки с указанными границами
        /// </summary>
        /// <param name="top"></param>
        /// <param name="bottom"></param>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        uint CreateBorderStyle(BorderStyle top = BorderStyle.None, BorderStyle bottom = BorderStyle.None, BorderStyle left = BorderStyle.None, BorderStyle right = BorderStyle.None);

        /// <summary>
        /// Создаёт стиль ячейки с указанным фоном
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        uint CreateFillStyle(System.Drawing.Color color);

        /// <summary>
        /// Создаёт стиль ячейки с указанным начертанием шрифта
        /// </summary>
        /// <param name="fontName"></param>
        /// <param name="fontSize"></param>
        /// <param name="isBold"></param>
        /// <param name="isItalic"></param>
        /// <param name="isUnderline"></param>
        /// <param name="color"></param>
        /// <returns></returns>
        uint CreateFontStyle(string fontName = null, double? fontSize = null, bool isBold = false, bool isItalic = false, bool isUnderline = false, System.Drawing.Color? color = null);

        /// <summary>
        /// Подменяет шрифт в документе указанным.
        /// </summary>
        void FontSubstitute(string fontName);

        /// <summary>
        /// Создаёт стиль ячейки
        /// </summary>
        /// <param name="fontStyleIndex"></param>
        /// <param name="fillStyleIndex"></param>
        /// <param name="borderStyleIndex"></param>
        /// <param name="numberFormatId"></param>
        /// <param name="horizontalAlignment"></param>
        /// <param name="verticalAlignment"></param>
        /// <param name="wrapText"></param>
        /// <returns></returns>
        uint CreateStyle(uint? fontStyleIndex = null, uint? fillStyleIndex = null, uint? borderStyleIndex = null, uint? numberFormatId = null, HorizontalAlignment? horizontalAlignment = null, VerticalAlignment? verticalAlignment = null, bool? wrapText = null, int? textRotation = null, bool? textVertical = null);

        /// <summary>
        /// Устанавливает стиль для ячейки
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        /// <param name="styleIndex"></param>
        void SetCellStyle(string column, int row, uint styleIndex);

        /// <summary>
        /// Возвращает стиль ячейки
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        uint? GetCellStyle(string column, int row);

        /// <summary>
        /// Возвращает описание формата ячейки
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        CellFormat GetCellFormat(string column, int row);

        /// <summary>
        /// Возвращает описание формата ячейки
        /// </summary>
        /// <param name="styleIndex"></param>
        /// <returns></returns>
        CellFormat GetCellFormat(uint? styleIndex);

        /// <summary>
        /// Устанавливает ширину колонки
        /// </summary>
        /// <param name="column"></param>
        /// <param name="width"></param>
        void SetColumnWidth(string column, double? width);

        /// <summary>
        /// Возвращает ширину колонки
        /// </summary>
        /// <param name="column"></param>
        /// <returns></returns>
        double? GetColumnWidth(string column);

        /// <summary>
        /// Устанавливает высоту строки
        /// </summary>
        /// <param name="row"></param>
        /// <param name="height"></param>
        void SetRowHeight(int row, double? height);

        /// <summary>
        /// Возвращает высоту строки
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        double? GetRowHeight(int row);

        /// <summary>
        /// Прячет колонку с указанным именем
        /// </summary>
        /// <param name="column"></param>
        void HideColumn(string column);

        /// <summary>
        /// Прячет строку
        /// </summary>
        void HideRow(int row);

        /// <summary>
        /// Вставляет разрыв страницы перед указанной строкой
        /// </summary>
        /// <param name="row"></param>
        void InsertPageBreak(int row);

        /// <summary>
        /// Adds page breaks between the groups returned by ReplaceIteratedGroupedMarks.
        /// </summary>
        void InsertPageBreaksByGroups(IDictionary<Object, IteratedTemplateReplaceResult> results);

        /// <summary>
        /// Объединяет ячейки начиная с указанной.
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        /// <param name="columnCount"></param>
        /// <param name="rowCount"></param>
        void MergeCells(string column, int row, int columnCount, int rowCount);

        /// <summary>
        /// Фиксирует неподвижным указанный столбец с указанной строкой
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        void Freeze(string column, int row);

        /// <summary>
        /// Вставляет картинку
        /// </summary>
        /// <param name="imagePath"></param>
        void InsertImage(string imagePath);

        /// <summary>
        /// Создаёт словарь координат и стилей, который можно заполнить данными
        /// </summary>
        /// <param name="row"></param>
        /// <param name="startColumn"></param>
        /// <param name="endColumn"></param>
        /// <returns></returns>
        Dictionary<string, string> GetTemplatePropertiesMap(int row, string startColumn, string endColumn);

        /// <summary>
        /// Вставляет элементы списка в словарь координат и стилей
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="propertyTemplateMap"></param>
        /// <param name="templateRow"></param>
        /// <param name="startRow"></param>
        /// <param name="lastColumn"></param>
        /// <param name="items"></param>
        void InsertItemsByMap<T>(Dictionary<string, string> propertyTemplateMap, int templateRow, int startRow, char lastColumn, List<T> items, bool isNullAsZeroOrEmpty = true);

        /// <summary>
        /// captions and columnsData go in column order, one data list per caption.
        /// </summary>
        void SetAutoFitWidthForAllColumns(IList<string> captions, List<List<string>> columnsData);

        /// <summary>
        /// Result is kept between minWidth and maxWidth, 2 and 50 by default.
        /// </summary>
        double GetColumnAutoFitWidth(string caption, IList<string> data, double minWidth = 2, double maxWidth = 50);

        /// <summary>
        /// T is the Open XML chart type; parameters are keyed by SerieParamEnum.
        /// </summary>
        void AddChartSerie<T>(string chartName, string column, int row, Dictionary<SerieParamEnum, object> parameters, UInt32Value serieIndex) where T : OpenXmlCompositeElement;
        #endregion
    }
}
