/*
 * Builds an editing page for adjustment items that belong to one page title. On the first Loaded
 * event, every item from AdjustmentItems gets a focus handler. Each root item (no predecessor) on
 * this page then gets a numeric, yes/no or combobox control, is recalculated, and is remembered in
 * shownItems. A focused item can reveal and scroll to a shown control. The save button lists
 * invalid shown items and collapses their controls again. Both the first load and the save check
 * run through the ctrWait indicator and marshal UI work back through the Dispatcher.
 */
namespace Torsalin.UI.Adjustment
{
    using Torsalin.Common;
    using Torsalin.Exceptions;
    using Torsalin.GenUI.Controls;
    using Torsalin.Server.Management.Client;
    using Torsalin.UI.WPF;
    using Torsalin.UI.WPF.Controls;
    using Torsalin.UI.WPF.Grid;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for AdjustmentsControl.xaml
    /// </summary>
    public partial class AdjustmentsControl : PersistablePageContent
    {
        /// <summary>
        /// Items that received a control during first load, in panel order; validation, scrolling
        /// and collapsing all work only on this list.
        /// </summary>
        List<AdjustmentItem> shownItems = new List<AdjustmentItem>();
        static Int32 number = 0;

        Dictionary<String, Object> adjustments = new Dictionary<string, object>();

        AdjustmentItem selectedItem;

        /// <summary>
        /// Наименование вкладки.
        /// </summary>
        private String pageTitle;

        /// <summary>
        /// Первая загрузка страницы.
        /// </summary>
        private Boolean firstLoad = true;

        /// <summary>
        /// A page matches when data, read as a string, equals the title; non-string data becomes
        /// null, so it matches only a page whose title is also null.
        /// </summary>
        public override bool IsSameData(String key, Object data)
        {
            return this.pageTitle == data as String;
        }

        public override String GetPageTitle()
        {
            return this.pageTitle;
        }

        /// <summary>
        /// The page never reports unsaved changes, and assignments to the setter are ignored.
        /// </summary>
        public override Boolean IsDirty
        {
            get { return false; }
            protected set { }
        }

        public AdjustmentsControl()
            : base()
        {
            InitializeComponent();

            Loaded += AdjustmentsControl_Loaded;
            Unloaded += AdjustmentsControl_Unloaded;

            // Initializes the shared repository with its list of names before any titled
            // constructor reads Instance().
            AdjustmentsRepository.Instance(new List<String>() { "Nord", "TUI", "Cesco" });
        }

        public AdjustmentsControl(String pageTitle)
            : this()
        {
            this.pageTitle = pageTitle;
            // Runs after the parameterless constructor, so the repository already exists when its
            // DataPart is set to this page's title.
            AdjustmentsRepository.Instance().DataPart = pageTitle;
        }

        private void AdjustmentsControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Stops the wait indicator so a load still in progress does not leave it running after
            // the page leaves the visual tree.
            ctrWait.StopWait();
        }

