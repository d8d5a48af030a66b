/*
 * Shows the change history file from the executing assembly's folder as read-only text. The
 * constructor builds the path and LoadFromFile reads the whole file into one paragraph of a new
 * FlowDocument. If the file is absent, the paragraph holds a notice naming the path instead.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using Torsalin.Exceptions;
using Torsalin.ReferenceCollector;

namespace Priravo.Controls.ServiceControls
{
    /// <summary>
    /// Interaction logic for HistoryLogViewControl.xaml
    /// </summary>
    public partial class HistoryLogViewControl
    {
        public HistoryLogViewControl()
        {
            InitializeComponent();
            LoadFromFile(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\history.txt");
        }

        private void LoadFromFile(string file)
        {
            try
            {
                FlowDocument doc = new FlowDocument();
                // A missing file is not treated as an error: the view shows the notice with the
                // full path instead.
                if (!System.IO.File.Exists(file))
                {
                    doc.Blocks.Add(new Paragraph(new Run("Отсутствует файл с историей изменений \n" + file)));
                }
                else
                {
                    // The file is read with code page 1251. ReadToEnd drains the stream, so the
                    // Peek loop ends after a single pass.
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(file, System.Text.Encoding.GetEncoding(1251)))
                    {
                        string temp = string.Empty;
                        while (sr.Peek() >= 0)
                        {
                            temp += sr.ReadToEnd();
                        }
                        doc.Blocks.Add(new Paragraph(new Run(temp)));
                    }
                }
                // The document is assigned only after reading succeeds, so on failure the view
                // keeps whatever it showed before.
                textHystory.Document = doc;

            }
            catch (UIException e)
            {
                MessageBox.Show(e.UIMessage, "Ошибка при открытии файла с историей изменений \n" + file,
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception e)
            {
                // Unexpected errors are logged and then reported with the file path, while a
                // UIException shows its own message text.
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(e, true);
                MessageBox.Show("Ошибка при открытии файла с историей изменений \n" + file, "Ошибка при открытии файла", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
    }
}
