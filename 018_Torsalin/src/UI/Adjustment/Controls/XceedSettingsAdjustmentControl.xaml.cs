/*
 * A WPF part built on PersistablePart exposes a bindable toolbar-tray visibility, an info text and
 * three command properties, and can save inside a modal wait dialog. SaveAll hands Save to a
 * WaitControl as its work action, then closes the hosting window when the window manager is in
 * modal edit mode. Initialize looks up the current user's Id through the reference collector.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Torsalin.Common;
using Torsalin.Common.Helpers;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.MetaData.Configuration.Part;
using Torsalin.UI.WPF.Controls;

namespace Torsalin.UI.Adjustment.Controls
{
    /// <summary>
    /// Interaction logic for XceedSettingsAdjustmentControl.xaml
    /// </summary>
    public partial class XceedSettingsAdjustmentControl : PersistablePart
    {

        XceedSettingsAdjustmentModel settings;
        private ICommand saveCommand;
        private object _data;
        private CardEditMode _editMode;
        private Dictionary<string, object> _args;
        /// <summary>
        /// Defaults to Visible, so the tray shows unless a binding or caller sets another value.
        /// </summary>
        public static readonly DependencyProperty ToolBarTrayVisibilityProperty = DependencyProperty.Register("ToolBarTrayVisibility", typeof(System.Windows.Visibility), typeof(XceedSettingsAdjustmentControl), new PropertyMetadata(System.Windows.Visibility.Visible));

        public Visibility ToolBarTrayVisibility
        {
            get => (System.Windows.Visibility)GetValue(ToolBarTrayVisibilityProperty); 
            set
            {
                SetValue(ToolBarTrayVisibilityProperty, value);
            }
        }

        private string _infText;
        private ICommand refreshCommand;
        private ICommand clearCommand;

        public string InfoText
        {
            get => _infText; 
            set
            {
                _infText = value;
            }
        }

        public ICommand SaveCommand => default(System.Windows.Input.ICommand);

        public ICommand RefreshCommand => default(System.Windows.Input.ICommand);

        public ICommand ClearGridsCommand => default(System.Windows.Input.ICommand);

        /// <summary>
        /// Both constructors call InitializeComponent so the XAML content is loaded whichever base
        /// constructor runs.
        /// </summary>
        public XceedSettingsAdjustmentControl() : base()
        {
            InitializeComponent();
        }

        public XceedSettingsAdjustmentControl(PartDefinition partDefinition) : base(partDefinition)
        {
            InitializeComponent();
        }

        public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            // Resolves the current IUser from the RC locator and reads its Id.
            var userId = Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Environment.IUser>().Id;
        }

        private void SaveAll()
        {
            // Save runs as the wait work action, and OnComplete closes this part's window only
            // when the window manager's edit mode is Modal.
            WaitProcessItems items = new WaitProcessItems
            {
                Header = "Сохранение",
                Text = $"Сохранение...",
                OnWorkAction = Save,
                OnComplete = delegate
                {
                    if (WindowManager.EditMode == CardEditMode.Modal)
                    {
                        WindowManager.Close(this);
                    }
                }
            };
            // The window is 450 by 180, capped at 500 by 300, centred, with white at alpha 100 of
            // 255 for a translucent backdrop; BanCancel keeps the user from cancelling the save.
            var modelWindow = new ModelWindow()
            {
                MaxWidth = 500,
                MaxHeight = 300,
                Width = 450,
                Height = 180,
                Content = new WaitControl(items, true, true)
                {
                    BanCancel = true
                },
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                Background = new SolidColorBrush(Color.FromArgb(100, 255, 255, 255))
            };
            // ShowDialog blocks, so SaveAll returns only after the wait window closes.
            modelWindow.ShowDialog();
        }

        private void ClearSettingsForAllGrids()
        {
        }

        /// <summary>
        /// Passed to WaitProcessItems as OnWorkAction, so SaveAll runs it inside the wait dialog.
        /// </summary>
        public XceedSettingsAdjustmentModel Save()
        {
            return default(XceedSettingsAdjustmentModel);
        }
    }
}
