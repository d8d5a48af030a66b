/*
 * Shows a WPF tree of report folders with a Favorites folder at its head for the current
 * configuration, and lets the user add, remove and reorder favorites and filter a keyword combo
 * box as they type. On page load, GetReportTree builds the folders from
 * ReportArrangementController, and LoadFavoritesItems wraps them under a new root with the
 * Favorites folder added first. The favorite commands write through FavoritesManagement and then
 * call RefreshFavorites, which rebuilds the whole tree and rebinds it. Selection changes set the
 * visibility and brush properties, which reach the bindings through PropertyChanged. Keyword
 * filtering is split: key-up stores the text, and a Background-priority dispatcher call consumes
 * it.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Torsalin.GenUI.Controls;
using Torsalin.MetaData.Configuration;
using Torsalin.Common.Helpers;
using Application = Torsalin.MetaData.Application;
using Button = System.Windows.Controls.Button;
using ComboBox = System.Windows.Controls.ComboBox;
using TextBox = System.Windows.Controls.TextBox;
using TreeViewItem = System.Windows.Controls.TreeViewItem;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using Key = System.Windows.Input.Key;
using Brush = System.Windows.Media.Brush;
using System.Windows.Media;

namespace Torsalin.UI.Reports
{
    /// <summary>
    /// Логика взаимодействия для ReportsControl.xaml
    /// </summary>
    public partial class ReportsControl : UIPageContent, INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the folder with the favorite-only menu items; Visible only when the selected tree
        /// item sits inside the Favorites folder itself.
        /// </summary>
        private List<UIElement> shownControl = new List<UIElement>();
        private string _configurationName;
        private Visibility forFavoritesVisibility;

        public Visibility ForFavoritesVisibility
        {
            get => forFavoritesVisibility;

            set
            {
                forFavoritesVisibility = value;
                RaisePropertyChanged(nameof(ForFavoritesVisibility));
            }
        }

        /// <summary>
        /// Visible when the selected report's ID is among the favorites, even if it was selected in
        /// an ordinary folder.
        /// </summary>
        private Visibility deleteFromFavoritesVisibility;

        public Visibility DeleteFromFavoritesVisibility
        {
            get => deleteFromFavoritesVisibility;

            set
            {
                deleteFromFavoritesVisibility = value;
                RaisePropertyChanged(nameof(DeleteFromFavoritesVisibility));
            }
        }
        /// <summary>
        /// Always the opposite of DeleteFromFavoritesVisibility for a selected report; both are
        /// collapsed when nothing or a folder is selected.
        /// </summary>
        private Visibility addToFavoritesVisibility;

        public Visibility AddToFavoritesVisibility
        {
            get => addToFavoritesVisibility;

            set
            {
                addToFavoritesVisibility = value;
                RaisePropertyChanged(nameof(AddToFavoritesVisibility));
            }
        }

        /// <summary>
        /// Both brushes are static, so every instance of the control hands out the same two brush
        /// objects.
        /// </summary>
        private static SolidColorBrush enabledBrush = new SolidColorBrush(Colors.Black);
        private static SolidColorBrush disabledBrush = new SolidColorBrush(Colors.Gray);

        /// <summary>
        /// Greyed rather than disabled: the move commands can always execute, and MoveReport itself
        /// ignores items that are not favorites.
        /// </summary>
        private Brush moveAboveItemForeground = enabledBrush;
        public Brush MoveAboveItemForeground
        {
            get
            {
                return moveAboveItemForeground;
            }
            set
            {
                moveAboveItemForeground = value;
                RaisePropertyChanged(nameof(MoveAboveItemForeground));
            }
        }

        private Brush moveBelowItemForeground = enabledBrush;
        public Brush MoveBelowItemForeground
        {
            get
            {
                return moveBelowItemForeground;
            }

            set
            {
                moveBelowItemForeground = value;
                RaisePropertyChanged(nameof(MoveBelowItemForeground));
            }
        }

        /// <summary>
        /// Sorted, de-duplicated keyword names; the full source for the combo box and for every
        /// filtered list.
        /// </summary>
        private readonly List<string> keyWordList = new List<string>();

        private ICommand addToFavoritesCommand;

        public ICommand AddToFavoritesCommand
        {
            [DebuggerStepThrough]
            get
            {
                return addToFavoritesCommand;
            }
        }

        /// <summary>
        /// Works only on an item that carries a report, so right-clicking a folder and choosing add
        /// does nothing.
        /// </summary>
        private void AddToFavorites()
        {
            var selectedTreeItem = (TreeViewArrangementItem)ctrReportTree.SelectedItem;
            if (selectedTreeItem == null || selectedTreeItem.Report == null)
                return;

            FavoritesManagement.Add(
                selectedTreeItem.Report
            );

            RefreshFavorites();
        }

        private ICommand deleteFromFavoritesCommand;

        public ICommand DeleteFromFavoritesCommand
        {
            [DebuggerStepThrough]
            get
            {
                return deleteFromFavoritesCommand;
            }
        }

        private void DeleteFromFavorites()
        {
            var selectedTreeItem = (TreeViewArrangementItem)ctrReportTree.SelectedItem;
            if (selectedTreeItem == null)
                return;

            // No UpdateArrangements-style step is needed before refreshing, because
            // RefreshFavorites re-reads the favorites from FavoritesManagement.
            FavoritesManagement.DeleteReport(selectedTreeItem.Report.ID);
            FavoritesManagement.UpdateArrangements();

            RefreshFavorites();
        }

        private ICommand moveAboveCommand;

        public ICommand MoveAboveCommand
        {
            [DebuggerStepThrough]
            get
            {
                return moveAboveCommand;
            }
        }

        /// <summary>
        /// Always true, so the command never disables itself; MoveAboveItemForeground only greys
        /// the item.
        /// </summary>
        private bool MoveAboveCanExecute()
        {
            return true;
        }

        private void MoveAbove()
        {
            MoveReport(MovingMode.Above);
        }

        private ICommand moveBelowCommand;

        public ICommand MoveBelowCommand
        {
            [DebuggerStepThrough]
            get
            {
                return moveBelowCommand;
            }
        }

        private bool MoveBelowCanExecute()
        {
            return true;
        }

        private void MoveBelow()
        {
            MoveReport(MovingMode.Below);
        }

        //if isAutoSelect is true we refresh Favorites and select first report if it exists
        private bool isAutoSelect = true;
        /// <summary>
        /// The tree bound to ctrReportTree; after LoadFavoritesItems it is the root whose children
        /// are Favorites followed by the report folders.
        /// </summary>
        private TreeViewArrangementItem reportTree;
        private bool wasChanged;

        /// <summary>
        /// The incoming data is not used; the base receives null.
        /// </summary>
        public override void Initialize(object data)
        {
            base.Initialize(null);
        }

        public override void PageContentLoaded()
        {
            base.PageContentLoaded();

            // InitializeComponent runs here, not in the constructor, so ctrReportTree and
            // cmbKeyWords exist only from this point on.
            InitializeComponent();

            FillKeywordList();

            // Must be assigned before LoadFavoritesItems, which reads reportTree and replaces it
            // with the root that carries the Favorites folder.
            reportTree = GetReportTree();
            LoadFavoritesItems();
            ctrReportTree.ItemsSource = reportTree.ChildItems;

            UnVisibleControls();
        }

        private void RaisePropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ReportsControl()
        {
            _configurationName = UnitConfiguration.GetName();

            addToFavoritesCommand = new RelayCommand(AddToFavorites);
            deleteFromFavoritesCommand = new RelayCommand(DeleteFromFavorites);
            moveAboveCommand = new RelayCommand(MoveAbove, MoveAboveCanExecute);
            moveBelowCommand = new RelayCommand(MoveBelow, MoveBelowCanExecute);
        }

        private void UnVisibleControls()
        {
            ForFavoritesVisibility = Visibility.Collapsed;
            DeleteFromFavoritesVisibility = Visibility.Collapsed;
            AddToFavoritesVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Builds a root with one child per arrangement folder, each holding that folder's reports;
        /// i walks in step with the foreach, so tree[i] is the current folder.
        /// </summary>
        private TreeViewArrangementItem GetReportTree()
        {
            var root = new TreeViewArrangementItem { Caption = string.Empty };

            var i = 0;
            var controller = new ReportArrangementController();
            var tree = controller.GetArrangementReportsTree();
            foreach (var reportTree in tree)
            {
                var folderItem = new TreeViewArrangementItem { Caption = tree[i].Name };
                root.AddChild(folderItem, true);
                var childs = controller.GetArrangementReportsForFolder(reportTree.ID, true);

                foreach (var report in childs)
                {
                    folderItem.AddChild(new TreeViewArrangementItem(report));
                }

                i++;
            }
            return root;
        }


        /// <summary>
        /// Rebuilds reportTree so the Favorites folder comes first, then selects an item unless
        /// isAutoSelect is false.
        /// </summary>
        private void LoadFavoritesItems(bool refreshMode = false)
        {
            var arrangements = FavoritesManagement.GetFavorites().ToList();
            var currentArrangement = arrangements.FirstOrDefault(s =>
                UnitConfiguration.GetName() == s.Name);
            // If no favorites arrangement is named after the current configuration, reportTree
            // stays without a Favorites folder and nothing is selected.
            if (currentArrangement == null)
            {
                return;
            }
            var arrangementChilds = new List<TreeViewArrangementItem>();

            // Favorites follow the order of currentArrangement.Childs. A report found in two
            // folders is added twice, and a favorite whose report is in no folder is dropped.
            foreach (var child in currentArrangement.Childs)
            {
                for (int j = 0; j < reportTree.ChildItems.Count; j++)
                {
                    for (int k = 0; k < reportTree.ChildItems[j].ChildItems.Count; k++)
                    {
                        if (child.ReportGuid != reportTree.ChildItems[j].ChildItems[k].Report.ID)
                            continue;

                        arrangementChilds.Add(new TreeViewArrangementItem(
                            reportTree.ChildItems[j].ChildItems[k].Report)
                        );
                    }
                }
            }

            var rootItem = new TreeViewArrangementItem { Caption = reportTree.Caption };
            var folder = new TreeViewArrangementItem
            {
                Caption = Constants.FavoritesArrangementName,
                ClickAction = null
            };

            // An empty Favorites folder is still added, so the folder is always shown once an
            // arrangement exists.
            if (!arrangementChilds.Any())
            {
                rootItem.AddChild(folder);
            }
            else
            {
                folder.ChildItems.AddRange(arrangementChilds);
                rootItem.AddChild(folder, true);
            }

            // The original folder items are moved under the new root as they are, so their
            // selection and expansion state carries over.
            rootItem.ChildItems.AddRange(reportTree.ChildItems);
            reportTree = rootItem;

            // RefreshFavorites clears this flag, so a refresh stops here and neither of the
            // branches below runs.
            if (!isAutoSelect)
                return;

            if (refreshMode)
            {
                //set previous selection if selected report is still present
                var selectedTreeItem = (TreeViewArrangementItem)ctrReportTree.SelectedItem;
                if (selectedTreeItem == null)
                    return;

                foreach (var treeViewArrangementItem in reportTree.ChildItems)
                {
                    var item = treeViewArrangementItem.ChildItems.FirstOrDefault(t =>
                        t.Report.ID == selectedTreeItem.Report.ID);
                    if (item == null)
                        continue;

                    item.IsSelected = true;
                    item.IsExpanded = true;
                    ctrReportTree.BringIntoView();
                    break;
                }
            }
            else
            {
                //set first report selected and open it
                folder = (TreeViewArrangementItem)reportTree.ChildItems[0];

                if (folder.ChildItems.Count <= 0)
                    return;

                folder.ChildItems[0].IsSelected = true;
                folder.ChildItems[0].IsExpanded = true;
                ctrReportTree.BringIntoView();
            }
        }

        /// <summary>
        /// Example: keywords named "b", "a", "b" become ["a", "b"]; OrderBy uses the default
        /// culture-aware string comparison.
        /// </summary>
        private void FillKeywordList()
        {
            keyWordList.Clear();
            keyWordList.AddRange(UnitConfiguration.GetKeywords()
                .Select(k => k.Name)
                .Distinct()
                .OrderBy(k => k));
        }



        /// <summary>
        /// Only reports present in the current configuration's favorites are moved or deleted; any
        /// other selection returns without touching storage or the tree.
        /// </summary>
        private void MoveReport(MovingMode mode)
        {
            var selectedTreeItem = (TreeViewArrangementItem)ctrReportTree.SelectedItem;
            if (selectedTreeItem == null)
                return;

            var favoriteArrangement = FavoritesManagement.GetFavorites()
                .FirstOrDefault(p => p.Name == UnitConfiguration.GetName());

            if (favoriteArrangement == null)
                return;

            var report = favoriteArrangement.Childs
                .FirstOrDefault(r => r.ReportGuid == selectedTreeItem.Report.ID);

            if (report == null)
                return;

            switch (mode)
            {
                case MovingMode.Above:
                    FavoritesManagement.MoveAbove(report);
                    break;
                case MovingMode.Below:
                    FavoritesManagement.MoveBelow(report);
                    break;
                case MovingMode.Delete:
                    FavoritesManagement.DeleteReport(selectedTreeItem.Report.ID);
                    break;
                default:
                    break;
            }

            // Saving the arrangements comes before the refresh, so the rebuilt tree reads the new
            // order.
            FavoritesManagement.UpdateArrangements();
            RefreshFavorites();
        }

        /// <summary>
        /// Rebuilds the tree from scratch and rebinds it, so the previous tree items and their
        /// selection are discarded.
        /// </summary>
        private void RefreshFavorites()
        {
            isAutoSelect = false;
            reportTree = GetReportTree();
            LoadFavoritesItems(true);
            ctrReportTree.ItemsSource = reportTree.ChildItems;
            isAutoSelect = true;
        }

        private int _currentItemIndex;
        private KeyConverter _keyConv = new KeyConverter();

        private void cmbKeyWords_Loaded(object sender, RoutedEventArgs e)
        {
            // A copy is bound, so later Clear and AddRange calls on keyWordList do not alter the
            // list the combo box is showing.
            cmbKeyWords.ItemsSource = keyWordList.ToList();
        }

        private void txtBoxInCombo_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Runs synchronously on every text change, but does nothing unless UpdateList has left
            // pending text in filterText.
            CmbKeyWordsTextChanged();
        }



        /// <summary>
        /// isInFavorites compares item references, so the same report chosen in an ordinary folder
        /// shows Delete but keeps the move items hidden and grey.
        /// </summary>
        private void ctrReportTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            //disable moving through arrangements not in selected area(favorites or reports)
            var selectedTreeItem = e.NewValue as TreeViewArrangementItem;
            if (selectedTreeItem == null || selectedTreeItem.Report == null || reportTree == null)
            {
                UnVisibleControls();
                return;
            }

            var favoritesFolder = reportTree.ChildItems
                .FirstOrDefault(t => t.Caption == Constants.FavoritesArrangementName);

            var isInFavorites = favoritesFolder != null && favoritesFolder.ChildItems.Contains(selectedTreeItem);
            var isFavoriteReport = favoritesFolder != null && favoritesFolder.ChildItems
                .Any(t => t.Report.ID == selectedTreeItem.Report.ID);

            ForFavoritesVisibility = isInFavorites ? Visibility.Visible : Visibility.Collapsed;
            DeleteFromFavoritesVisibility = isFavoriteReport ? Visibility.Visible : Visibility.Collapsed;
            AddToFavoritesVisibility = isFavoriteReport ? Visibility.Collapsed : Visibility.Visible;

            // Example with three favorites: index 0 greys Move Above, index 2 greys Move Below,
            // index 1 enables both, and -1 outside Favorites greys both.
            var index = isInFavorites ? favoritesFolder.ChildItems.IndexOf(selectedTreeItem) : -1;
            MoveAboveItemForeground = index > 0 ? enabledBrush : disabledBrush;
            MoveBelowItemForeground = index >= 0 && index < favoritesFolder.ChildItems.Count - 1
                ? enabledBrush
                : disabledBrush;
        }

        /// <summary>
        /// Right-click does not select a TreeViewItem by itself, so the context menu commands would
        /// otherwise read an older SelectedItem.
        /// </summary>
        private void TreeReportItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            //select report under cursor so that the context menu works with it
            var treeViewItem = sender as TreeViewItem;
            if (treeViewItem != null)
                treeViewItem.IsSelected = true;
        }

        private void TreeFolderItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            //select folder under cursor
            var treeViewItem = sender as TreeViewItem;
            if (treeViewItem != null)
                treeViewItem.IsSelected = true;
        }

        /// <summary>
        /// Handling the request stops the enclosing ScrollViewer from scrolling to an item whenever
        /// it is selected or focused.
        /// </summary>
        private void OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Reloads keywords from the configuration and resets the combo box to the full, unfiltered
        /// list.
        /// </summary>
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            FillKeywordList();
            cmbKeyWords.ItemsSource = keyWordList.ToList();
        }

        #region  Virtualization needs.

        /// <summary>
        /// Reused buffer for the current filter result; only a copy of it is bound to the combo
        /// box.
        /// </summary>
        private readonly List<string> filteredKeyWordList = new List<string>();
        private readonly object locker = new object();
        private string filterText;
        private string lastFilterText;

        /// <summary>
        /// Consumes filterText once: it is copied and then nulled under the lock, so when typing
        /// queues several calls, the first to run filters by the latest text and the rest return
        /// early.
        /// </summary>
        private void CmbKeyWordsTextChanged()
        {
            if (string.IsNullOrEmpty(filterText))
            { return; }

            var temp = filterText;

            lock (locker)
            {
                filterText = null;
            }

            filteredKeyWordList.Clear();
            // Case-insensitive substring match; for example "ab" keeps "Label" and "ABC" but drops
            // "Bar".
            filteredKeyWordList.AddRange(keyWordList.Where(t =>
                t.IndexOf(temp, StringComparison.OrdinalIgnoreCase) >= 0));

            cmbKeyWords.ItemsSource = filteredKeyWordList.ToList();
            // Opening the drop-down makes the matches visible while the user is still typing.
            cmbKeyWords.IsDropDownOpen = true;
        }

        private void CmbKeyWords_OnPreviewKeyUp(object sender, KeyEventArgs e)
        {
            UpdateList();
        }

        /// <summary>
        /// Runs on key-up and compares against lastFilterText, so keys that do not change the text,
        /// such as arrows, cause no refilter.
        /// </summary>
        private void UpdateList()
        {
            var comboBox = cmbKeyWords;
            // The editable text box is a part of the combo box template, so it is reachable only
            // through the template after the template is applied.
            var textBox = cmbKeyWords.Template.FindName("PART_EditableTextBox", comboBox) as TextBox;
            if (textBox == null || textBox.Text == lastFilterText)
            { return; }

            lastFilterText = textBox.Text;
            filterText = textBox.Text;

            _currentItemIndex = cmbKeyWords.Items.Count;

            // Clearing the text schedules nothing, so the last filtered list stays bound until the
            // reload button refills it.
            if (string.IsNullOrEmpty(filterText))
            { return; }

            // Background priority lets input and rendering go first, so the filter runs after the
            // current burst of key handling.
            comboBox.Dispatcher.InvokeAsync(CmbKeyWordsTextChanged, System.Windows.Threading.DispatcherPriority.Background);
        }

        #endregion

        /// <summary>
        /// Delete is handled by MoveReport's switch, which removes the report rather than moving
        /// it.
        /// </summary>
        private enum MovingMode
        {
            Above,
            Below,
            Delete,
        }
    }
}