        private void AdjustmentsControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The guard makes the Loaded work happen once, so handlers and controls are not added
            // twice when the page is loaded again.
            if (firstLoad)
            {
                firstLoad = false;
                List<AdjustmentItem> allItems = AdjustmentItems.GetItems();
                this.ctrWait.StartWait(() =>
                {
                    foreach (AdjustmentItem item in allItems)
                    {
                        // Every item is subscribed, not only this page's roots, so focus raised by
                        // any item can bring up a control shown here.
                        item.GotFocus += item_GotFocus;
                    }
                    
                    // Where is lazy, so the filter on Predecessor and Page runs only when the
                    // dispatcher loop below enumerates it.
                    IEnumerable<AdjustmentItem> items = allItems.Where(x => x.Predecessor == null && x.Page.Equals(this.pageTitle));

                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        foreach (AdjustmentItem item in items)
                        {
                            // Each item has its own try block, so one failing item is reported and
                            // the rest still get controls.
                            try
                            {
                                ctrWait.WaitText = String.Format("Выполняется вычисление параметра \"{0}\"...", item.Name);
                                item.IsValid = item.CheckValid();
                                item.PropertyChanged += npc_PropertyChanged;
                                IAdjustmentControl control = null;
                                if (item.Type == AdjustmentType.Number)
                                {
                                    control = new NumericAdjustment(item);
                                    AddItem(control);
                                    shownItems.Add(item);
                                    // Recalculation runs after the control is in the panel and the
                                    // item is in shownItems, so handlers it triggers can already
                                    // find it.
                                    item.OnRecalculate(AdjustmentItem.CalculationStage.AllStages, true);
                                    item.IsHidden = false;
                                }
                                else if (item.Type == AdjustmentType.YesNo)
                                {
                                    control = new BooleanAdjustment(item);
                                    AddItem(control);
                                    shownItems.Add(item);
                                    item.OnRecalculate(AdjustmentItem.CalculationStage.AllStages, true);
                                    item.IsHidden = false;
                                }
                                else if (item.Type == AdjustmentType.Combobox)
                                {
                                    control = new ComboboxAdjustment(item);
                                    AddItem(control);
                                    shownItems.Add(item);
                                    item.OnRecalculate(AdjustmentItem.CalculationStage.AllStages, true);
                                    // Unlike the number and yes/no cases, a combobox starts hidden
                                    // or visible depending on CheckedHidden.
                                    item.IsHidden = item.CheckedHidden();
                                }
                                // Runs for every root item, including types that got no control.
                                item.OnGotFocus();
                            }
                            catch (Exception ex)
                            {
                                this.Dispatcher.Invoke(new Action(() =>
                                {
                                    ErrorManager.ProcessError(String.Format("Внимание, ошибка при обработке поправки (\"{0}\"), id=\"{1}\"", item.Name, item.Id), item, ex);
                                }));
                            }
                        }
                    }));
                    // Clears the progress text after the last item.
                    this.Dispatcher.Invoke(new Action(() => { ctrWait.WaitText = String.Empty; }));
                });
            }
        }

        private void item_GotFocus(object sender, RoutedEventArgs e)
        {
            InternalLogic(sender as AdjustmentItem);
        }

        private void InternalLogic(AdjustmentItem item)
        {
            if (item == null)
                return;

            // When the item reports a control to show, the first shown item with the same
            // Description supplies the UIElement through its Tag.
            if (item.CheckShowedControl(shownItems))
            {
                var uiControl = shownItems.First(x => x.Description == item.Description).Tag as UIElement;
                if (uiControl != null)
                {
                    uiControl.Visibility = Visibility.Visible;
                    // The offset is the control's top edge translated into the scroll viewer's
                    // coordinates, so the view scrolls until that control is at the top.
                    this.ctrMainScroll.ScrollToVerticalOffset(uiControl.TranslatePoint(new Point(0, 0), this.ctrMainScroll).Y);
                }
            }
        }

        private void item_LostFocus(object sender, RoutedEventArgs e)
        {
            if (sender is AdjustmentItem)
            {
                AdjustmentItem item = sender as AdjustmentItem;

                // Value is set first, then the after-calculation stage runs, both without the flag
                // passed as true elsewhere.
                item.OnRecalculate(AdjustmentItem.CalculationStage.SetValue, false);
                item.OnRecalculate(AdjustmentItem.CalculationStage.AfterCalculating, false);

            }
        }

        /// <summary>
        /// Сохранение состояния страницы.
        /// </summary>
        /// <returns></returns>
        public override bool Save()
        {
            return true;
        }

        private void ctrSaveBtn_Click(object sender, RoutedEventArgs e)
        {

            // Only pages that allow editing run the check; otherwise the relation values are set
            // and a read-only message is shown.
            if (this.allowEditing)
            {
                StringBuilder errorControls = new StringBuilder();

                this.ctrWait.StartWait(() =>
                {

                    // Invalid shown items are collected by name, one per line, into errorControls,
                    // which the message box below reads.
                    IEnumerable<AdjustmentItem> items = shownItems.Where(x => !x.IsValid);

                    foreach (AdjustmentItem item in items)
                    {
                        errorControls.AppendLine(item.Name);
                    }

                    int count = items.Count();

                    // The error banner is shown only when at least one shown item is invalid.
                    if (count > 0)
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            ctrErrorTxt.Text = "!Найдены ошибки в заполнении полей, проверьте ввод данных!";
                            ctrErrorTxt.Visibility = Visibility.Visible;
                        }));
                    }
                });

                this.ctrWait.StopWait();
                MessageBox.Show(String.Format("Ошибка при заполнении нескольких параметров:{0}\"{1}\"", System.Environment.NewLine, errorControls.ToString()), "Внимание");
                this.ctrWait.StartWait();

                this.Dispatcher.Invoke(new Action(() =>
                {
                    // After the message, every visible control of a shown item is collapsed.
                    UnVisibleControls();
                }));
            }
            else
            {
                RelationItems.SetValues();
                MessageBox.Show("Данная версия тура не находится в статусе \"В работе\", вы можете просматривать, но не можете сохранять данные.", "Внимание");
            }
        }

        private void UnVisibleControls()
        {
            foreach (AdjustmentItem item in shownItems)
            {
                UIElement uiControl = item.Tag as UIElement;
                // Only controls that are currently visible are changed, and items whose Tag is not
                // a UIElement are skipped.
                if (uiControl != null && uiControl.Visibility == Visibility.Visible)
                    uiControl.Visibility = Visibility.Collapsed;
            }
        }

        public void AddItem(IAdjustmentControl control)
        {
            // The control is added as a UIElement, so its position in the panel follows the order
            // of AddItem calls.
            this.ctrAdjustmentsPanel.Children.Add(control as UIElement);
        }

        private void item_Click(object sender, RoutedEventArgs e)
        {
            Torsalin.UI.WPF.Controls.AdjustmentControls.RadioButton item = sender as Torsalin.UI.WPF.Controls.AdjustmentControls.RadioButton;

            if (item != null)
            {
                // The clicked button's Id selects the matching item from the full item list, which
                // then starts calculation and goes through the same show-and-scroll logic as
                // focus.
                AdjustmentItem selItem = AdjustmentItems.GetItems().FirstOrDefault(x => x.Id.Equals(item.Id));

                selItem.OnRecalculate(AdjustmentItem.CalculationStage.StartCalculating, true);

                InternalLogic(selItem);
            }

        }

        private void npc_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            AdjustmentItem item = sender as AdjustmentItem;
            if (item != null && e.PropertyName == "Value")
            {
                // Only a Value change on the item with this description, and only while it is not
                // yet recalculated, triggers a full recalculation.
                if (item.Description == "Поправки рассчитаны" && item.IsRecalculated == false)
                {
                    // Tries up to five times, stops at the first attempt that does not throw, and
                    // swallows each exception; if all five fail, nothing is reported.
                    for (Int32 i = 0; i < 5; i++)
                    {
                        try
                        {
                            item.OnRecalculate(AdjustmentItem.CalculationStage.AllStages, true);

                            break;
                        }
                        catch
                        {
                            continue;
                        }
                    }
                }
            }
        }
    }
}
