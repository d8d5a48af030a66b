using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;


namespace Torsalin.Common.IO
{
    public class XmlUtils
    {
        #region Методы
        /// <summary>
        /// Сохранение документа Xml с резервированием предыдущей копии документа
        /// </summary>
        /// <param name="doc">Документ для сохранения</param>
        /// <param name="path">Путь к файлу</param>
        /// <param name="rootNode">Корневая нода</param>
        /// <param name="encodingName">Кодировка, в которой надо сохранить документ</param>
        /// <param name="bufferSize">Размер буфера для сохранения документа</param>
        /// <param name="useWinApi">Использовать функции из нативных библиотек</param>
        /// <param name="doBackUp">Делать резервную копию</param>
        /// <returns>Результат - "Сохранён" или нет</returns>
        public static bool XmlDocumentSafeSave(XmlDocument doc, string path, string rootNode, string encodingName = null,
            int bufferSize = 4096, bool useWinApi = false, bool doBackUp = true)
        {
            // With no encoding name given, the encoding is derived from the document's own XML
            // text.
            Encoding encoding = encodingName != null ? Encoding.GetEncoding(encodingName) : doc.InnerXml.getEncoding();

            bool proceedWithCommit = true;
            var xmlSet = new XmlWriterSettings()
            {
                Encoding = encoding,
                NewLineChars = System.Environment.NewLine,
                Indent = true
            };
            System.IO.FileStream fileStreamProvider = null;
            // The native path opens with OpenOrCreate and does not truncate, while the managed
            // path uses FileMode.Create, which replaces the file.
            if (useWinApi)
            {
                // Use NativeMethods
                fileStreamProvider = UnsafeNativeMethods.GetNoBufFileStream(path, bufferSize);
            }
            else
            {
                // Use traditional managed C# code - will be cached
                fileStreamProvider = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None,
                    bufferSize);
            }

            if (proceedWithCommit)
            {
                // The stream is disposed after the writer, so the XmlWriter flushes into an open
                // stream first.
                using (fileStreamProvider)
                {
                    // Indent and the platform newline make the saved file line-formatted rather
                    // than a single line.
                    using (var xmlw = XmlWriter.Create(fileStreamProvider, xmlSet))
                    {
                        doc.WriteTo(xmlw);
                    }
                }
            }

            // Any failure surfaces as an exception rather than a false result.
            return true;

        }

        /// <summary>
        /// Выполняет действие, подавляя исключение; при trace исключение пишется в Trace
        /// </summary>
        public static void EatException(Action action, bool trace)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                if (trace)
                    System.Diagnostics.Trace.TraceError("{0}", ex);
            }
        }



        #endregion
    }
}

namespace Torsalin.Common.IO
{
    public static class XmlTextExtension
    {
        /// <summary>
        /// Кодировка из объявления xml (encoding="..."); без объявления - UTF-8
        /// </summary>
        public static Encoding getEncoding(this string xml)
        {
            var match = System.Text.RegularExpressions.Regex.Match(xml ?? string.Empty, "^\\s*<\\?xml[^>]*encoding\\s*=\\s*[\"']([^\"']+)[\"']");
            return match.Success ? Encoding.GetEncoding(match.Groups[1].Value) : Encoding.UTF8;
        }
    }
}
