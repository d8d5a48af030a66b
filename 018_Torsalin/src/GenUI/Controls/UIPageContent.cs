/*
 * Base class for tab page content whose virtual hooks default to no-ops or permissive answers for
 * subclasses to override. The hosting tab calls OnPageContentLoading and then PageContentLoaded
 * when the tab enters a tab control, and the matching unloading pair when it leaves.
 * GetWebMapAsDefaultController gives subclasses a map controller looked up by title.
 */
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Torsalin.GenUI.Controls
{
    public class UIPageContent : UserControl, IUIPageContent
    {
        private IObjectProvider objectProvider;
        public IObjectProvider ObjectProvider { get { return this.objectProvider; } set { this.objectProvider = value; } }
        /// <summary>
        /// By default a page is found under the full name of its type, as callers look it up.
        /// </summary>
        public virtual String Key { get { return this.GetType().FullName; } }
        public virtual Type PageType { get { return this.GetType(); } }
        public virtual Object Data { get; set; }
        /// <summary>
        /// Explicit backing delegates let the On... methods below raise these events, while
        /// subscribers go through the custom add and remove accessors.
        /// </summary>
        private EventHandler pageContentLoading;
        private EventHandler pageContentUnloading;
        /// <summary>
        /// Raised by OnPageContentLoading and OnPageContentUnloading.
        /// </summary>
        public event EventHandler PageContentLoading { add { this.pageContentLoading += value; } remove { this.pageContentLoading -= value; } }
        public event EventHandler PageContentUnloading { add { this.pageContentUnloading += value; } remove { this.pageContentUnloading -= value; } }
        public virtual void PageContentLoaded() { }
        public virtual void PageContentUnloaded() { }
        public virtual void Activated() { }
        public virtual void Deactivated() { }
        /// <summary>
        /// Returning null makes the hosting tab fall back to showing this control itself as its
        /// content.
        /// </summary>
        public virtual FrameworkElement GetUIControl() { return null; }
        /// <summary>
        /// Returning true makes every key and data match, so a lookup by data treats this content
        /// as already showing anything unless overridden.
        /// </summary>
        public virtual Boolean IsSameData(String key, Object data) { return true; }
        public virtual void Initialize(Object data) { }
        public virtual void Initialize(Object data, CardEditMode editMode, Dictionary<string, Object> args) { }
        public virtual void Refresh() { }
        public virtual String GetPageTitle() { return null; }
        /// <summary>
        /// Returns the enum's zero value.
        /// </summary>
        public virtual CardEditMode GetEditMode() { return default(CardEditMode); }
        public virtual Boolean IsCloseable() { return true; }
        /// <summary>
        /// A string names the web map; anything else takes the current web map. A map that is not
        /// open yet is created first.
        /// </summary>
        protected global::Data.Gis.Model.MapController.IMapController GetWebMapAsDefaultController(Object parameter)
        {
            // Parameter "Roads" gives title "Roads"; a number or null gives "CurrentWebMap".
            var title = parameter as string ?? "CurrentWebMap";
            var resolver = global::Torsalin.ReferenceCollector.RC.Get<global::Torsalin.GisLogic.IMapResolver>();
            var controller = resolver.GetMapControllerByTitle(title);
            if (controller == null)
            {
                resolver.CreateWebMap(title);
                // The lookup is repeated after creation; if it still fails, null is returned.
                controller = resolver.GetMapControllerByTitle(title);
            }
            return controller;
        }
        protected internal virtual void OnPageContentLoading() { this.pageContentLoading?.Invoke(this, EventArgs.Empty); }
        protected internal virtual void OnPageContentUnloading() { this.pageContentUnloading?.Invoke(this, EventArgs.Empty); }
        public UIPageContent() { }
    }
}
