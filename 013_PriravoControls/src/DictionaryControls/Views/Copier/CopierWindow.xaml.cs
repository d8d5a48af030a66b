/*
 * Hosts a CopierControl in a fixed-size dialog centred on the main window: OK starts the copy,
 * Close closes the dialog, and a successful copy closes it automatically.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Priravo.Controls.DictionaryControls.Views.Copier
{
    /// <summary>
    /// Логика взаимодействия для CopierWindow.xaml
    /// </summary>
    public partial class CopierWindow
    {
        public int DestYear { get { return ctrCopier.DestYear; } set { ctrCopier.DestYear = value; } }

        public int SourceYear { get { return ctrCopier.SourceYear; } set { ctrCopier.SourceYear = value; } }

        public CopierWindow()
        {
            InitializeComponent();
            // Lets the control close this window when a copy succeeds.
            ctrCopier.CloseParentWindowWhenSucceedComplete = true;
            Title = "Копирование справочников";
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Owner = Application.Current.MainWindow;
            ResizeMode = ResizeMode.NoResize;
            SizeToContent = SizeToContent.WidthAndHeight;
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // Fills the dictionary list once base initialization has run and ctrCopier exists.
            ctrCopier.Initialize();
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            ctrCopier.StartCopy();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Closing does not stop a running copy; only a No answer to this prompt keeps the
            // window open.
            if (ctrCopier.CopyInProgress)
            {
                MessageBoxResult result = MessageBox.Show("При закрытии этого окна копирование продолжится в фоновом режиме. Закрыть окно?",
                    "Копирование справочников", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.No)
                    e.Cancel = true;
            }
            base.OnClosing(e);
        }
    }
}
