using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Torsalin.GenUI.Controls
{
    /// <summary>
    /// Base class for page content. Derived pages override the virtual hooks for loading,
    /// activation, title, edit mode and refresh.
    /// </summary>
    public class UIPageContent : UserControl, IUIPageContent
    {
        private IObjectProvider objectProvider;
        public IObjectProvider ObjectProvider { get { return null; } set { } }
        private EventHandler pageContentLoading;
        private EventHandler pageContentUnloading;
        /// <summary>
        /// Add and remove do nothing as shown, so handlers attached here are never stored or
        /// raised.
        /// </summary>
        public event EventHandler PageContentLoading { add { } remove { } }
        public event EventHandler PageContentUnloading { add { } remove { } }
        public virtual void PageContentLoaded() { }
        public virtual void PageContentUnloaded() { }
        public virtual void Activated() { }
        public virtual void Deactivated() { }
        public virtual FrameworkElement GetUIControl() { return null; }
        /// <summary>
        /// As shown, this returns true for any key and data, so every request matches this page
        /// unless a subclass overrides it.
        /// </summary>
        public virtual Boolean IsSameData(String key, Object data) { return true; }
        public virtual void Initialize(Object data) { }
        /// <summary>
        /// Overload that also takes an edit mode and a dictionary of named arguments.
        /// </summary>
        public virtual void Initialize(Object data, CardEditMode editMode, Dictionary<string, Object> args) { }
        public virtual void Refresh() { }
        public virtual String GetPageTitle() { return null; }
        /// <summary>
        /// Returns the default CardEditMode unless a subclass overrides it.
        /// </summary>
        public virtual CardEditMode GetEditMode() { return default(CardEditMode); }
        public virtual Boolean IsCloseable() { return true; }
        protected global::Data.Gis.Model.MapController.IMapController GetWebMapAsDefaultController(Object parameter) { return null; }
        protected internal virtual void OnPageContentLoading() { }
        protected internal virtual void OnPageContentUnloading() { }
        public UIPageContent() { }
    }
}
