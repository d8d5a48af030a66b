/*
 * Builds a report setup page with a three-row, two-column layout: a header bar, a left column of
 * toggle buttons for the report's parts, a body holding the error box and parameters, and a footer
 * of action buttons. Callers register parts and actions through AddPart and AddAction; Initialize
 * then stores the incoming data, sets it as DataContext and builds the layout once from those
 * lists. Clicking a navigation button goes through ActivatePart, which swaps which part's content
 * is active. Saving serializes the form into the definition and runs ValidateRules; OnContentSaved
 * is raised only when validation returns true.
 */
using Torsalin.GenUI.Interfaces;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Torsalin.GenUI.Enums;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using Torsalin.MetaData.Interfaces;
using Torsalin.MetaData.Configuration.Report;
using Torsalin.MetaData;
using Torsalin.MetaData.Configuration;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using System.Windows.Data;
using Torsalin.GenUI.Configuration;

namespace Torsalin.GenUI.Controls
{
    internal sealed class ReportSetupPage : UIPageContent, IReportSetup
    {
        /// <summary>
        /// Held as dynamic, so members such as Name and JsxDefinition are resolved at run time
        /// rather than checked by the compiler.
        /// </summary>
        private readonly dynamic reportDefinition;
        /// <summary>
        /// The part whose navigation button is checked, or null until the first activation; dynamic
        /// so that its Content member is looked up at run time.
        /// </summary>
        private dynamic currentPart;
        /// <summary>
        /// Kept in registration order; the first entry is the part activated when the layout is
        /// built.
        /// </summary>
        private readonly List<PartHolder> parts = new List<PartHolder>();
        /// <summary>
        /// Footer buttons are appended in this order after the button made by CreateSaveButton.
        /// </summary>
        private readonly List<Button> actions = new List<Button>();

        /// <summary>
        /// Created by CreateUIContent, so ValidateRules needs Initialize to have run before it
        /// reads the box's inner controls.
        /// </summary>
        private UIElement errorBox;

        public ReportSetupPage(ReportDefinition reportDefinition)
        {
            this.reportDefinition = reportDefinition;
        }

        /// <summary>
        /// The dynamic field is converted back to ReportDefinition at run time on each read.
        /// </summary>
        public ReportDefinition ReportDefinition { get { return this.reportDefinition; } }

        public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            base.Initialize(data, editMode, args);
            OnContentInitializing();

            // A dictionary argument is exposed read-only under "$parameters"; any other data,
            // including null, gets an empty dictionary instead, so the key is present either way.
            if (data is IDictionary<string, object>)
                this.Extensions.Add("$parameters", new ReadOnlyDictionary<string, object>((IDictionary<string, object>)data));
            else
                this.Extensions.Add("$parameters", new Dictionary<string, object>());

            // Set before the layout is built so the save button's HasChanges binding resolves
            // against this data.
            this.DataContext = data;
            // Parts and actions are read only here, so AddPart and AddAction must be called before
            // Initialize; anything added later gets no navigation button or footer slot.
            CreateUIContent();

            OnContentInitialized();
        }

        public void AddPart(IPart part)
        {
            // Detaching before attaching re-parents the part to this page's logical tree, which is
            // where its resource references are looked up.
            this.RemoveLogicalChild(part);
            this.AddLogicalChild(part);

            part.Owner = this;
            // The holder's NavigationItem stays null until CreateUIContent creates the part's
            // toggle button.
            parts.Add(new PartHolder(part));
        }

        public void AddAction(Button button)
        {
            // The button is its own command parameter, which lets ActionButton_Click recover it
            // from the command.
            button.Command = new UICommand<Button>(ActionButton_Click, button);
            RemoveLogicalChild(button);
            AddLogicalChild(button);
            actions.Add(button);
        }

