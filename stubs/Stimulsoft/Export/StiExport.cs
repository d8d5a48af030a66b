// Stand-in for Stimulsoft.Report.Export (Stimulsoft Reports, not served by any registry): HTML and
// PDF writers for the rendered lines of a stand-in report.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace Stimulsoft.Report.Export
{
    public class StiHtmlExportSettings
    {
    }

    public class StiHtmlExportService
    {
        public void ExportHtml(StiReport report, Stream stream, StiHtmlExportSettings settings)
        {
            report.Render(false);
            var bytes = Encoding.UTF8.GetBytes(ToHtml(report.RenderedLines));
            stream.Write(bytes, 0, bytes.Length);
        }

        internal static string ToHtml(IEnumerable<string> lines)
        {
            var sb = new StringBuilder("<html><head><meta charset=\"utf-8\"/></head><body><table>");
            foreach (var line in lines)
                sb.Append("<tr>").Append(string.Concat(line.Split('\t').Select(c => "<td>" + WebUtility.HtmlEncode(c) + "</td>"))).Append("</tr>");
            return sb.Append("</table></body></html>").ToString();
        }
    }

    /// <summary>
    /// A one-font PDF of the lines, 60 lines a page: the text is written in code page 1251 with the Cyrillic
    /// letters named in the font's encoding, so a viewer shows them with its own Cyrillic font.
    /// </summary>
    internal static class StiPdfWriter
    {
        private static string CyrillicDifferences()
        {
            var sb = new StringBuilder("168 /afii10023 184 /afii10071 192");
            for (int i = 0; i < 32; i++)
                sb.Append(" /afii").Append(10017 + i + (i >= 6 ? 1 : 0));
            for (int i = 0; i < 32; i++)
                sb.Append(" /afii").Append(10065 + i + (i >= 6 ? 1 : 0));
            return sb.ToString();
        }

        public static byte[] Write(IList<string> lines)
        {
            var pages = new List<IList<string>>();
            for (int i = 0; i < lines.Count || pages.Count == 0; i += 60)
                pages.Add(lines.Skip(i).Take(60).ToList());

            var objects = new List<string>();
            objects.Add("<< /Type /Catalog /Pages 2 0 R >>");
            string kids = string.Join(" ", pages.Select((p, n) => (4 + 2 * n) + " 0 R"));
            objects.Add("<< /Type /Pages /Kids [" + kids + "] /Count " + pages.Count + " >>");
            objects.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Courier /Encoding << /Type /Encoding /BaseEncoding /WinAnsiEncoding /Differences [" + CyrillicDifferences() + "] >> >>");
            for (int n = 0; n < pages.Count; n++)
            {
                var content = new StringBuilder("BT /F1 9 Tf 11 TL 30 810 Td\n");
                foreach (var line in pages[n])
                    content.Append('<').Append(string.Concat(Encoding.GetEncoding(1251).GetBytes(line.Replace('\t', ' ')).Select(b => b.ToString("X2")))).Append("> Tj T*\n");
                content.Append("ET");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * n) + " 0 R >>");
                objects.Add("<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream");
            }

            var sb = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(sb.Length);
                sb.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = sb.Length;
            sb.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (var offset in offsets)
                sb.Append(offset.ToString("D10", CultureInfo.InvariantCulture)).Append(" 00000 n \n");
            sb.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(sb.ToString());
        }
    }
}
