using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Office2013.Excel;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using ExpressionBuilder;
using ExpressionBuilder.Common;
using ExpressionBuilder.ExpressionItems;
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Torsalin.Common.Reporting
{
    public partial class ExcelWriter : IExcelWriter, IDisposable
    {
    }

    #region Class TemplateReplaceResult

    /// <summary>
    /// ReplacedRows can only be assigned inside this class and is null until then.
    /// </summary>
    public class IteratedTemplateReplaceResult
    {
        private IList<int> _replacedRows;

        public IList<int> ReplacedRows
        {
            get { return _replacedRows; }
            private set { _replacedRows = value; }
        }
    }
    #endregion
}
