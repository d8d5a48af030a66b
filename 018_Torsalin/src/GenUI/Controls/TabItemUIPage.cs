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
        public IUIPageContent PageContent { get { return null; } set { } }
        private void propertyProvider_PropertyChanged(object sender, PropertyChangedEventArgs e) { }
        /// <summary>
        /// As shown, this always reports unsaved changes, so callers that check it before closing
        /// always see a dirty page.
        /// </summary>
        public override bool IsDirty { get { return true; } }
        protected override void OnVisualParentChanged(DependencyObject oldParent) { }
        protected override void OnCloseClick(object sender) { }
        protected override void OnCloseAllClick(object sender) { }
        protected override void OnCloseAllButThisClick(object sender) { }
        protected override bool IsCloseable(object sender) { return true; }
        /// <summary>
        /// Takes a key and an object; as shown, it always answers true, whatever data is passed.
        /// </summary>
        public bool IsSameData(string key, object data) { return true; }
        public void Activate() { }
        /// <summary>
        /// The force flag is optional and defaults to false; as shown, the result is always true.
        /// </summary>
        public bool Close(Boolean force = false) { return true; }
        private void CloseAll() { }
        private void CloseAllButThis() { }
        private void NotifyPropertyChanged(String propertyName) { }
        private Boolean OnCloseQuery() { return true; }
        private void SetError(String mesage, Exception exception) { }
        public TabItemUIPage() { }
        private void OnContentLoaded() { }
        private void OnContentUnloaded() { }
        /// <summary>
        /// As shown, every page passed in counts as another page, including this one.
        /// </summary>
        private bool IsOtherPage(TabItemUIPage page) { return true; }
    }
}
