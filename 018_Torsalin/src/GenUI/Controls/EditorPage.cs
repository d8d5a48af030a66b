using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Torsalin.GenUI.Builders;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.MetaData.Configuration.Editor;
using Torsalin.MetaData.Configuration.Part;
using Torsalin.ReferenceCollector;
using Torsalin.UI.WPF.Controls;

namespace Torsalin.GenUI.Controls
{
    /// <summary>
    /// Editor page that builds one primary part and any number of secondary parts from an
    /// EditorDefinition (its Items), then loads or creates the record. Secondary tabs
    /// stay blocked until the primary record has been saved.
    /// </summary>
    public sealed class EditorPage : PersistablePageContent, IMultipageEditor, IEditorPageExternal
    {

        private readonly EditorDefinition editorDefinition;
        private readonly ObjectDefinition objectDefinition;
        private object data;
        private CardEditMode mode;
        private IPrimaryPart primaryPart;
        private Dictionary<string, object> args;
        private PartHolder currentPartHolder;
        private List<PartHolder> parts;
        private ErrorBox errorBox;
        private Grid gridParts;
        private StackPanel navigationPanel;
        private bool isEditorPageLoaded;
        private bool isPrimarySaved;
        private IEditorPageSpecialManager editorPageSpecialManager;
        private bool useEditorPageSpecialManager;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public EditorPage(EditorDefinition editorDefinition)
        {
            this.editorDefinition = editorDefinition;
            this.currentPartHolder = null;
            this.parts = new List<PartHolder>();
            this.objectDefinition = this.editorDefinition.Dod;
            // A page shown outside the tabs (a dictionary pane) is built when it appears.
            this.Loaded += (s, e) => { if (!this.isEditorPageLoaded) this.OnPageContentLoading(); };
        }

        public EditorDefinition EditorDefinition { [MethodImpl(MethodImplOptions.NoInlining)] get => this.editorDefinition; }

