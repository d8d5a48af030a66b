using System;

namespace Torsalin.Common.Reporting
{
    /// <summary>
    /// Вызывается по окончании создания отчета: путь к созданному отчету или ошибка.
    /// </summary>
    /// <param name="fileName">Путь к созданному отчету</param>
    /// <param name="error">Ошибка, null при успехе</param>
    public delegate void ExecuteReportGeneratorAsyncCallback(string fileName, Exception error);
}
