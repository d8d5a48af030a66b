using System;
using System.IO;
using Torsalin.Common.Reporting;
using Xunit;

namespace Torsalin.Tests
{
    public class ExcelWriterFileNameTests
    {
        [Fact]
        public void TemplateOpenedWithAFileNameIsSavedInTheGivenFolder()
        {
            var directory = Path.Combine(Path.GetTempPath(), "torsalin-excel-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            Torsalin.ReferenceCollector.RC.Register<Torsalin.Environment.IPathManager>(new Torsalin.Environment.PathManager { Templates = directory });
            try
            {
                using (IExcelWriter template = new ExcelManager().CreateNew(Path.Combine(directory, "Empty.xlsx")))
                    template.Save();
                var output = Path.Combine(directory, "ReportTemp");
                using (IExcelWriter ew = new ExcelManager().OpenTemplate("Empty.xlsx", output, "Пожары.xlsx"))
                    Assert.Equal(Path.Combine(output, "Пожары.xlsx"), ew.FileName);
            }
            finally
            {
                Torsalin.ReferenceCollector.RC.Unregister<Torsalin.Environment.IPathManager>();
                Directory.Delete(directory, true);
            }
        }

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
