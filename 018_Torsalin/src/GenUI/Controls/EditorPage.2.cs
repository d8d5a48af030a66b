using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Torsalin.GenUI.Configuration;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.MetaData.Configuration;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.MetaData.Configuration.Editor;
using Torsalin.MetaData.Configuration.Part;
using Torsalin.MetaData.Configuration.UI;
using Torsalin.UI.WPF.Controls;

namespace Torsalin.GenUI.Controls
{
    /// <summary>
    /// Editor page that builds one primary part and any number of secondary parts from an
    /// EditorDefinition, adds action-bar buttons, then loads or creates the record. Secondary tabs
    /// stay blocked until the primary record has been saved.
    /// </summary>
    public sealed class EditorPage : PersistablePageContent, IMultipageEditor, IEditorPageExternal
    {

        private readonly EditorDefinition editorDefinition;
        private readonly ObjectDefinition objectDefinition;
        private readonly ViewDefinition viewDefinition;
        private object data;
        private object dataObject;
        private CardEditMode mode;
        private IPrimaryPart primaryPart;
        private Dictionary<string, object> args;
        private PartHolder currentPartHolder;
        private List<PartHolder> parts;
        private readonly List<Button> actions;
        private ErrorBox errorBox;
        private Grid gridParts;
        private bool isEditorPageLoaded;
        private EditorPageSpecialManager editorPageSpecialManager;
        private bool useEditorPageSpecialManager;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public EditorPage(EditorDefinition editorDefinition)
        {
            this.editorDefinition = editorDefinition;
            this.currentPartHolder = null;
            this.parts = new List<PartHolder>();
            this.actions = new List<Button>();
            this.objectDefinition = GenConfig.ApplicationConfiguration.DODConfiguration.Find(this.editorDefinition.DataObject.Ref);
            this.viewDefinition = GenConfig.ApplicationConfiguration.ViewConfiguration.Find(this.editorDefinition.Presentation.Ref);

            this.editorPageSpecialManager = new EditorPageSpecialManager(this);
        }

