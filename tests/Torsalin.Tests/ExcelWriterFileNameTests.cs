using System;
using System.IO;
using Torsalin.Common.Reporting;
using Xunit;

namespace Torsalin.Tests
{
    public class ExcelWriterFileNameTests
    {
        [Fact]
        public void RepeatReportFilesKeepTheirNameAndGetTheNextSuffix()
        {
            var directory = Path.Combine(Path.GetTempPath(), "torsalin-excel-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            try
            {
                // As the report tasks do: a dated name, saved three times with OverwriteMode.Suffix.
                var fileName = Path.Combine(directory, "Реестр пожаров 20260701-20260705.xlsx");
                var saved = new string[3];
                for (int n = 0; n < saved.Length; n++)
                {
                    using (IExcelWriter ew = new ExcelManager().CreateNew(fileName, OverwriteMode.Suffix))
                    {
                        ew.SetCellValue("A", 1, "Реестр пожаров");
                        ew.Save();
                        saved[n] = Path.GetFileName(ew.FileName);
                    }
                }
                Assert.Equal(new[] { "Реестр пожаров 20260701-20260705.xlsx", "Реестр пожаров 20260701-20260705_1.xlsx", "Реестр пожаров 20260701-20260705_2.xlsx" }, saved);
            }
            finally
            {
                Directory.Delete(directory, true);
            }
        }
    }
}