        private void CreateUIContent()
        {
            var grid = new Grid();

            var headerRow = new RowDefinition();
            // Row 0 (header) and row 2 (footer) size to their content; row 1 (body) takes all
            // remaining height.
            headerRow.Height = new System.Windows.GridLength(0, GridUnitType.Auto);
            grid.RowDefinitions.Add(headerRow);

            var bodyRow = new RowDefinition();
            bodyRow.Height = new System.Windows.GridLength(1, GridUnitType.Star);
            grid.RowDefinitions.Add(bodyRow);

            var footerRow = new RowDefinition();
            footerRow.Height = new System.Windows.GridLength(0, GridUnitType.Auto);
            grid.RowDefinitions.Add(footerRow);
            this.Content = grid;

            ColumnDefinition col = new ColumnDefinition();
            // The left navigation column is fixed at 250 pixels, and the right column takes the
            // rest but never shrinks below 390.
            col.MinWidth = 250;
            col.Width = new GridLength(250);
            grid.ColumnDefinitions.Add(col);

            col = new ColumnDefinition();
            col.MinWidth = 390;
            col.Width = new GridLength(1, GridUnitType.Star);
            grid.ColumnDefinitions.Add(col);

            ContentControl cc = new ContentControl();
            cc.SetResourceReference(ContentControl.ContentTemplateProperty, "PageFrameTemplate");
            grid.Children.Add(cc);
            // The frame template spans every row and column, and its Z-index of 999 draws it above
            // all other children of the grid.
            Grid.SetColumnSpan(cc, 2);
            Grid.SetRowSpan(cc, 3);
            Grid.SetZIndex(cc, 999);

            #region Header

            StackPanel headerStackPanel = new StackPanel() { Orientation = System.Windows.Controls.Orientation.Horizontal, Margin = new Thickness(5, 0, 0, 0) };
            headerStackPanel.SetResourceReference(StackPanel.BackgroundProperty, "header-stack-panel-background");
            headerStackPanel.SetResourceReference(StackPanel.ForegroundProperty, "header-stack-panel-foreground");
            headerStackPanel.SetResourceReference(StackPanel.StyleProperty, "header-stack-panel");

            grid.Children.Add(headerStackPanel);
            Grid.SetColumnSpan(headerStackPanel, 2);

            #region Menu
            // The negative left margin cancels the header panel's 5-pixel left margin, so the menu
            // sits flush with the edge.
            Menu menu = new Menu() { Margin = new Thickness(-5, 0, 0, 0) };
            headerStackPanel.Children.Add(menu);

            MenuItem open = new MenuItem() { Header = new ModernLabelControl() { Padding = new Thickness(10), Icon = Icons.Open, Text = "Open", Caption = "Click to open list of reports" } };
            ((ModernLabelControl)open.Header).PreviewMouseDown += Caption_Click;
            var contextMenu = new ContextMenu();
            MenuItem item = new MenuItem() { Header = "Daily Transactions List", Margin = new Thickness(-5) };
            item.Click += (s, e) =>
            {
                // Launches the "Reports" plug-in with the id passed as a string argument.
                OnLaunchPlugIn("Reports", new Dictionary<string, object>() { { "id", "2" } });
            };
            contextMenu.Items.Add(item);

            item = new MenuItem() { Header = "Daily Transactions Summary", Margin = new Thickness(-5) };
            contextMenu.Items.Add(item);

            item = new MenuItem() { Header = "Transactions Details List by Service", Margin = new Thickness(-5) };
            contextMenu.Items.Add(item);

            item = new MenuItem() { Header = "Transactions Details List by Card Type", Margin = new Thickness(-5) };
            contextMenu.Items.Add(item);

            item = new MenuItem() { Header = "Transactions Auditor Report", Margin = new Thickness(-5) };
            contextMenu.Items.Add(item);
            open.ContextMenu = contextMenu;
            menu.Items.Add(open);

            #endregion

            ModernLabelControl label = new ModernLabelControl();
            label.SetResourceReference(ModernLabelControl.BackgroundProperty, "header-stack-panel-background");
            label.SetResourceReference(ModernLabelControl.ForegroundProperty, "header-stack-panel-foreground");
            label.SetResourceReference(ModernLabelControl.StyleProperty, "header-stack-panel-title-text");
            label.Padding = new Thickness(10, 10, 0, 0);
            // A null report name is shown as empty text.
            label.Text = reportDefinition.Name ?? "";
            headerStackPanel.Children.Add(label);

            // Starts collapsed; its visibility is then driven by the HasChanges binding below.
            Button save = new Button() { Style = null, Width = 40, Margin = new Thickness(0), Visibility = System.Windows.Visibility.Collapsed, VerticalAlignment = System.Windows.VerticalAlignment.Top, HorizontalAlignment = System.Windows.HorizontalAlignment.Right };
            save.Content = new ModernIconControl() { Icon = Icons.SaveButton, Foreground = System.Windows.Media.Brushes.White, Height = 15, Width = 30, VerticalAlignment = System.Windows.VerticalAlignment.Bottom, Margin = new Thickness(0) };
            save.SetResourceReference(Button.BackgroundProperty, "transparent");
            save.SetResourceReference(Button.BorderBrushProperty, "transparent");
            save.Command = new UICommand<Button>((s, r) =>
            {
                // The form is serialized into the definition before validation, so the definition
                // holds the new JSX even when validation fails and the save event is not raised.
                reportDefinition.JsxDefinition = this.SerializeForm();
                if (ValidateRules())
                    OnContentSaved(reportDefinition);
            }, save);
            // When the data has no HasChanges value the binding falls back to Collapsed, so the
            // button stays hidden.
            save.SetBinding(Button.VisibilityProperty, new Binding("HasChanges") { Converter = new BooleanToVisibilityConverter(), ConverterParameter = Visibility.Visible, FallbackValue = Visibility.Collapsed });
            headerStackPanel.Children.Add(save);

            #endregion

            #region Parts

            ScrollViewer scroller = new ScrollViewer() { HorizontalScrollBarVisibility = ScrollBarVisibility.Auto };
            scroller.SetResourceReference(ScrollViewer.StyleProperty, "sliding-scroller");
            grid.Children.Add(scroller);
            Grid.SetRow(scroller, 1);
            Grid.SetColumn(scroller, 0);

            StackPanel partStack = new StackPanel() { Margin = new Thickness(5, 0, 5, 0) };
            partStack.SetResourceReference(StackPanel.BackgroundProperty, "report-part-stack-background");
            scroller.Content = partStack;

            foreach (PartHolder holder in parts)
            {
                // The toggle button is stored on the holder so ActivatePart can check and uncheck
                // it later.
                var partNavItem = holder.NavigationItem = CreatePartNavigationItem((IPart)holder.Part);
                partStack.Children.Add(partNavItem);
            }

            #endregion

            #region Body

            ScrollViewer partViewer = new ScrollViewer() { HorizontalScrollBarVisibility = ScrollBarVisibility.Auto };
            partViewer.SetResourceReference(ScrollViewer.StyleProperty, "sliding-scroller");
            partViewer.SetResourceReference(ScrollViewer.BackgroundProperty, "transparent");
            grid.Children.Add(partViewer);
            Grid.SetRow(partViewer, 1);
            Grid.SetColumn(partViewer, 1);

            var childHost = new DockPanel();
            partViewer.Content = childHost;

            StackPanel parametersStack = new StackPanel();
            parametersStack.SetResourceReference(StackPanel.StyleProperty, "edit-form-page-parameters-stack");

            // Parameters that have no logical parent yet are attached to this page; any that
            // already have one are left alone.
            foreach (var child in parameters)
                if (child is ILogicalChild)
                    if (((ILogicalChild)child).LogicalParent == null)
                        ((ILogicalChild)child).LogicalParent = this;

            // The error box is backed by a binding group whose only validation rule is this page's
            // ErrorContext.
            errorBox = CreateErrorBox(new BindingGroup() { ValidationRules = { this.ErrorContext } });
            errorBox.Visibility = System.Windows.Visibility.Collapsed;

            childHost.Children.Add(parametersStack);
            // Inserted at index 0 so that in DockPanel order the error box is laid out before the
            // parameters stack, and the stack, as the last child, fills the remaining space.
            childHost.Children.Insert(0, errorBox);

            #endregion

            #region Foot

            StackPanel footerStackPanel = new StackPanel() { Orientation = System.Windows.Controls.Orientation.Horizontal };
            footerStackPanel.SetResourceReference(StackPanel.StyleProperty, "footer-stack-panel");
            grid.Children.Add(footerStackPanel);
            Grid.SetRow(footerStackPanel, 2);
            Grid.SetColumnSpan(footerStackPanel, 2);

            CreateSaveButton(footerStackPanel);

            // Registered actions follow the button that CreateSaveButton adds.
            foreach (var action in this.actions)
                footerStackPanel.Children.Add(action);

            #endregion

            // Each part is set up in registration order, only after the whole layout exists.
            foreach (var partHolder in parts)
                partHolder.Part.Setup();

            // With no parts nothing is activated and currentPart stays null.
            if (parts.Count > 0)
                ActivatePart(parts[0].Part);
        }

