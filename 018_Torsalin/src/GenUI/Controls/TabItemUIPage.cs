using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.UI.WPF.Controls;

namespace Torsalin.GenUI.Controls
{
    /// <summary>
    /// Tab page that hosts interchangeable page content and handles close, close-all and
    /// close-all-but-this requests.
    /// </summary>
    class TabItemUIPage : CloseableTabItem, IUIPage, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private PropertyChangedEventHandler propertyChangedHandler;
        private object pageContent;
        public IUIPageContent PageContent
        {
            get { return this.pageContent as IUIPageContent; }
            set
            {
                if (this.pageContent is INotifyPropertyChanged oldProvider)
                    oldProvider.PropertyChanged -= this.propertyChangedHandler;
                this.pageContent = value;
                this.propertyChangedHandler = this.propertyChangedHandler ?? this.propertyProvider_PropertyChanged;
                if (value is INotifyPropertyChanged newProvider)
                    newProvider.PropertyChanged += this.propertyChangedHandler;
                this.Content = value?.GetUIControl() ?? value as FrameworkElement;
                this.NotifyPropertyChanged(nameof(this.PageContent));
            }
        }
        private void propertyProvider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The content's IsDirty is handed on, so bindings to the tab see unsaved changes.
            if (e.PropertyName == nameof(IPersistable.IsDirty) || string.IsNullOrEmpty(e.PropertyName))
                this.NotifyPropertyChanged(nameof(this.IsDirty));
        }
        /// <summary>
        /// Reports the unsaved changes of a persistable content; other content is never dirty.
        /// </summary>
        public override bool IsDirty { get { return (this.pageContent as IPersistable)?.IsDirty ?? false; } }
        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            base.OnVisualParentChanged(oldParent);
            // Entering a tab control loads the content, leaving it unloads the content.
            if (this.VisualParent != null && oldParent == null)
                this.OnContentLoaded();
            else if (this.VisualParent == null && oldParent != null)
                this.OnContentUnloaded();
        }
        protected override void OnCloseClick(object sender) { this.Close(); }
        protected override void OnCloseAllClick(object sender) { this.CloseAll(); }
        protected override void OnCloseAllButThisClick(object sender) { this.CloseAllButThis(); }
        protected override bool IsCloseable(object sender) { return this.PageContent?.IsCloseable() ?? true; }
        /// <summary>
        /// Takes a key and an object; the content decides whether it shows that data.
        /// </summary>
        public bool IsSameData(string key, object data) { return this.PageContent != null && this.PageContent.IsSameData(key, data); }
        public void Activate()
        {
            this.IsSelected = true;
            this.PageContent?.Activated();
        }
        /// <summary>
        /// The force flag is optional and defaults to false; without it unsaved changes are asked
        /// about first, and the answer may keep the page open (false is returned then).
        /// </summary>
        private TabItem selectedTab;

        public TabItem SelectedTab
        {
            get { return this.selectedTab; }
            set
            {
                this.selectedTab = value;
                if (value != null)
                    value.IsSelected = true;
            }
        }

        /// <summary>
        /// Walks up from the element to the nearest tab inside this page.
        /// </summary>
        public TabItem GetTabOfUIElement(UIElement element)
        {
            for (DependencyObject d = element; d != null && d != this; d = System.Windows.Media.VisualTreeHelper.GetParent(d) ?? LogicalTreeHelper.GetParent(d))
            {
                if (d is TabItem tab)
                    return tab;
            }
            return null;
        }

        public bool Close(Boolean force = false)
        {
            if (!force && !this.OnCloseQuery())
                return false;
            (this.Parent as ItemsControl)?.Items.Remove(this);
            return true;
        }
        private void CloseAll()
        {
            foreach (TabItemUIPage page in this.SiblingPages())
                if (!page.Close())
                    return;
        }
        private void CloseAllButThis()
        {
            foreach (TabItemUIPage page in this.SiblingPages())
                if (this.IsOtherPage(page) && !page.Close())
                    return;
        }
        private System.Collections.Generic.List<TabItemUIPage> SiblingPages()
        {
            var owner = this.Parent as ItemsControl;
            return owner == null ? new System.Collections.Generic.List<TabItemUIPage> { this } : System.Linq.Enumerable.ToList(System.Linq.Enumerable.OfType<TabItemUIPage>(owner.Items));
        }
        private void NotifyPropertyChanged(String propertyName) { this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }
        private Boolean OnCloseQuery()
        {
            var persistable = this.pageContent as IPersistable;
            if (persistable == null || !persistable.IsDirty)
                return true;
            var answer = Torsalin.UI.WPF.ModalMessageBox.MessageBox.Show("Сохранить изменения?", Convert.ToString(this.Header), MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
            try
            {
                if (answer == MessageBoxResult.Yes)
                    return persistable.Save();
                if (answer == MessageBoxResult.No)
                    persistable.Cancel();
                return answer == MessageBoxResult.No;
            }
            catch (Exception ex)
            {
                this.SetError("Ошибка при сохранении.", ex);
                return false;
            }
        }
        private void SetError(String mesage, Exception exception)
        {
            System.Diagnostics.Trace.TraceError(mesage + System.Environment.NewLine + exception);
            Torsalin.UI.WPF.ModalMessageBox.MessageBox.Show(mesage + System.Environment.NewLine + exception.Message, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
        }
        public TabItemUIPage() { }
        /// <summary>
        /// Tab showing a page opened by the page manager: the page's content and element, headed
        /// by the page's caption or the content's title.
        /// </summary>
        public TabItemUIPage(IUIPage page)
        {
            this.UIPage = page;
            if (page is UIPage uiPage)
                uiPage.Host = this;
            // Content created from the page type is initialized with the page's data; an editor's
            // data list holds the data, edit mode, arguments and object provider.
            if (page.PageContent == null && page.Control is IUIPageContent created && page is UIPage)
            {
                page.PageContent = created;
                var editor = page.PageInfo.Data as System.Collections.ArrayList;
                if (editor != null && editor.Count == 4 && editor[1] is CardEditMode)
                {
                    if (editor[3] is IObjectProvider provider)
                        created.ObjectProvider = provider;
                    created.Initialize(editor[0], (CardEditMode)editor[1], editor[2] as System.Collections.Generic.Dictionary<string, object> ?? new System.Collections.Generic.Dictionary<string, object>());
                }
                else
                    created.Initialize(page.PageInfo.Data);
            }
            if (page.PageContent != null)
                this.PageContent = page.PageContent;
            else
                this.Content = page.Control;
            this.Caption = page.PageInfo.Caption ?? page.PageContent?.GetPageTitle();
        }
        /// <summary>
        /// The page this tab shows (the tab itself when it was made without one).
        /// </summary>
        private IUIPage uiPage;
        public IUIPage UIPage { get { return this.uiPage ?? this; } private set { this.uiPage = value; } }
        private Torsalin.Common.Notification.PageInfo pageInfo;
        public Torsalin.Common.Notification.PageInfo PageInfo
        {
            get { return this.uiPage != null ? this.uiPage.PageInfo : this.pageInfo ?? (this.pageInfo = new Torsalin.Common.Notification.PageInfo()); }
        }
        object IUIPage.Control { get { return this.Content; } }
        /// <summary>
        /// The page holds unsaved changes.
        /// </summary>
        public bool IsDirtyChanged { get { return this.IsDirty; } }
        /// <summary>
        /// Caption shown on the tab.
        /// </summary>
        public string Caption
        {
            get { return Convert.ToString(this.Header); }
            set { this.Header = value; }
        }
        /// <summary>
        /// Selects the tab and hands focus to its page.
        /// </summary>
        public void Focus(Torsalin.Common.Notification.PageInfo info)
        {
            this.Activate();
            (this.Content as UIElement)?.Focus();
        }
        /// <summary>
        /// Asks the page whether it may close (unsaved changes are asked about first).
        /// </summary>
        public bool CloseRequested() { return this.IsCloseable(this) && this.OnCloseQuery(); }
        private void OnContentLoaded()
        {
            (this.pageContent as UIPageContent)?.OnPageContentLoading();
            this.PageContent?.PageContentLoaded();
        }
        private void OnContentUnloaded()
        {
            (this.pageContent as UIPageContent)?.OnPageContentUnloading();
            this.PageContent?.PageContentUnloaded();
        }
        /// <summary>
        /// Every page but this one counts as another page.
        /// </summary>
        private bool IsOtherPage(TabItemUIPage page) { return !ReferenceEquals(page, this); }
    }
}
