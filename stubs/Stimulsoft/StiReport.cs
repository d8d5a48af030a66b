// Stand-in for Stimulsoft.Report.StiReport (Stimulsoft Reports, not served by any registry).
// The report keeps its variables and the data registered for it; Render lays them out as rows of
// text, and ExportDocument/Save write a real file from that data (PDF, HTML, CSV or text).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Dictionary;
using Stimulsoft.Report.Export;

namespace Stimulsoft.Report
{
    public enum StiCalculationMode
    {
        Compilation,
        Interpretation
    }

    public enum StiExportFormat
    {
        None,
        Pdf,
        Html,
        Text,
        Csv,
        Excel2007,
        Word2007,
        Xml
    }

    /// <summary>Stand-in for the engine's global options.</summary>
    public static class StiOptions
    {
        public static class Engine
        {
            public static bool FullTrust { get; set; }
        }
    }

    public class StiReport
    {
        private readonly List<KeyValuePair<string, object>> data = new List<KeyValuePair<string, object>>();

        public StiReport()
        {
            Dictionary = new StiDictionary();
            Pages = new StiPagesCollection();
            Pages.Add(new StiPage());
            ReportName = "Report";
        }

        /// <summary>Loads the template at the path when it exists.</summary>
        public StiReport(string path)
            : this()
        {
            if (File.Exists(path))
                Load(path);
        }

        public static StiReport CreateNewReport()
        {
            return new StiReport();
        }

        public string ReportName { get; set; }

        /// <summary>The template's text (empty for a report made in code).</summary>
        public string Template { get; private set; }

        public StiDictionary Dictionary { get; private set; }

        public StiPagesCollection Pages { get; private set; }

        public StiCalculationMode CalculationMode { get; set; }

        public bool IsCompiled { get; private set; }

        public bool IsRendered { get; private set; }

        /// <summary>The rendered document: one line a variable or data row.</summary>
        public List<string> RenderedLines { get; private set; }

        /// <summary>Registered data by name, in the order given.</summary>
        public IList<KeyValuePair<string, object>> RegisteredData
        {
            get { return data; }
        }

        public void Load(string path)
        {
            Load(File.ReadAllBytes(path));
        }

        public void Load(Stream stream)
        {
            using (var ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                Load(ms.ToArray());
            }
        }

        public void Load(byte[] bytes)
        {
            Template = Encoding.UTF8.GetString(bytes ?? new byte[0]);
        }

        public void RegData(string name, object value)
        {
            RegData(name, name, value);
        }

        public void RegData(string name, string alias, object value)
        {
            data.Add(new KeyValuePair<string, object>(name, value));
            Dictionary.DataSources.Add(new StiDataTable(name, alias));
        }

        public void RegData(DataSet dataSet)
        {
            foreach (DataTable table in dataSet.Tables)
                RegData(table.TableName, table);
        }

        public void RegData(DataTable table)
        {
            RegData(table.TableName, table);
        }

        public void RegBusinessObject(string name, object value)
        {
            RegData(name, value);
        }

        public void Compile()
        {
            IsCompiled = true;
        }

        public StiReport Render()
        {
            return Render(true);
        }

        public StiReport Render(bool showProgress)
        {
            var lines = new List<string>();
            lines.Add(ReportName);
            foreach (StiVariable variable in Dictionary.Variables)
                lines.Add(variable.Name + ": " + Format(variable.ValueObject));
            foreach (var item in data)
            {
                lines.Add(string.Empty);
                lines.Add("[" + item.Key + "]");
                lines.AddRange(Rows(item.Value).Select(r => string.Join("\t", r)));
            }
            RenderedLines = lines;
            IsRendered = true;
            return this;
        }

        public byte[] ExportDocument(StiExportFormat format)
        {
            using (var ms = new MemoryStream())
            {
                ExportDocument(format, ms);
                return ms.ToArray();
            }
        }

        public void ExportDocument(StiExportFormat format, string fileName)
        {
            using (var fs = File.Create(fileName))
                ExportDocument(format, fs);
        }

        public void ExportDocument(StiExportFormat format, Stream stream)
        {
            if (!IsRendered)
                Render(false);
            byte[] bytes;
            switch (format)
            {
                case StiExportFormat.Pdf:
                    bytes = StiPdfWriter.Write(RenderedLines);
                    break;
                case StiExportFormat.Html:
                    bytes = Encoding.UTF8.GetBytes(StiHtmlExportService.ToHtml(RenderedLines));
                    break;
                default:
                    bytes = Encoding.UTF8.GetBytes(string.Join("\r\n", RenderedLines));
                    break;
            }
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>Saves the rendered document (as text) to a byte array.</summary>
        public byte[] SaveToByteArray()
        {
            if (!IsRendered)
                Render(false);
            return Encoding.UTF8.GetBytes(string.Join("\r\n", RenderedLines));
        }

        public void Save(string path)
        {
            File.WriteAllBytes(path, SaveToByteArray());
        }

        public void Save(Stream stream)
        {
            var bytes = SaveToByteArray();
            stream.Write(bytes, 0, bytes.Length);
        }

        internal static string Format(object value)
        {
            if (value == null)
                return string.Empty;
            if (value is IFormattable)
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            return value.ToString();
        }

        /// <summary>Rows of a data table, a data view or a list of objects (their public properties).</summary>
        internal static IEnumerable<string[]> Rows(object value)
        {
            var table = value as DataTable ?? (value is DataView ? ((DataView)value).ToTable() : null);
            if (table != null)
            {
                yield return table.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
                foreach (DataRow row in table.Rows)
                    yield return row.ItemArray.Select(Format).ToArray();
                yield break;
            }
            if (value == null || value is string || !(value is IEnumerable))
            {
                if (value != null && !(value is StiReport))
                    yield return new[] { Format(value) };
                yield break;
            }
            PropertyInfo[] props = null;
            foreach (var item in (IEnumerable)value)
            {
                if (item == null)
                    continue;
                if (props == null)
                {
                    props = item.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                        .Where(p => p.GetIndexParameters().Length == 0).ToArray();
                    yield return props.Select(p => p.Name).ToArray();
                }
                var current = item;
                yield return props.Select(p => Format(p.GetValue(current, null))).ToArray();
            }
        }
    }
}