        /// <summary>
        /// The page is found under the editor's name, as IEditorManager opens it.
        /// </summary>
        public override string Key { get { return this.editorDefinition.Name; } }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            this.data = data;
            this.mode = editMode;
            this.args = args ?? new Dictionary<string, object>();
            // The tabs compare the first element with the data of an open page.
            this.Data = new ArrayList { data, editMode, this.args, this.ObjectProvider };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Refresh()
        {
            this.CreateUIContent();
            this.LoadObjectData();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool IsSameData(string key, object data)
        {
            // A saved record is matched by the key its primary part reports, so a card created
            // by a save is found under its new id.
            if (key != this.Key)
                return false;
            object primaryData = this.primaryPart != null && this.isPrimarySaved ? this.primaryPart.GetPrimaryData() : this.data;
            return Equals(primaryData, data);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string GetPageTitle()
        {
            // For a loaded record the primary part's title is appended, e.g. caption "Order" and
            // title "42" give "Order 42".
            string title = this.primaryPart != null ? this.primaryPart.GetPrimaryTitle() : null;
            return !string.IsNullOrEmpty(title)
                ? string.Format("{0} {1}", this.editorDefinition.Caption, title)
                : this.editorDefinition.Caption;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override CardEditMode GetEditMode()
        {
            return this.mode;
        }

        /// <summary>
        /// The page has unsaved changes while any built part has them.
        /// </summary>
        public override bool IsDirty
        {
            get { return this.parts.Any(h => h.IsInitialized && h.Part is IPersistable p && p.IsDirty); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Save()
        {
            return this.SaveButtonInvoked();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Cancel()
        {
            foreach (PartHolder holder in this.parts.Where(h => h.IsInitialized))
            {
                (holder.Part as IPersistable)?.Cancel();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Activated()
        {
            this.currentPartHolder?.Part.Activated();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Deactivated()
        {
            this.currentPartHolder?.Part.Deactivated();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected internal override void OnPageContentLoading()
        {
            base.OnPageContentLoading();
            this.CreateUIContent();
            this.LoadObjectData();
            this.isEditorPageLoaded = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected internal override void OnPageContentUnloading()
        {
            base.OnPageContentUnloading();

            foreach (PartHolder holder in this.parts)
            {
                if (holder.IsInitialized)
                {
                    holder.Part.PartUnloaded();
                }

                // Unhooking the click handlers lets the toggles be released together with the list.
                if (holder.NavigationItem != null)
                {
                    holder.NavigationItem.Click -= this.PartNavigationItem_Click;
                }
            }

            if (this.primaryPart != null)
            {
                this.primaryPart.PrimaryDataSaved -= this.primaryPart_PrimaryDataSaved;
            }

            this.parts.Clear();
            this.currentPartHolder = null;
            this.isEditorPageLoaded = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AddPart(PartDefinition partDefinition)
        {
            this.parts.Add(new PartHolder(partDefinition));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateUIContent()
        {
            // Clearing first means a repeated Refresh rebuilds the holder list instead of
            // appending to it. The primary holder always ends up at index 0.
            this.parts.Clear();
            this.currentPartHolder = null;
            this.primaryPart = null;
            this.Content = null;
            this.errorBox = new ErrorBox();
            this.gridParts = new Grid { Margin = new Thickness(0) };
            this.navigationPanel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };

            List<PartDefinition> definitions = this.editorDefinition.Items == null
                ? new List<PartDefinition>()
                : this.editorDefinition.Items.OfType<PartDefinition>().ToList();
            PartDefinition primaryPartDefinition = definitions.FirstOrDefault(p => p.IsPrimary) ?? definitions.FirstOrDefault();
            if (primaryPartDefinition != null)
            {
                PartHolder primaryHolder = new PartHolder(primaryPartDefinition);
                this.parts.Add(primaryHolder);

                // Secondary parts are added in definition order. The primary one is skipped here
                // because it was already added above.
                foreach (PartDefinition part in definitions)
                {
                    if (part != primaryPartDefinition)
                    {
                        this.parts.Add(new PartHolder(part));
                    }
                }
            }

            // Every part is created at once, so the holders always name their parts; a secondary
            // part gets its data on its first activation.
            foreach (PartHolder holder in this.parts)
            {
                this.CreatePartUI(holder);
                this.CreatePartNavigationItem(holder);
            }

            if (this.parts.Count > 0)
            {
                this.primaryPart = this.parts[0].Part as IPrimaryPart;
            }

            // The special manager decides which parts stay visible.
            this.useEditorPageSpecialManager = this.editorDefinition.UseEditorPageSpecialManager;
            if (this.useEditorPageSpecialManager)
            {
                this.editorPageSpecialManager = RC.GetUnsafe<IEditorPageSpecialManager>();
            }

            DockPanel root = new DockPanel();
            DockPanel.SetDock(this.errorBox, Dock.Top);
            root.Children.Add(this.errorBox);
            // A single part needs no navigation.
            if (this.parts.Count > 1)
            {
                DockPanel.SetDock(this.navigationPanel, Dock.Top);
                root.Children.Add(this.navigationPanel);
            }

            root.Children.Add(this.gridParts);
            this.Content = root;
        }

        /// <summary>
        /// Creates the part of the holder from its configured type (a constructor taking the part
        /// definition, else a parameterless one); a type that cannot be resolved gives the plain Part.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreatePartUI(PartHolder holder)
        {
            Type partType = string.IsNullOrEmpty(holder.PartDefinition.Type) ? null : Factory.GetInstance().GetType(holder.PartDefinition.Type);
            if (partType != null && typeof(IPart).IsAssignableFrom(partType))
            {
                holder.Part = partType.GetConstructor(new[] { typeof(PartDefinition) }) != null
                    ? (IPart)Activator.CreateInstance(partType, holder.PartDefinition)
                    : (IPart)Activator.CreateInstance(partType);
            }

            // Fallback when the configured type cannot be resolved or does not implement IPart.
            if (holder.Part == null)
            {
                this.errorBox.Text = string.Format("Не найден тип части \"{0}\" ({1}).", holder.PartDefinition.Name, holder.PartDefinition.Type);
                holder.Part = new Part(holder.PartDefinition);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadObjectData()
        {
            // No data means a new record: the mode is forced to Insert.
            if (this.data == null)
            {
                this.mode = CardEditMode.Insert;
            }

            this.isPrimarySaved = this.mode != CardEditMode.Insert;
            this.InitilizeObject(this.data, this.args);
            if (this.parts.Count > 0)
            {
                this.ActivatePart(this.parts[0]);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitilizeObject(object dataObject, Dictionary<string, object> args)
        {
            if (this.parts.Count == 0)
                return;

            IPart part = this.parts[0].Part;
            this.parts[0].IsInitialized = true;
            part.Initialize(dataObject, this.mode, args);

            if (this.primaryPart != null)
            {
                // Removing before adding keeps one subscription when the object is initialised
                // again, for example by Refresh.
                this.primaryPart.PrimaryDataSaved -= this.primaryPart_PrimaryDataSaved;
                this.primaryPart.PrimaryDataSaved += this.primaryPart_PrimaryDataSaved;
            }

            // Runs after the primary part has been initialised, so the slave parts see the loaded
            // data object.
            this.EnableSlaveParts();
        }

        /// <summary>
        /// Saves the primary part first, then every other part built so far; stops at the first
        /// part that fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool SaveButtonInvoked()
        {
            foreach (PartHolder holder in this.parts.Where(h => h.IsInitialized))
            {
                IPersistable persistable = holder.Part as IPersistable;
                if (persistable != null && persistable.IsDirty && !persistable.Save())
                {
                    return false;
                }
            }

            this.NotifyPropertyChanged("IsDirty");
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void primaryPart_PrimaryDataSaved(object sender, EventArgs e)
        {
            // After the first save the record exists, so the slave tabs are enabled and refreshed.
            this.isPrimarySaved = true;
            if (this.mode == CardEditMode.Insert)
            {
                this.mode = CardEditMode.Update;
            }

            this.EnableSlaveParts();
            this.NotifyPropertyChanged("IsDirty");
        }

        /// <summary>
        /// Enables the secondary tabs once the primary record is saved and passes the primary data
        /// again to the secondary parts already built.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EnableSlaveParts()
        {
            object primaryData = this.GetPrimaryData();
            foreach (PartHolder holder in this.parts.Skip(1))
            {
                if (holder.NavigationItem != null)
                {
                    holder.NavigationItem.IsEnabled = this.isPrimarySaved;
                }

                if (holder.IsInitialized && this.isPrimarySaved)
                {
                    holder.Part.Initialize(primaryData, this.mode, this.args);
                }
            }

            if (this.useEditorPageSpecialManager && this.editorPageSpecialManager != null)
            {
                this.editorPageSpecialManager.SetPartVisibility(this.GetParts(), this.editorDefinition);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void EnableSlavePartsWithSpecialManager()
        {
            this.EnableSlaveParts();
        }

        /// <summary>
        /// The data the secondary parts open with: what the primary part reports, else the page's data.
        /// </summary>
        private object GetPrimaryData()
        {
            return this.primaryPart != null ? this.primaryPart.GetPrimaryData() : this.data;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreatePartNavigationItem(PartHolder partHolder)
        {
            ToggleButton button = new ToggleButton();
            button.Cursor = Cursors.Hand;
            button.Tag = partHolder;
            button.HorizontalAlignment = HorizontalAlignment.Right;
            button.Content = partHolder.PartDefinition.Caption ?? partHolder.PartDefinition.Name;
            button.Click += this.PartNavigationItem_Click;

            // Stored so ActivatePart can uncheck this toggle when another tab is shown.
            partHolder.NavigationItem = button;
            this.navigationPanel.Children.Add(button);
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
            if (holder != this.parts[0] && !this.isPrimarySaved)
            {
                if (holder.NavigationItem != null)
                    holder.NavigationItem.IsChecked = false;
                Torsalin.UI.WPF.ModalMessageBox.MessageBox.Show("Сначала сохраните основные данные.", "Информация", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // A part gets its data on its first activation and only once.
            if (!holder.IsInitialized)
            {
                holder.IsInitialized = true;
                holder.Part.Initialize(this.GetPrimaryData(), this.mode, this.args);
            }

            // The previous view is removed before the new one is added, so gridParts holds exactly
            // one part view at a time. Its toggle is also unchecked.
            if (this.currentPartHolder != null && this.currentPartHolder != holder)
            {
                this.currentPartHolder.Part.Deactivated();
                this.gridParts.Children.Remove(this.currentPartHolder.Part as UIElement);
                this.currentPartHolder.NavigationItem.IsChecked = false;
            }

            UIElement view = holder.Part as UIElement;
            if (view != null && !this.gridParts.Children.Contains(view))
            {
                this.gridParts.Children.Add(view);
                holder.Part.PartLoaded();
            }

            holder.Part.Activated();
            if (holder.NavigationItem != null)
                holder.NavigationItem.IsChecked = true;
            // Recorded only after the view is in the grid, so the next activation removes the
            // right view.
            this.currentPartHolder = holder;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ActivatePart(string partName)
        {
            // The first part with a matching name is activated. An unknown name does nothing.
            foreach (PartHolder part in this.parts)
            {
                if (part.PartDefinition.Name == partName)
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
            return this.parts.Count > 0 ? this.parts[0].PartDefinition.DodName ?? (this.objectDefinition != null ? this.objectDefinition.Name : this.editorDefinition.DodName) : null;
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