        private ToggleButton CreatePartNavigationItem(IPart part)
        {
            // Each toggle button passes its own part as the command parameter, which
            // PartNavigationItem_Click reads back.
            ToggleButton irt = new ToggleButton() { IsChecked = false, Command = new UICommand<IPart>(PartNavigationItem_Click, part) };
            irt.SetResourceReference(ToggleButton.StyleProperty, "InputStyleToButton");

            StackPanel sp = new StackPanel() { Orientation = System.Windows.Controls.Orientation.Horizontal, Height = 50 };
            sp.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            sp.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            sp.Margin = new Thickness(5);
            irt.Content = sp;

            var icon = new ModernIconControl() { Icon = part.Icon, Height = 45, Width = 55, SelectedForeground = System.Windows.Media.Brushes.White, Margin = new Thickness(5) };
            icon.SetResourceReference(ModernIconControl.BackgroundProperty, "def-field-inner-back");
            icon.SetResourceReference(ModernIconControl.ForegroundProperty, "fore");
            icon.SetResourceReference(ModernIconControl.SelectedBackgroundProperty, "col-sel-back");
            // The icon's IsSelected follows the toggle's IsChecked, so the icon shows its selected
            // colours only while its part is the active one.
            icon.SetBinding(ModernIconControl.IsSelectedProperty, new System.Windows.Data.Binding("IsChecked") { Source = irt });
            sp.Children.Add(icon);
            StackPanel vp = new StackPanel() { Margin = new Thickness(0, 5, 0, 0), VerticalAlignment = System.Windows.VerticalAlignment.Top };
            sp.Children.Add(vp);

            ModernLabelControl label = new ModernLabelControl() { Text = part.Title, FontSize = 10, FontWeight = System.Windows.FontWeights.Bold, Height = 15, Margin = new Thickness(5, 0, 0, 0) };
            label.SetResourceReference(ModernLabelControl.ForegroundProperty, "fore");
            label.SetResourceReference(ModernLabelControl.BackgroundProperty, "report-part-stack-background");
            vp.Children.Add(label);

            // The part's Type is upper-cased for the caption, so it must not be null.
            label = new ModernLabelControl() { Text = part.Type.ToUpper(), FontSize = 8, FontWeight = System.Windows.FontWeights.Bold, Height = 10, Margin = new Thickness(5, 15, 0, 0) };
            label.SetResourceReference(ModernLabelControl.ForegroundProperty, "fore-page-caption");
            label.SetResourceReference(ModernLabelControl.BackgroundProperty, "report-part-stack-background");
            vp.Children.Add(label);

            return irt;
        }

