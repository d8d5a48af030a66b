using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Torsalin.Common.Reporting
{
    /// <summary>
    /// Класс для работы с Word-файлами
    /// </summary>
    public interface IWordWriter : IDisposable
    {
        /// <summary>
        /// Имя файла
        /// </summary>
        string FileName { get; }

        /// <summary>
        /// Свойства пакета
        /// </summary>
        PackageProperties PackageProperties { get; }

        /// <summary>
        /// Writes pending changes to the file.
        /// </summary>
        void Save();

        /// <summary>
        /// Закрывает, сохраняет и возвращает содержимое
        /// </summary>
        /// <returns></returns>
        byte[] SaveAndClean();

        /// <summary>
        /// Производит замену в документе указанного текста на другой
        /// </summary>
        /// <param name="oldText"></param>
        /// <param name="newText"></param>
        void ReplaceText(string oldText, string newText);

        /// <summary>
        /// Another text replacement method kept alongside ReplaceText; both take the same
        /// arguments.
        /// </summary>
        void ReplaceTextOld(string oldText, string newText);

        /// <summary>
        /// Применяет стиль к параграфу
        /// </summary>
        /// <param name="styleid"></param>
        /// <param name="text"></param>
        /// <param name="fontSize"></param>
        void ApplyStyleToParagraph(string styleid, string fontName, string text,
                                   int fontSize, bool isBold = false, bool isItalic = false);

        /// <summary>
        /// Same as the text overload, but styles a paragraph element the caller already has.
        /// </summary>
        void ApplyStyleToParagraph(string styleid, string fontName, Paragraph p,
                                    int fontSize, bool isBold = false, bool isItalic = false);

        /// <summary>
        /// Вставляет параграф в существующий документ
        /// </summary>
        /// <param name="text"></param>
        /// <param name="paragraphNumber"></param>
        void AddText(string text, int paragraphNumber = 0);

        /// <summary>
        /// Вставляет параграф в существующий документ
        /// </summary>
        /// <param name="text"></param>
        /// <param name="fontName"></param>
        /// <param name="fontSize"></param>
        /// <param name="jv"></param>
        /// <param name="paragraphNumber"></param>
        void AddText(string text, string fontName, uint fontSize, JustificationValues jv, int paragraphNumber = 0);

        /// <summary>
        /// </summary>
        /// <param name="text"></param>
        /// <param name="text2"></param>
        void AddText(string text, string text2);

        /// <summary>
        /// </summary>
        /// <param name="listStings"></param>
        /// <param name="text2"></param>
        void AddText(IList<string> listStings, string text2);

        /// <summary>
        /// Создает таблицу из двухмерного массива
        /// </summary>
        /// <param name="data">Массив данных</param>
        void AddTable(string[,] data);

        /// <summary>
        /// Вставляет таблицу
        /// </summary>
        /// <param name="table"></param>
        void AddTable(Table table);

        /// <summary>
        /// Inserts the table after the place where text is found.
        /// </summary>
        void AddTableAfterText(Table table, string text);

        /// <summary>
        /// Вставляет строку в таблицу
        /// </summary>
        /// <param name="trRow"></param>
        /// <param name="tableName"></param>
        void AddRowToTable(TableRow trRow, string tableName);

        /// <summary>
        /// Picks the target table by its number instead of its name.
        /// </summary>
        void AddRowToTable(TableRow trRow, Int32 tableNumber);

        /// <summary>
        /// Объединяет ячейки
        /// </summary>
        /// <param name="tableNumber"></param>
        /// <param name="row1Number"></param>
        /// <param name="cell1Number"></param>
        /// <param name="row2Number"></param>
        /// <param name="cell2Number"></param>
        void MergeCells(int tableNumber, int row1Number, int cell1Number, int row2Number, int cell2Number);

        /// <summary>
        /// Вставляет ячйеку к строке в таблице
        /// </summary>
        /// <param name="tr"></param>
        /// <param name="text"></param>
        /// <param name="fontName"></param>
        /// <param name="color"></param>
        /// <param name="isBold"></param>
        void AddCellToRow(TableRow tr, string text, string fontName, string color, bool isBold = false);

        /// <summary>
        /// Builds a formatted run from text, font name and bold flag, and returns it.
        /// </summary>
        Run AddTextToRun(string text, string fontName, bool isBold);

        /// <summary>
        /// Вставляет изображение из потока
        /// </summary>
        /// <param name="imageStream"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        void AddImage(Stream imageStream, int width, int height, ImagePartType imagePartType, string imageName, int paragraphNumber = 0);

        /// <summary>
        /// Breaks go at the end of the document.
        /// </summary>
        void AddPageBreak();

        /// <summary>
        /// paragraphNumber defaults to 0, as it does in the other paragraph-addressed methods.
        /// </summary>
        void SetLandscapePageOrientation(int paragraphNumber = 0);

        /// <summary>
        /// paragraphNumber defaults to 0, as in SetLandscapePageOrientation.
        /// </summary>
        void SetPortraitPageOrientation(int paragraphNumber = 0);

        /// <summary>
        /// Adds a section break, separate from AddPageBreak.
        /// </summary>
        void AddSectionBreak();

        /// <summary>
        /// Embeds an object from the stream, together with an image under the given image id.
        /// </summary>
        void AddObject(MemoryStream ms, string objectId, string imageId);
    }

}