        public EditorDefinition EditorDefinition { [MethodImpl(MethodImplOptions.NoInlining)] get => this.editorDefinition; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            this.data = data;
            this.mode = editMode;
            this.args = args;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Refresh()
        {
            this.CreateUIContent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool IsSameData(string key, object data)
        {
            return this.editorPageSpecialManager.EditorPageSpecialIsSameData(key, data);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string GetPageTitle()
        {
            // For a loaded record the identifier is appended, e.g. title "Order" and identifier 42
            // give "Order 42".
            DataObject d = this.data as DataObject;
            return d != null
                ? string.Format("{0} {1}", this.editorDefinition.PageTitle, d.Identifier)
                : this.editorDefinition.PageTitle;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override CardEditMode GetEditMode()
        {
            return this.mode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Save()
        {
            // Runs the same handler as the save button. Sender and event arguments are null
            // because no button is involved.
            this.saveButton_Click(null, null);

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected internal override void OnPageContentLoading()
        {
            this.CreateUIContent();
            this.LoadObjectData();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected internal override void OnPageContentUnloading()
        {
            base.OnPageContentUnloading();

            // Bindings registered for this page are cleared before the parts are torn down.
            foreach (DataBindingExpression expression in FormUtils.GetDataBindingExpressionsInUI(this))
            {
                expression.ExecClearAndDispose();
            }

            foreach (PartHolder holder in this.parts)
            {
                IPart view = holder.Part;
                // Clears data contexts and registered bindings through the whole visual tree of
                // the part before its root is dropped.
                this.clearBindingsRecursivly(view.ViewRoot);
                // The presenter is detached from the view before being disposed, then dropped so
                // the part no longer references it.
                if (view.Presenter != null)
                {
                    view.Presenter.DetachFromView(view);
                    view.Presenter.Dispose();
                    view.Presenter = null;
                }

                view.ViewRoot = null;
                view.HolderPart = null;
                view.Dispose();
            }

            this.parts.Clear();
            // Unhooking the click handlers lets the buttons be released together with the list.
            foreach (Button actionButton in this.actions)
            {
                actionButton.Click -= this.ActionButton_Click;
            }

            this.actions.Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AddPart(PartDefinition partDefinition)
        {
            this.parts.Add(new PartHolder(partDefinition));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AddAction(Button button)
        {
            this.actions.Add(button);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void clearBindingsRecursivly(DependencyObject obj)
        {
            // Only Control instances have their DataContext reset, but every visual node is still
            // checked for registered bindings.
            Control control = obj as Control;
            if (control != null)
            {
                control.DataContext = null;
            }

            List<DataBindingExpression> ll = WPFUIController.GetUIDataBindings().RemoveUIDataBindingByObject(control);

            foreach (DataBindingExpression dataBindingExpression in ll)
            {

                dataBindingExpression.ExecClearAndDispose();
            }

            // Depth-first walk over the visual children. A leaf has zero children, which ends the
            // recursion.
            int children = VisualTreeHelper.GetChildrenCount(obj);
            for (int i = 0; i < children; i++)
            {
                this.clearBindingsRecursivly(VisualTreeHelper.GetChild(obj, i));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateUIContent()
        {
            // Clearing first means a repeated Refresh rebuilds the holder list instead of
            // appending to it. The primary holder always ends up at index 0.
            this.parts.Clear();
            this.Content = null;
            PartDefinition primaryPartDefinition = this.editorDefinition.Parts.FirstOrPrimary;
            Type primaryPartType = TorsalinTypeResolver.Current.ResolveType(primaryPartDefinition.Type);
            if (primaryPartType != null)
            {
                if (typeof(IPrimaryPart).IsAssignableFrom(primaryPartType))
                {
                    this.primaryPart = (IPrimaryPart)Activator.CreateInstance(primaryPartType);
                }
            }

            // Fallback when the configured type cannot be resolved or does not implement
            // IPrimaryPart.
            if (this.primaryPart == null)
            {
                this.primaryPart = new GenericPart();
            }

            PartHolder primaryHolder = new PartHolder(primaryPartDefinition) { Part = this.primaryPart };
            this.parts.Add(primaryHolder);

            // Secondary parts are added in definition order. The primary one is skipped here
            // because it was already added above.
            foreach (PartDefinition part in this.editorDefinition.Parts)
            {
                if (!part.IsPrimary)
                {
                    this.parts.Add(new PartHolder(part));
                }
            }

            if (this.editorDefinition.ActionBar != null)
            {
                foreach (ActionDefinition actionDefinition in this.editorDefinition.ActionBar.Actions)
                {
                    Button button = new Button();
                    button.Cursor = Cursors.Hand;
                    button.Style = (Style)this.TryFindResource("MetroButton");
                    button.Tag = actionDefinition;
                    if (!string.IsNullOrEmpty(actionDefinition.Icon))
                    {
                        StackPanel stackPanel = new StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal };
                        stackPanel.Children.Add(new Image { Source = new BitmapImage(new Uri(actionDefinition.Icon)), Width = 20, Height = 20, MaxWidth = 20, MaxHeight = 20 });
                        stackPanel.Children.Add(new TextBlock { Text = string.IsNullOrEmpty(actionDefinition.Icon) ? actionDefinition.Name : Torsalin.MetaData.Configuration.ConfigurationUtils.ResolveValue(actionDefinition, x => x.Caption), VerticalAlignment = VerticalAlignment.Center });
                        button.Content = stackPanel;
                    }
                    else
                    {
                        button.Content = Torsalin.MetaData.Configuration.ConfigurationUtils.ResolveValue(actionDefinition, x => x.Caption);
                    }

                    // Gives the action definition a reference back to the button it is shown on.
                    actionDefinition.HostControl = button;
                    button.Click += this.ActionButton_Click;

                    this.actions.Add(button);
                }
            }


            this.errorBox = new ErrorBox();
            this.gridParts = new Grid { Margin = new Thickness(0) };
            if (this.viewDefinition != null)
            {
                // The presenter updates the model only when the primary part is an IComplexPart.
                this.viewDefinition.Presenter.IsUpdateModel = this.primaryPart is IComplexPart;
                ViewDefinitionProperty mode = this.viewDefinition.Properties.FirstOrDefault((ViewDefinitionProperty x) => string.Equals(x.Name, "Mode", StringComparison.Ordinal));
                if (mode != null)
                {
                    // Only an exact, case-sensitive "Edit" turns edit mode on; any other value
                    // turns it off. If there is no "Mode" property, the presenter's flag is left
                    // as it was.
                    this.viewDefinition.Presenter.IsEditMode = string.Equals(mode.Value, "Edit", StringComparison.Ordinal);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreatePartUI(PartHolder holder)
        {
            IPart part = holder.Part;

            part.InitilizeUIController();
            // The first part whose UI is built supplies the error box's manager. Parts built later
            // do not replace it.
            if (this.errorBox.PartManager == null)
            {
                this.errorBox.PartManager = part.UIController;
            }

            part.ViewRoot = (UserControl)part.InternalCreateUI(this.viewDefinition);
            // Controls bind through BindingContext to the data object and controller. The view's
            // DataContext is the part itself.
            part.ViewRoot.BindingContext = new BindingContext { DataContext = part.DataObject, Controller = part.UIController };
            part.ViewRoot.DataContext = part;
            part.UIController.UserControlRoot = part.FindInnerMostPanel();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InternalRefresh()
        {
            PartDefinition primaryPartDefinition = this.editorDefinition.Parts.FirstOrPrimary;
            Type primaryPartType = TorsalinTypeResolver.Current.ResolveType(primaryPartDefinition.Type);
            if (primaryPartType != null)
            {
                if (typeof(IPrimaryPart).IsAssignableFrom(primaryPartType))
                {
                    this.primaryPart = (IPrimaryPart)Activator.CreateInstance(primaryPartType);
                }
            }

            if (this.primaryPart == null)
            {
                this.primaryPart = new GenericPart();
            }

            PartHolder primaryHolder = new PartHolder(primaryPartDefinition) { Part = this.primaryPart };
            this.parts.Add(primaryHolder);

            foreach (PartDefinition part in this.editorDefinition.Parts)
            {
                if (!part.IsPrimary)
                {
                    this.parts.Add(new PartHolder(part));
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadObjectData()
        {
            // No data means a new record: a fresh DataObject is created and the mode is forced to
            // New.
            if (this.data == null)
            {
                this.data = new DataObject(this.objectDefinition);
                this.dataObject = this.data;
                this.mode = CardEditMode.New;
            }
            else if (!(this.data is DataObject))
            {
                // Any data that is not a DataObject is unboxed as a Guid and the record is loaded
                // by id. Any other type throws InvalidCastException.
                this.dataObject = ObjectManager.ObjectManager.Load(this.objectDefinition.Type, (Guid)this.data);
            }
            else
            {
                this.dataObject = (DataObject)this.data;
            }

            // Parts are initialised from the current holder list, so CreateUIContent must have run
            // first, as OnPageContentLoading does.
            this.InitilizeObject(this.dataObject, this.args);
            this.LogOpenEditor();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitilizeObject(object dataObject, Dictionary<string, object> args)
        {
            foreach (PartHolder holder in this.parts)
            {
                IPart part = holder.Part;
                part.Initilize(holder.PartDefinition, dataObject, args);
                if (this.objectDefinition.IsHierarchical)
                {
                    // Removing before adding keeps one subscription when the object is initialised
                    // again, for example by the Refresh action.
                    part.PropertyChanged -= new PropertyChangedEventHandler(this.persistable_PropertyChanged);
                    part.PropertyChanged += new PropertyChangedEventHandler(this.persistable_PropertyChanged);
                }
            }

            if (this.primaryPart is IComplexPart)
            {
                // Same remove-then-add pattern, so one save raises the handler only once.
                this.primaryPart.PrimaryDataSaved -= this.primaryPart_PrimaryDataSaved;
                this.primaryPart.PrimaryDataSaved += this.primaryPart_PrimaryDataSaved;
            }

            this.useEditorPageSpecialManager = this.editorPageSpecialManager.EditorPageSpecialUseCustomManager();

            if (this.useEditorPageSpecialManager)
            {
                this.editorPageSpecialManager.EditorPageSpecialInitilize(dataObject, args);
            }

            // Runs after every part has been initialised, so the slave parts see the loaded data
            // object.
            this.EnableSlaveParts();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ActionButton_Click(object sender, RoutedEventArgs e)
        {
            this.ExecuteAction((ActionDefinition)((Button)sender).Tag);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExecuteAction(ActionDefinition definition)
        {
            // Any type other than the three known ones throws NotSupportedException.
            switch (definition.Type)
            {
                case ActionDefinition.INTERNAL:
                    this.ExecuteInternalAction(definition);
                    break;
                case ActionDefinition.EMBEDDED:
                    this.ExecuteEmbeddedAction(definition);
                    break;
                case ActionDefinition.EXTERNAL:
                    this.ExecuteExternalAction(definition);
                    break;
                default:
                    throw new NotSupportedException("Неподдерживаемый тип действия");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ExecuteEmbeddedAction(ActionDefinition definition)
        {
            switch (definition.Name)
            {
                case "List":
                    ViewManager.OpenEd<Settings>(ViewDefinition.Empty);
                    break;

                case "Add":
                    ViewManager.OpenEd<object>(ViewDefinition.Empty);
                    break;

                case "Refresh":
                    this.ExecuteRefresh();
                    break;

                case "Cancel":
                    this.ExecuteCancel(definition);
                    break;

                case "Save":
                    this.SaveButtonInvoked(definition);
                    break;

                // Unknown embedded action names are reported to the user instead of throwing.
                default:
                    MessageBox.Show("Unknown embedded action " + definition.Caption);
                    break;
            }

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ExecuteRefresh()
        {
            // Refresh reloads the data into the existing parts; it does not rebuild the UI.
            this.LoadObjectData();
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ExecuteCancel(ActionDefinition definition)
        {
            return this.cancelButtonInvoked(definition);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ExecuteSave(ActionDefinition definition)
        {
            return this.SaveButtonInvoked(definition);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void persistable_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "HasChanges":
                    // Mirrors the sender's change flag onto the page.
                    this.haschanges = ((Persistable)sender).HasChanges;
                    break;
                case "IsValid":
                    // Page validity follows the sender's object state, not a boolean.
                    this.isEditorPageValid.Set(((Persistable)sender).ObjectState);
                    break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void primaryPart_PrimaryDataSaved(object sender, EventArgs e)
        {
            // Saving notification, then slave parts are enabled and refreshed, then the saved
            // notification. Listeners of OnDataSaved therefore see the slave tabs already enabled.
            this.OnDataSaving();
            this.EnableSlaveParts();
            this.OnDataSaved();

            if (this.useEditorPageSpecialManager)
            {
                this.editorPageSpecialManager.EditorPageSpecialPrimaryDataSaved();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EnableSlaveParts()
        {
            FormUtils.ProcessSlaveParts(this, this.primaryPart, or => or.ForceUpdateModel(), ve => (ve as FrameworkElement).IsEnabled = true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void EnableSlavePartsWithSpecialManager()
        {
            this.EnableSlaveParts();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreatePartNavigationItem(PartHolder partHolder)
        {
            ToggleButton button = new ToggleButton();
            button.Cursor = Cursors.Hand;
            button.Tag = partHolder;
            button.HorizontalAlignment = HorizontalAlignment.Right;
            // The primary tab shows the editor icon. Secondary tabs show their resolved caption,
            // cast to object so both branches share one type.
            button.Content = partHolder.PartDefinition.IsPrimary
                ? new Image { Source = new BitmapImage(new Uri(ImageResource.Editor)) }
                : (object)Torsalin.MetaData.Configuration.ConfigurationUtils.ResolveValue(partHolder.PartDefinition, x => x.Caption);
            // Part visibility is decided relative to the primary part.
            FormUtils.SetPartVisibility(partHolder, this.primaryPart);
            button.Click += this.PartNavigationItem_Click;
            this.processContextMenu(button);

            // Stored so ActivatePart can uncheck this toggle when another tab is shown.
            partHolder.NavigationItem = button;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PartNavigationItem_Click(object sender, RoutedEventArgs e)
        {
            this.ActivatePart((PartHolder)((ToggleButton)sender).Tag);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ActivatePart(PartHolder holder)
        {
            // Secondary tabs can only be opened after the primary data object has been saved.
            // Until then the user gets a message and the tab does not change.
            if (!holder.Part.PartDefinition.IsPrimary && !this.primaryPart.DataObject.IsSaved)
            {
                MessageBox.Show("Save primary data first.", "Information");
                return;
            }

            // A part's UI is built lazily on its first activation and only once. The flag is set
            // before building.
            if (!holder.IsInitialized)
            {
                holder.IsInitialized = true;
                this.CreatePartUI(holder);
            }

            // The special manager is notified of tab changes only once the page has been marked as
            // loaded.
            if (this.isEditorPageLoaded)
            {
                this.editorPageSpecialManager.EditorPageSpecialOnShowTab(holder.Part.Id, holder.Part.PartDefinition.Name);
            }

            holder.Part.ExecuteOnShowTab();
            FormUtils.ProcessSlaveParts(this, this.primaryPart, delegate(IPart or)
            {
                or.ForceUpdateModel();
            }, delegate(UIElement ve)
            {
                (ve as FrameworkElement).IsEnabled = true;
            });

            // The previous view is removed before the new one is added, so gridParts holds exactly
            // one part view at a time. Its toggle is also unchecked.
            if (this.currentPartHolder != null)
            {
                ((IDetail)this.currentPartHolder.Part).DetailParentId = holder.Part.Id;
                this.gridParts.Children.Remove(this.currentPartHolder.Part.ViewRoot);
                this.currentPartHolder.NavigationItem.IsChecked = false;
            }

            if (holder.Part.Presenter != null)
            {
                // The presenter pulls current data into the model before the view becomes visible.
                holder.Part.Presenter.UpdateModel();
            }

            this.gridParts.Children.Add((UIElement)holder.Part.ViewRoot);

            holder.Part.UIController.RefreshPartUi();
            // Recorded only after the view is in the grid, so the next activation removes the
            // right view.
            this.currentPartHolder = holder;

            this.OnDataSaving();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ActivatePart(string partName)
        {
            // The first part with a matching name is activated. An unknown name does nothing.
            foreach (PartHolder part in this.parts)
            {
                if (part.Part.PartDefinition.Name == partName)
                {
                    this.ActivatePart(part);
                    return;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<IPartHolder> GetParts()
        {
            return this.parts.Cast<IPartHolder>().ToList();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetPrimaryDodName()
        {
            // Returns null before the primary part has been created.
            return this.primaryPart != null ? this.primaryPart.DataObjectDefinition.Id : null;
        }

        /// <summary>
        /// Pairs a part definition with its lazily built part, its tab toggle and a flag saying
        /// whether its UI exists yet.
        /// </summary>
        public class PartHolder : IPartHolder
        {
            private IPart part;
            private PartDefinition partDefinition;
            private ToggleButton navigationItem;
            private bool isInitialized;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public PartHolder(PartDefinition partDefinition)
            {
                this.partDefinition = partDefinition;
            }

            public IPart Part { [MethodImpl(MethodImplOptions.NoInlining)]get => this.part; [MethodImpl(MethodImplOptions.NoInlining)]set => this.part = value; }

            public PartDefinition PartDefinition { [MethodImpl(MethodImplOptions.NoInlining)]get => this.partDefinition; [MethodImpl(MethodImplOptions.NoInlining)]set => this.partDefinition = value; }

            public ToggleButton NavigationItem { [MethodImpl(MethodImplOptions.NoInlining)]get => this.navigationItem; [MethodImpl(MethodImplOptions.NoInlining)]set => this.navigationItem = value; }

            public bool IsInitialized { [MethodImpl(MethodImplOptions.NoInlining)]get => this.isInitialized; [MethodImpl(MethodImplOptions.NoInlining)]set => this.isInitialized = value; }
        }
    }
}