        private void ActivatePart(IPart part)
        {
            // ActivatePart calls Activate and Deactivate on the part's Content, not on the part
            // itself, and only when that Content is an IPart.
            if (currentPart != null)
            {
                if (currentPart.Content is IPart)
                    ((IPart)currentPart.Content).Deactivate();

                // Holders are matched to the part by reference to find the navigation button to
                // uncheck.
                var p = parts.Where(x => x.Part == (IPart)currentPart).FirstOrDefault();
                if (p != null)
                    p.NavigationItem.IsChecked = false;
            }

            // Clicking a ToggleButton flips IsChecked before its command runs; because the lines
            // below set IsChecked to true explicitly, clicking the already active button
            // deactivates and reactivates its content and leaves the button checked.
            currentPart = (dynamic)part;
            if (currentPart.Content is IPart)
                ((IPart)currentPart.Content).Activate();
            var pp = parts.Where(x => x.Part == part).FirstOrDefault();
            if (pp != null)
                pp.NavigationItem.IsChecked = true;
        }

        private bool ValidateRules()
        {
            StringBuilder sb = new StringBuilder();

            // Maps each parameter holder's ObjectName to its current value, and Add throws if two
            // holders share an ObjectName; each holder's Tag is then set to the value recorded for
            // it.
            Dictionary<string, object> originalParameters = new Dictionary<string, object>();
            foreach (var parameterHolder in (IEnumerable<IConfiguration>)parameters)
                if (parameterHolder is Configuration.Parameter.ParameterHolder)
                {
                    var hh = ((Torsalin.GenUI.Configuration.Parameter.ParameterHolder)parameterHolder);
                    originalParameters.Add(hh.ObjectName, hh.Value);
                }

            foreach (var parameterHolder in (IEnumerable<IConfiguration>)parameters)
                if (parameterHolder is Configuration.Parameter.ParameterHolder)
                    ((Torsalin.GenUI.Configuration.Parameter.ParameterHolder)parameterHolder).Tag = originalParameters[((Torsalin.GenUI.Configuration.Parameter.ParameterHolder)parameterHolder).ObjectName];

            // The && chain stops at the first collection that fails, so later collections are not
            // checked and add no messages.
            bool result = CheckRules((ICollection<IConfiguration>)this.Extensions["$units"], originalParameters, sb);
            result = result && CheckRules((ICollection<IConfiguration>)this.Extensions["$entities"], originalParameters, sb);
            result = result && CheckRules((ICollection<IConfiguration>)this.Extensions["$transactions"], originalParameters, sb);
            result = result && CheckRules((ICollection<IConfiguration>)this.Extensions["$publishers"], originalParameters, sb);
            result = result && CheckRules((ICollection<IConfiguration>)this.Extensions["$consumers"], originalParameters, sb);
            result = result && CheckRules((ICollection<IConfiguration>)this.Extensions["$machines"], originalParameters, sb);
            result = result && CheckRules((ICollection<IConfiguration>)this.Extensions["$jobs"], originalParameters, sb);
            result = result && CheckRules((ICollection<IConfiguration>)this.Extensions["$formulas"], originalParameters, sb);
            result = result && CheckRules((ICollection<IConfiguration>)this.Extensions["$services"], originalParameters, sb);
            result = result && CheckRules((ICollection<IConfiguration>)this.Extensions["$plugins"], originalParameters, sb);
            result = result && CheckRules((ICollection<IConfiguration>)this.Extensions["$samples"], originalParameters, sb);
            result = result && CheckRules((ICollection<IConfiguration>)this.Extensions["$reports"], originalParameters, sb);
            result = result && CheckRules((ICollection<IConfiguration>)this.Extensions["$phases"], originalParameters, sb);
            result = result && CheckRules((ICollection<IConfiguration>)this.Extensions["$steps"], originalParameters, sb);
            result = result && CheckRules((ICollection<IConfiguration>)this.Extensions["$tasks"], originalParameters, sb);
            result = result && CheckRules((ICollection<IConfiguration>)this.Extensions["$archivers"], originalParameters, sb);
            result = result && CheckRules((ICollection<IConfiguration>)this.Extensions["$content"], originalParameters, sb);

            // Item rules and parameter rules are checked even after a collection has failed, and
            // any failing rule sets the result to false.
            if (ItemsRules.Count() > 0)
                sb.AppendLine("Items:");
            foreach (var rule in ItemsRules)
                if (!this.ValidateItem(rule, sb))
                {
                    result = false;
                    if (!string.IsNullOrEmpty(rule.ErrorMessage))
                        sb.AppendLine(rule.ErrorMessage);
                }

            if (ParametersRules.Count() > 0)
                sb.AppendLine("Parameters:");
            foreach (var rule in ParametersRules)
                if (!this.ValidateItem(rule, sb))
                {
                    result = false;
                    if (!string.IsNullOrEmpty(rule.ErrorMessage))
                        sb.AppendLine(rule.ErrorMessage);
                }

            if (!result)
            {
                ScrollViewer scroller = (ScrollViewer)errorBox.GetPropertyValue("Scroller");
                ModernIconControl icon = (ModernIconControl)errorBox.GetPropertyValue("Icon");
                System.Windows.Controls.Primitives.ToggleButton details = (System.Windows.Controls.Primitives.ToggleButton)errorBox.GetPropertyValue("Details");
                TextBox desc = (TextBox)errorBox.GetPropertyValue("Description");

                // On first display the details text is collapsed and the details toggle unchecked;
                // on later failures only the text is replaced, so the user's expand state is kept.
                if (errorBox.Visibility != System.Windows.Visibility.Visible)
                {
                    desc.Visibility = System.Windows.Visibility.Collapsed;
                    icon.RasterOpCode = RasterOperationCode.NOTSRCCOPY;
                    errorBox.Visibility = System.Windows.Visibility.Visible;
                    details.IsChecked = false;
                }

                // The whole message buffer replaces the previous text, so only the messages from
                // this run are shown.
                desc.Text = sb.ToString();

                // After a failure, Update is called on every parameter holder.
                foreach (var p in parameters)
                    if (p is Torsalin.GenUI.Configuration.Parameter.ParameterHolder)
                        ((Torsalin.GenUI.Configuration.Parameter.ParameterHolder)p).Update();
            }

            return result;
        }

