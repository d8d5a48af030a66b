using System;
using System.Collections.Generic;
using System.IO;
using Torsalin.Common.Reporting;
using Xunit;

namespace Torsalin.Tests
{
    public class ExcelWriterTests
    {
        [Fact]
        public void WrittenWorkbookReadsBackCellsAndStyles()
        {
            var path = Path.Combine(Path.GetTempPath(), "torsalin-excel-" + Guid.NewGuid().ToString("N") + ".xlsx");
            try
            {
                using (IExcelWriter w = new ExcelWriter(path))
                {
                    uint style = w.CreateStyle(w.CreateFontStyle(null, null, true), null, w.CreateBorderStyle(BorderStyle.Thin, BorderStyle.Thin, BorderStyle.Thin, BorderStyle.Thin));
                    w.SetCellValue("A", 1, "Время");
                    w.SetCellStyle("A", 1, style);
                    w.SetCellValue("C", 2, 12.5);
                    w.SetCellValue("B", 2, 7);
                    w.SetColumnWidth("B", 20);
                    w.MergeCells("A", 3, 3, 1);
                    w.Save();
                }
                using (IExcelWriter r = new ExcelWriter(Path.ChangeExtension(path, ".copy.xlsx"), path))
                {
                    Assert.Equal("Время", r.GetCellValue("A", 1));
                    Assert.Equal("7", r.GetCellValue("B", 2));
                    Assert.Equal("12.5", r.GetCellValue("C", 2));
                    Assert.Equal(20, r.GetColumnWidth("B"));
                    Assert.True(r.GetCellFormat("A", 1).BorderId.Value > 0);
                    Assert.Null(r.GetCellValue("D", 9));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void InsertRowsShiftsCellsBelowAndReplaceMarksFillsProperties()
        {
            using (IExcelWriter w = new ExcelWriter(Path.Combine(Path.GetTempPath(), "unused.xlsx")))
            {
                w.SetCellValue("A", 1, "Пожар {Name}");
                w.SetCellValue("A", 2, "{Area} га");
                w.InsertRows(2, 3);
                Assert.Null(w.GetCellValue("A", 2));
                Assert.Equal("{Area} га", w.GetCellValue("A", 5));

                w.ReplaceMarks(new { Name = "N1", Area = 40 });
                Assert.Equal("Пожар N1", w.GetCellValue("A", 1));
                Assert.Equal("40 га", w.GetCellValue("A", 5));
                Assert.NotEmpty(w.SaveAndClean());
            }
        }

        [Fact]
        public void CreateNewRefusesAnExistingFileWithoutOverwrite()
        {
            var path = Path.GetTempFileName();
            try
            {
                Assert.Throws<IOException>(() => new ExcelWriter(path, null, OverwriteMode.None));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void SavingATemplateWithoutFillsAddsTheHeaderStyleAfterTheTemplatesOwn()
        {
            using (var document = DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Create(new MemoryStream(), DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
            {
                var styles = document.AddWorkbookPart().AddNewPart<DocumentFormat.OpenXml.Packaging.WorkbookStylesPart>();
                styles.Stylesheet = new DocumentFormat.OpenXml.Spreadsheet.Stylesheet(
                    new DocumentFormat.OpenXml.Spreadsheet.Fonts(new DocumentFormat.OpenXml.Spreadsheet.Font()),
                    new DocumentFormat.OpenXml.Spreadsheet.CellFormats(new DocumentFormat.OpenXml.Spreadsheet.CellFormat()));

                typeof(ExcelManager).GetMethod("GenerateWorkbookStylesPart", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, new object[] { styles });

                var header = (DocumentFormat.OpenXml.Spreadsheet.CellFormat)styles.Stylesheet.CellFormats.LastChild;
                Assert.Equal(2, styles.Stylesheet.CellFormats.ChildElements.Count);
                Assert.Equal(2u, header.FillId.Value);
                Assert.Equal(3, styles.Stylesheet.Fills.ChildElements.Count);
                Assert.Equal("Tahoma", ((DocumentFormat.OpenXml.Spreadsheet.Font)styles.Stylesheet.Fonts.ChildElements[(int)header.FontId.Value]).FontName.Val.Value);
                Assert.Null(((DocumentFormat.OpenXml.Spreadsheet.Font)styles.Stylesheet.Fonts.FirstChild).FontName);
            }
        }
    }
}