        /// <summary>
        /// CheckRules returns false if any item fails. It keeps looping after a failure, so every
        /// message for the collection is collected.
        /// </summary>
        private bool CheckRules(ICollection<IConfiguration> items, IDictionary<string, object> originalParameters, StringBuilder sb)
        {
            bool result = true;

            // Each non-empty collection adds its own "Parts:" heading, so the text can contain
            // several of them.
            if (items.Count() > 0)
                sb.AppendLine("Parts:");

            foreach (var item in items)
            {
                if (!this.ValidateItem(item, sb))
                {
                    result = false;
                    // For a failing item, each non-empty ErrorMessage from the rules of its
                    // ErrorContext is added to the message text.
                    if (item is dynamic && item.ErrorContext != null)
                        foreach (var rule in item.ErrorContext.ValidationRules)
                            if (!string.IsNullOrEmpty(rule.ErrorMessage))
                                sb.AppendLine(rule.ErrorMessage);
                }
                else
                    foreach (var param in originalParameters)
                        if (((IDictionary<string, object>)item.Values).ContainsKey(param.Key) && !object.Equals(param.Value, ((IDictionary<string, object>)item.Values)[param.Key]))
                        {
                            result = false;
                            sb.AppendLine(item.Name + "(" + param.Key + "), one of it's parameters, is different from the parameter in the params list.");
                        }
            }

            return result;
        }

        private void ActionButton_Click(object sender, RoutedEventArgs e)
        {
            // Gets the clicked button back from the parameter set in AddAction and passes the
            // click to the object stored in its "Intercessor" property.
            Button b = ((UICommand<Button>)((ICommandSource)sender).Command).Parameter;
            IIntercessor intercessor = (IIntercessor)b.GetPropertyValue("Intercessor");
            intercessor.Intercede(b, e);
        }

        private void PartNavigationItem_Click(object sender, RoutedEventArgs e)
        {
            // Gets the part from the command parameter set in CreatePartNavigationItem.
            IPart part = ((UICommand<IPart>)((ICommandSource)sender).Command).Parameter;
            ActivatePart(part);
        }

        /// <summary>
        /// Links a registered part to its navigation toggle button; the part is fixed at
        /// construction, and the button is assigned later in CreateUIContent.
        /// </summary>
        private class PartHolder
        {
            private IPart part;
            private ToggleButton navigationItem;

            public PartHolder(IPart part)
            {
                this.Part = part;
            }

            public IPart Part
            {
                get { return part; }
                private set { part = value; }
            }

            public ToggleButton NavigationItem
            {
                get { return navigationItem; }
                set { navigationItem = value; }
            }
        }
    }
}
